/*
 * Confirms quitting. Yes exits the application, and No plays the click sound, shows the main panel
 * and title, and hides itself.
 */
using UnityEngine;

public class QuitPanelCtrl : MonoBehaviour
{
    /// <summary>
    /// 退出游戏按钮
    /// </summary>
    public void onYesBtnClk()
    {
        Application.Quit();     //退出程序
    }

    /// <summary>
    /// 继续游戏按钮
    /// </summary>
    public void onNoBtnClk()
    {
        MonoSingleton<AudioController>.Instance.playWhichClip(AudioName.button);
        MonoSingleton<MainUIManager>.Instance.showMainPanel();
        MonoSingleton<MainUIManager>.Instance.showTitle(true);
        gameObject.SetActive(false);
    }
}
