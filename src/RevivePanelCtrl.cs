/*
 * Offers a revive with a five-second countdown. OnEnable resets the timer and hides the close
 * button, and _countStart begins the countdown 0.1 s later. Update drains the revive button's
 * fill, shows the close button once less than 3 s remain and declines automatically at zero.
 * Revive shows a rewarded video whose callback continues the game through GameController.
 */
using UnityEngine;
using UnityEngine.UI;

public class RevivePanelCtrl : MonoBehaviour
{
    private float _countNum;
    private bool flag_Count = false;
    private Transform _noBtn, _reviveBtn;

    /// <summary>
    /// 监听器接口函数(执行广告监听器内置的函数) 【监听器回调函数】
    /// </summary>
    /// <param name="finish"></param>
    private static Advertisement.RewardedDelegate _rewardedCallback = delegate(string finish)
    {
        GameController.instance.ctnGame();  //调用复活方法
    };

    #region 【Unity 函数】

    private void Awake()
    {
        _noBtn = transform.Find("ReviveBG/XBtn");
        _reviveBtn = transform.Find("ReviveBG/ReviveBtn");
    }

    private void OnEnable()
    {
        _countNum = 5;
        _noBtn.gameObject.SetActive(false);
        Invoke("_countStart", 0.1f);
    }

    #endregion

    #region 【自定义函数】

    /// <summary>
    /// 开始倒计时
    /// </summary>
    private void _countStart()
    {
        flag_Count = true;
    }

    private void Update()
    {
        if (!flag_Count)
            return;

        _countNum -= Time.deltaTime;
        // The fill is the remaining time divided by 5. For example, 2.5 s left gives a fill of
        // 0.5, and 0 gives an empty button.
        _reviveBtn.GetComponent<Image>().fillAmount = _countNum * (1 / 5f);

        if (_countNum <= 0)
        {
            // Clearing the flag stops the countdown, so the automatic decline fires only once.
            flag_Count = false;
            onNoBtnClk();
        }
        if (_countNum < 3)
        {
            _noBtn.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 不复活按钮
    /// </summary>
    public void onNoBtnClk()
    {
        MonoSingleton<AudioController>.Instance.playWhichClip(AudioName.button);
        MonoSingleton<GameUIManager>.Instance.showOverPanel();  //显示游戏结束
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 复活按钮
    /// </summary>
    public void onYesBtnClk()
    {
        MonoSingleton<AudioController>.Instance.playWhichClip(AudioName.button);
        // The callback is registered before the video starts so the reward can reach it.
        Advertisement.Instance.rewardedDelegate = _rewardedCallback; //设置监听
        Advertisement.Instance.ShowRewardedVideo();
    }

    #endregion
}
