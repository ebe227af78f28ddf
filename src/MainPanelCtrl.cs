/*
 * Drives the main menu. On every enable it slides itself in and schedules a Chartboost
 * interstitial half a second later. Settings and Start slide the panel off with a 0.3 s animation
 * before opening their target panel. Help moves it with zero duration and hides the title.
 * Challenge shows the load panel, starts loading the language-specific challenge scene and
 * deactivates this panel. On screens whose ratio value is above 200, the settings and help buttons
 * are moved.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// 主界面管理器
/// </summary>
public class MainPanelCtrl : MonoBehaviour
{
    private Transform _startBtn, _challengeBtn, _setBtn, _helpBtn;

    #region 【Unity 函数】

    private void Awake()
    {
        _innerFind();
    }

    private void OnEnable()
    {
        if (GameData.CurrentScreenRatio() > 200)
        {
            _setBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(80, 50);
            _helpBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(150, 50);
        }

        MonoSingleton<MainUIManager>.Instance.doTransformMoveX(transform, 0, 0.3f, true);
        // Invoke looks the method up by its name string, so renaming _showChartboost requires
        // changing this string. The interstitial is requested on every enable, not only the first.
        Invoke("_showChartboost", 0.5f);
    }

    #endregion

    #region 【自定义的函数】

    private void _showChartboost()
    {
        Advertisement.Instance.ShowChartboostInterstitial();
    }

    /// <summary>
    /// 内部查找
    /// </summary>
    private void _innerFind()
    {
        _startBtn = transform.Find("StartBtn");
        _challengeBtn = transform.Find("ChallengeBtn");
        _setBtn = transform.Find("SetBtn");
        _helpBtn = transform.Find("HelpBtn");
    }

    /// <summary>
    /// 设置按钮
    /// </summary>
    public void onSetBtnClk()
    {
        MonoSingleton<AudioController>.Instance.playWhichClip(AudioName.button);
        MonoSingleton<MainUIManager>.Instance.doTransformMoveX(transform, 1000, 0.3f, false);
        MonoSingleton<MainUIManager>.Instance.showSetPanel();
    }

    /// <summary>
    /// 帮助按钮
    /// </summary>
    public void onHelpBtnClk()
    {
        MonoSingleton<AudioController>.Instance.playWhichClip(AudioName.button);
        MonoSingleton<MainUIManager>.Instance.showHelpPanel();
        MonoSingleton<MainUIManager>.Instance.showTitle(false);
        // Moving with zero duration pushes the menu aside in the same frame the help panel
        // appears.
        MonoSingleton<MainUIManager>.Instance.doTransformMoveX(transform, 0, 0, false);
    }

    /// <summary>
    /// 开始按钮
    /// </summary>
    public void onStartBtnClk()
    {
        MonoSingleton<AudioController>.Instance.playWhichClip(AudioName.button);
        MonoSingleton<MainUIManager>.Instance.doTransformMoveX(transform, 1000, 0.3f, false);
        MonoSingleton<MainUIManager>.Instance.showLevelPanel();
    }

    /// <summary>
    /// 挑战按钮
    /// </summary>
    public void onChallengeBtnClk()
    {
        MonoSingleton<AudioController>.Instance.playWhichClip(AudioName.button);
        // The load panel is shown first so it covers the wait. With default settings,
        // LoadSceneAsync replaces the current scene once loading completes, and the returned
        // operation is not kept.
        MonoSingleton<MainUIManager>.Instance.showLoadPanel();
        MonoSingleton<MainUIManager>.Instance.showTitle(false);
        //切换场景
        if (GameData.IsEN)
        {
            SceneManager.LoadSceneAsync("SCENE_CHALLENGE_EN");
        }
        else
        {
            SceneManager.LoadSceneAsync("SCENE_CHALLENGE_CN");
        }
        // The menu hides itself at once, so no further menu clicks are handled while the scene
        // loads.
        gameObject.SetActive(false);
    }

    #endregion
}
