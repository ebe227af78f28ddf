/*
 * A persistent singleton bridge from the game to the host Android activity. The first read of
 * Instance creates a GameObject and its component, stores UnityPlayer's currentActivity, and keeps
 * the object alive across scene loads. Most methods forward a named call to that activity through
 * AndroidJavaObject.Call. ShowInterstitialInDuration throttles full-screen ads to one per 50
 * seconds. Reward results arrive as a string in UpdateReward, which forwards them to
 * rewardedDelegate and restarts the throttle. Once the object is destroyed, Instance returns null
 * for the rest of the run.
 */
using UnityEngine;

public class Advertisement : MonoBehaviour
{

    /// <summary>
    /// Both references are set by CreateAndroidReference; every method that calls into Java uses
    /// currentActivity.
    /// </summary>
    public AndroidJavaClass jc;
    public AndroidJavaObject currentActivity;

    /// <summary>
    /// Subscribers receive the reward message string passed to UpdateReward.
    /// </summary>
    public delegate void RewardedDelegate(string message);  //这个Delegate用来接收安卓的广告获取奖励的回调。
    public RewardedDelegate rewardedDelegate;

    //FullScreenAD play duration
    private const int FULLSCREENAD_DURATION = 50;
    /// <summary>
    /// While this is true the throttle is skipped, so the first ShowInterstitialInDuration call
    /// always shows an ad.
    /// </summary>
    private bool _isFirstPlayFullScreenAD = true;
    private float _fullScreenAD_Duration;
    /// <summary>
    /// Whole seconds of realtimeSinceStartup. Real time keeps counting while timeScale is 0 during
    /// pause.
    /// </summary>
    private int _lastFullScreenADPlayTime;
    /// <summary>
    /// Cleared by the first ShowChartboostInterstitial call, which then becomes a no-op while it
    /// stays false.
    /// </summary>
    public bool isCbPlay = true;

    //=====================================================================================//
    private static Advertisement advertisement;
    private static readonly object syncObject = new object();
    /// <summary>
    /// Static, so once OnDestroy sets it, it stays set even though the instance field still points
    /// at the destroyed object.
    /// </summary>
    private static bool applicationIsQuitting = false;

    static Advertisement()
    {
		MyLogUtils.log_stack ("called  ====   Advertisement..cctor");
    }

    private Advertisement()
    {
		MyLogUtils.log_stack ("called  ====   Advertisement..ctor");
    }

    //单例模式
    public static Advertisement Instance
    {
        get
        {
            // After destruction the getter refuses to build a fresh object and returns null, so
            // callers then must handle a null instance.
            if (applicationIsQuitting)
            {
                Debug.LogWarning("[Singleton] Advertisement Instance  " +                
                                "already destroyed on application quit." +                
                                " Won't create again - returning null.");
                return null;
            }
            if (advertisement == null)
            {
                // The inner check repeats the outer one, so two threads that both see null outside
                // the lock still create only one instance.
                lock (syncObject)
                {

                        if (advertisement == null)
                        {
                            GameObject gameObject = new GameObject("Advertisement");

                            advertisement = gameObject.AddComponent< Advertisement>();
                            // This must run before any forwarding method, or currentActivity is
                            // null and Call throws.
                            advertisement.CreateAndroidReference();

                            // Keeps the bridge, and the activity reference it holds, alive across
                            // the scene loads done by the pause and menu code.
                            DontDestroyOnLoad(gameObject);
                        }
                }
            }
            return advertisement;
        }
    }
    
    public void OnDestroy()
    {
		MyLogUtils.log_stack ("called  ====   Advertisement.OnDestroy");

        applicationIsQuitting = true;
    }

    //获取引用
    public void CreateAndroidReference()
    {
		MyLogUtils.log_stack ("called  ====   Advertisement.CreateAndroidReference");
        Debug.Log("******创建android引用");
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    //显示Admob广告条
    public void ShowAdmobBar()
    {
		MyLogUtils.log_stack ("called  ====   Advertisement.ShowAdmobBar");
        Debug.Log("******显示Admob条形广告");
        currentActivity.Call("ShowAdmobBar");
    }

    //隐藏Admob广告条
    public void HideAdmobBar()
    {
		MyLogUtils.log_stack ("called  ====   Advertisement.HideAdmobBar");
        Debug.Log("******隐藏Admob条形广告");
        currentActivity.Call("HideAdmobBar");
    }

    //显示Admob方形广告
    public void ShowAdmobRect()
    {
		MyLogUtils.log_stack ("called  ====   Advertisement.ShowAdmobRect");
        Debug.Log("******显示Admob方形广告");
        currentActivity.Call("ShowAdmobRect");
    }

    //隐藏Admob方形广告
    public void HideAdmobRect()
    {
		MyLogUtils.log_stack ("called  ====   Advertisement.HideAdmobRect");
        Debug.Log("*******隐藏Admob方形广告");
        currentActivity.Call("HideAdmobRect");
    }

    //显示全屏广告
    public void ShowInterstitialInDuration()
    {
		MyLogUtils.log_stack ("called  ====   Advertisement.ShowInterstitialInDuration");
        //上次播放全屏广告到现在的时间间隔
        _fullScreenAD_Duration = Time.realtimeSinceStartup - _lastFullScreenADPlayTime;

		if (_isFirstPlayFullScreenAD || (_fullScreenAD_Duration >= FULLSCREENAD_DURATION))
        {
            Debug.Log("UNITY******显示inDuration插页广告");

            //记录最后播放时间
			_lastFullScreenADPlayTime = (int)Time.realtimeSinceStartup;
			_isFirstPlayFullScreenAD = false;
			currentActivity.Call("ShowInterstitial");
		}
    }

    public void ShowInterstitial()
    {
		MyLogUtils.log_stack ("called  ====   Advertisement.ShowInterstitial");
        Debug.Log("******立刻显示插页广告");
        currentActivity.Call("ShowInterstitial");
    }

    public void ShowChartboostInterstitial()
    {
		MyLogUtils.log_stack ("called  ====   Advertisement.ShowChartboostInterstitial");
        if (isCbPlay)
        {
			Debug.Log("******显示Chartboost插页广告");
			// This only logs and flips the flag; no Java call is made.
			isCbPlay = false;
        }
    }

    //显示奖励视频
    public void ShowRewardedVideo()
    {
		MyLogUtils.log_stack ("called  ====   Advertisement.ShowRewardedVideo");
        Debug.Log("******显示奖励视频");
        currentActivity.Call("ShowRewardedVideo");
    }

    //显示评价
    public void ShowRateApp()
    {
		MyLogUtils.log_stack ("called  ====   Advertisement.ShowRateApp");
        Debug.Log("******显示评价界面");
        currentActivity.Call("ShowRateApp");
    }

    //统计代码
    public void FlurryLogEvent(int index)
    {
		MyLogUtils.log_stack ("called  ====   Advertisement.FlurryLogEvent");
        Debug.Log("******Flurry统计分析");
        // The index reaches the Java method as its single int argument.
        currentActivity.Call("FlurryLogEvent", index);
    }

    //执行一次，在游戏初始化的时候，用于提高启动速度
    public void InitAdsInGame()
    {
		MyLogUtils.log_stack ("called  ====   Advertisement.InitAdsInGame");
        Debug.Log("******在游戏中初始化广告，用于提高启动速度");
        currentActivity.Call("InitAdsInGame");
    }

    //收到'视频广告观看完毕，会进行游戏奖励'的消息
    public void UpdateReward(string message)
    {
		MyLogUtils.log_stack ("called  ====   Advertisement.UpdateReward");
        Debug.Log("******收到：" + message);

        // With no subscriber the message is only logged and the throttle is not restarted.
        if (rewardedDelegate != null)
        {
            rewardedDelegate(message);
			// Counting the throttle from the moment of the reward means a
			// ShowInterstitialInDuration call in the next 50 seconds is skipped, unless no
			// full-screen ad has yet been shown this run.
			_lastFullScreenADPlayTime = (int)Time.realtimeSinceStartup;
        }
    }

    //提交分数到排行榜
    public void SubmitScore(int type, int score)
    {
		MyLogUtils.log_stack ("called  ====   Advertisement.SubmitScore");
        Debug.Log("******提交分数到排行榜 类型： "+type+ " 分数："+score);
    }

    //显示排行榜
    public void ShowLeaderboard(int type)
    {
		MyLogUtils.log_stack ("called  ====   Advertisement.ShowLeaderboard");
        Debug.Log("******显示排行榜 类型： "+type);
    }
}
