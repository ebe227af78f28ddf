/*
 * Lets the player choose a difficulty. On enable the panel slides in over 0.3 s. Back slides it
 * off with a negative offset and reopens the main panel. Each difficulty button hides the title,
 * slides the panel off with a positive offset, opens player country selection and saves a
 * difficulty index through GameData. The back button is moved when GameData's screen ratio value
 * is 210 or more.
 */
using UnityEngine;

public class LevelPanelCtrl : MonoBehaviour
{
    private Transform _backBtn;

    #region 【Unity 函数】

    private void Awake()
    {
        _innerFind();
    }

    private void OnEnable()
    {
        // The threshold here is 210 or more, while MainPanelCtrl moves its buttons only above 200.
        // The new position is assigned but never reverted.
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
        // The -1000 offset is used for going back, and the difficulty handlers below use +1000 for
        // going forward. The title is left as it is, because the main panel flow shows it.
        MonoSingleton<MainUIManager>.Instance.doTransformMoveX(transform, -1000, 0.3f, false);
        MonoSingleton<MainUIManager>.Instance.showMainPanel();
    }

    /// <summary>
    /// 简单难度按钮
    /// </summary>
    public void onEasyBtnClk()
    {
        MonoSingleton<AudioController>.Instance.playWhichClip(AudioName.button);
        // The title stays hidden through country selection. PlayerCountryCtrl.onBackBtnClk shows
        // it again when the player returns here.
        MonoSingleton<MainUIManager>.Instance.showTitle(false);
        MonoSingleton<MainUIManager>.Instance.doTransformMoveX(transform, 1000, 0.3f, false);
        MonoSingleton<MainUIManager>.Instance.showPlayerCountryPanel();
        // The three difficulty handlers are identical except for this index. Easy saves 0, normal
        // saves 1 and hard saves 2.
        GameData.saveGameLevel(0);  //保存游戏等级数据
    }

    /// <summary>
    /// 普通难度按钮
    /// </summary>
    public void onNormalBtnClk()
    {
        MonoSingleton<AudioController>.Instance.playWhichClip(AudioName.button);
        MonoSingleton<MainUIManager>.Instance.showTitle(false);
        MonoSingleton<MainUIManager>.Instance.doTransformMoveX(transform, 1000, 0.3f, false);
        MonoSingleton<MainUIManager>.Instance.showPlayerCountryPanel();
        GameData.saveGameLevel(1);  //保存游戏等级数据
    }

    /// <summary>
    /// 困难难度按钮
    /// </summary>
    public void onHardBtnClk()
    {
        MonoSingleton<AudioController>.Instance.playWhichClip(AudioName.button);
        MonoSingleton<MainUIManager>.Instance.showTitle(false);
        MonoSingleton<MainUIManager>.Instance.doTransformMoveX(transform, 1000, 0.3f, false);
        MonoSingleton<MainUIManager>.Instance.showPlayerCountryPanel();
        GameData.saveGameLevel(2);  //保存游戏等级数据
    }

    #endregion
}
