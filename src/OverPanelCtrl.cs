/*
 * Runs the game-over panel: on appearing it plays a sound, requests an interstitial and shows the
 * banner, and in challenge mode drops the ball 3000 units. Its buttons reload the main scene or
 * the current mode in the language chosen by GameData.IsEN. The banner is hidden when the panel is
 * disabled or destroyed.
 */
using UnityEngine;

public class OverPanelCtrl : MonoBehaviour {
    public OverPanelCtrl()
    {
        MyLogUtils.log_stack("called  ====   OverPanelCtrl..ctor");
    }

    private void OnEnable()
    {
        MyLogUtils.log_stack("called  ====   OverPanelCtrl.OnEnable");
        //播放音效
        MonoSingleton<AudioController>.Instance.playWhichClip(AudioName.boo);

        //展示插屏广告
        Advertisement.Instance.ShowInterstitialInDuration ();
        Advertisement.Instance.ShowAdmobBar ();

        if (WhichScene.isChallengeScene())
			GameController.instance.pingpong.localPosition -= new Vector3(0, 3000, 0);
    }


    public void onHomeBtnClk()
    {
        MyLogUtils.log_stack("called  ====   OverPanelCtrl.onHomeBtnClk");
        if (GameData.IsEN) {
            UnityEngine.SceneManagement.SceneManager.LoadSceneAsync ("SCENE_MAIN_EN");
        } else {
            UnityEngine.SceneManagement.SceneManager.LoadSceneAsync ("SCENE_MAIN_CN");
        }
    }

    public void onRetryBtnClk()
    {
        MyLogUtils.log_stack("called  ====   OverPanelCtrl.onRetryBtnClk");
        
        // Retry reloads the scene of the mode being played, so challenge and classic each restart
        // themselves.
        if (WhichScene.isChallengeScene ()) {
            if (GameData.IsEN) {
                UnityEngine.SceneManagement.SceneManager.LoadSceneAsync ("SCENE_CHALLENGE_EN");
            } else {
                UnityEngine.SceneManagement.SceneManager.LoadSceneAsync ("SCENE_CHALLENGE_CN");
            }
        } else {
            if (GameData.IsEN) {
                UnityEngine.SceneManagement.SceneManager.LoadSceneAsync ("SCENE_CLASSIC_EN");
            } else {
                UnityEngine.SceneManagement.SceneManager.LoadSceneAsync ("SCENE_CLASSIC_CN");
            }
        }
    }

    public void OnDisable()
    {
        MyLogUtils.log_stack("called  ====   OverPanelCtrl.OnDisable");
        //隐藏横幅
        Advertisement.Instance.HideAdmobBar ();
    }

    public void OnDestroy()
    {
        MyLogUtils.log_stack("called  ====   OverPanelCtrl.OnDestroy");
        //隐藏横幅
        Advertisement.Instance.HideAdmobBar ();
    }
}
