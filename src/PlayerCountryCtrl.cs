/*
 * Lets the player pick their own country. On enable the panel slides in over 0.3 s, and the back
 * button moves on screens whose ratio value is 210 or more. Back restores the title and returns to
 * difficulty selection. A country button saves its index through GameData and opens enemy country
 * selection.
 */
using UnityEngine;

public class PlayerCountryCtrl : MonoBehaviour
{
    private Transform _backBtn;

    #region 【Unity 函数】

    private void Awake()
    {
        _innerFind();
    }

    private void OnEnable()
    {
        if (GameData.CurrentScreenRatio() >= 210)
        {
            _backBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(80, 50);
        }
        MonoSingleton<MainUIManager>.Instance.doTransformMoveX(transform, 0, 0.3f, true);
    }

    #endregion

    #region 【自定义函数】

    /// <summary>
    /// 内部查找
    /// </summary>
    private void _innerFind()
    {
        _backBtn = transform.Find("BackBtn");
    }

    /// <summary>
    /// 返回按钮
    /// </summary>
    public void onBackBtnClk()
    {
        MonoSingleton<AudioController>.Instance.playWhichClip(AudioName.button);
        // The title is shown again here because LevelPanelCtrl hid it on the way into this panel.
        MonoSingleton<MainUIManager>.Instance.showTitle(true);
        MonoSingleton<MainUIManager>.Instance.doTransformMoveX(transform, -1000, 0.3f, false);
        MonoSingleton<MainUIManager>.Instance.showLevelPanel();
    }

    /// <summary>
    /// 国家按钮
    /// </summary>
    /// <param name="index"> 所选国家的下标 </param>
    public void onCountryBtnClk(int index)
    {
        MonoSingleton<AudioController>.Instance.playWhichClip(AudioName.button);
        MonoSingleton<MainUIManager>.Instance.doTransformMoveX(transform, 1000, 0.3f, false);
        MonoSingleton<MainUIManager>.Instance.showEnemyCountryPanel();
        // The index is passed to GameData unchanged, with no range check here.
        GameData.saveownCountry(index);  //保存所在国家
    }

    #endregion
}
