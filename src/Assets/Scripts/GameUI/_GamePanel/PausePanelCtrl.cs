/*
 * Controls the pause overlay: it shows the banner ad while the panel is active and hides it again
 * on disable or destroy. Resume restores the time scale, plays the button sound, marks the game
 * panel as current and hides this panel. Home and Retry restore time and then load a scene chosen
 * from the language flag and, for Retry, from the current mode.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PausePanelCtrl : MonoBehaviour {

	public PausePanelCtrl()
	{
		MyLogUtils.log_stack ("called  ====   PausePanelCtrl..ctor");
	}

	private void OnEnable()
	{
		MyLogUtils.log_stack ("called  ====   PausePanelCtrl.OnEnable");
		//显示广告条
		Advertisement.Instance.ShowAdmobBar ();
	}

	public void onResumeBtnClk()
	{
		MyLogUtils.log_stack ("called  ====   PausePanelCtrl.onResumeBtnClk");
		// Time must be restored here because pausing set it to 0. ShowPanel.CurrentPanel is
		// switched back so that Escape pauses again instead of resuming.
		Time.timeScale = 1;
		MonoSingleton<AudioController>.Instance.playWhichClip (AudioName.button);
		ShowPanel.CurrentPanel = ShowPanel.Panel.GamePanel;
		gameObject.SetActive (false);
	}
	/// <summary>
	/// Same result as resuming, but without the button sound and without updating
	/// ShowPanel.CurrentPanel.
	/// </summary>
	private void _laterResume()
	{
		MyLogUtils.log_stack ("called  ====   PausePanelCtrl._laterResume");
		Time.timeScale = 1;
		gameObject.SetActive (false);
	}
    public void onHomeBtnClk()
    {
		MyLogUtils.log_stack ("called  ====   PausePanelCtrl.onHomeBtnClk");
		// timeScale is global and survives scene loads, so resetting it before the load keeps the
		// next scene from starting frozen.
		Time.timeScale = 1;
		if (GameData.IsEN)
			SceneManager.LoadSceneAsync ("SCENE_MAIN_EN");
		else
			SceneManager.LoadSceneAsync ("SCENE_MAIN_CN");
    }
    public void onRetryBtnClk()
    {
		MyLogUtils.log_stack ("called  ====   PausePanelCtrl.onRetryBtnClk");
		// Retry reloads the scene of the current mode: challenge if WhichScene reports it,
		// otherwise classic, each in its English or Chinese variant.
		if (WhichScene.isChallengeScene ()) {
			if(GameData.IsEN)
				SceneManager.LoadSceneAsync ("SCENE_CHALLENGE_EN");
			else
				SceneManager.LoadSceneAsync ("SCENE_CHALLENGE_CN");
			
			return;
		}
		if(GameData.IsEN)
			SceneManager.LoadSceneAsync ("SCENE_CLASSIC_EN");
		else
			SceneManager.LoadSceneAsync ("SCENE_CLASSIC_CN");
    }

	public void OnDisable()
	{
		MyLogUtils.log_stack ("called  ====   PausePanelCtrl.OnDisable");
		//隐藏广告
		Advertisement.Instance.HideAdmobBar ();
	}
	public void OnDestroy()
	{
		MyLogUtils.log_stack ("called  ====   PausePanelCtrl.OnDestroy");
		//隐藏广告
		Advertisement.Instance.HideAdmobBar ();
	}
}
