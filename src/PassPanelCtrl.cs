/*
 * Runs the panel shown after an opponent is beaten. When it opens it requests an interstitial and
 * shows the banner. Home and Retry load the main or classic scene, and Next moves to the next
 * opponent. After opponent 10 the Next button is hidden and the other two are moved to centre.
 */
using UnityEngine;

public class PassPanelCtrl : MonoBehaviour {
	
 

    private Transform _homeBtn;
    private Transform _retryBtn;
    private Transform _nextBtn;

    public PassPanelCtrl()
    {
        MyLogUtils.log_stack("called  ====   PassPanelCtrl..ctor");
    }
    void Awake()
    {
        MyLogUtils.log_stack("called  ====   PassPanelCtrl.Awake");
        // Child lookups by exact name, so these buttons must keep these names under the panel.
        _homeBtn = transform.Find("HomeBtn");
        _retryBtn = transform.Find("RetryBtn");
        _nextBtn = transform.Find("NextBtn");
    }

    void OnEnable()
    {
        MyLogUtils.log_stack("called  ====   PassPanelCtrl.OnEnable");
        // After the final opponent there is no next one, so Home and Retry sit 70 units each side
        // of centre.
        if (GameData.oppCountry == 10)
        {
            _homeBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(-70, 0);
            _retryBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(70, 0);
            _nextBtn.gameObject.SetActive(false);
        }

        //展示插屏广告
        Advertisement.Instance.ShowInterstitialInDuration ();
        Advertisement.Instance.ShowAdmobBar ();
    }

    public void onRetryBtnClk()
    {
        MyLogUtils.log_stack("called  ====   PassPanelCtrl.onRetryBtnClk");
        if (GameData.IsEN) {
            // Retry always reloads the classic scene, with oppCountry unchanged.
            UnityEngine.SceneManagement.SceneManager.LoadSceneAsync ("SCENE_CLASSIC_EN");
        } else {
            UnityEngine.SceneManagement.SceneManager.LoadSceneAsync ("SCENE_CLASSIC_CN");
        }
    }


    public void onHomeBtnClk()
    {
        MyLogUtils.log_stack("called  ====   PassPanelCtrl.onHomeBtnClk");
        if (GameData.IsEN) {
            UnityEngine.SceneManagement.SceneManager.LoadSceneAsync ("SCENE_MAIN_EN");
        } else {
            UnityEngine.SceneManagement.SceneManager.LoadSceneAsync ("SCENE_MAIN_CN");
        }
    }

    

    public void onNextBtnClk()
    {
        MyLogUtils.log_stack("called  ====   PassPanelCtrl.onNextBtnClk");
        MonoSingleton<AudioController>.Instance.playWhichClip(AudioName.button);
        Debug.Log("next");
        // Saves the next opponent before loading, so the new scene's GameController reads the
        // updated oppCountry in Awake.
        GameData.saveoppCountry(GameData.oppCountry + 1);
        if (GameData.IsEN) {
            UnityEngine.SceneManagement.SceneManager.LoadSceneAsync ("SCENE_CLASSIC_EN");
        } else {
            UnityEngine.SceneManagement.SceneManager.LoadSceneAsync ("SCENE_CLASSIC_CN");
        }
    }

    public void OnDisable()
    {
        MyLogUtils.log_stack("called  ====   PassPanelCtrl.OnDisable");
        //隐藏横幅
        Advertisement.Instance.HideAdmobBar ();
    }

    public void OnDestroy()
    {
        MyLogUtils.log_stack("called  ====   PassPanelCtrl.OnDestroy");
        //隐藏横幅
        Advertisement.Instance.HideAdmobBar ();
    }
}
