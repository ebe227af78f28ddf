/*
 * Controls the main menu's panels. Each show method activates one panel and records it in
 * ShowPanel.CurrentPanel. Update reads that value so Escape runs the matching panel's back or no
 * handler, or opens the quit panel from the main panel. doTransformMoveX is the shared slide used
 * by panel controllers, and Awake opens on the title and main panel.
 */
using UnityEngine;
using DG.Tweening;

public class MainUIManager : MonoSingleton<MainUIManager>
{
	public Transform titleImg;
	public Transform mainPanel;
	public Transform setPanel;
	public Transform helpPanel;
	public Transform levelPanel;
	public Transform playerCountryPanel;	
	public Transform enemyCountryPanel;
	public Transform loadPanel;
	public Transform quitPanel;

	#region Call Method

	void Awake ()
	{
		showTitle (true);
		showMainPanel ();
		SceneFadeIn.Instance.reset (0.04f);
	}

	void OnEnable ()
	{
		// Only in ConstantPixelSize mode, the scale factor treats 450 pixels of height as scale 1,
		// so a 900-high screen gets 2. In any other mode the method returns before the banner
		// call.
		if (GetComponent<UnityEngine.UI.CanvasScaler> ().uiScaleMode == UnityEngine.UI.CanvasScaler.ScaleMode.ConstantPixelSize) {
			GetComponent<UnityEngine.UI.CanvasScaler> ().scaleFactor = Screen.height / 450f;
		} else {
			return;
		}

		Advertisement.Instance.ShowAdmobBar ();
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// Escape acts only on what CurrentPanel records. showLoadPanel does not set it, so
			// Escape then acts on the last panel recorded.
			switch (ShowPanel.CurrentPanel) {
			case ShowPanel.Panel.MainPanel:
				showQuitPanel ();
				break;
			// The help panel has no controller handler here, so it is closed and the main panel
			// and title are shown directly.
			case ShowPanel.Panel.HelpPanel:
				helpPanel.gameObject.SetActive (false);
				showMainPanel ();
				showTitle (true);
				break;
			case ShowPanel.Panel.SetPanel:
				setPanel.GetComponent<SetPanelCtrl> ().onBackBtnClk ();
				break;
			case ShowPanel.Panel.EnemyCountryPanel:
				enemyCountryPanel.GetComponent<EnemyCountryCtrl> ().onBackBtnClk ();
				break;
			case ShowPanel.Panel.PlayerCountryPanel:
				playerCountryPanel.GetComponent<PlayerCountryCtrl> ().onBackBtnClk ();
				break;
			
			case ShowPanel.Panel.QuitPanel:
				quitPanel.GetComponent<QuitPanelCtrl> ().onNoBtnClk ();
				break;
			case ShowPanel.Panel.LevelPanel:
				levelPanel.GetComponent<LevelPanelCtrl> ().onBackBtnClk ();
				break;
			default:
				break;
			}
		}
	}
	#endregion

	#region Enable Panel Method

	public void showPlayerCountryPanel ()
	{
		playerCountryPanel.gameObject.SetActive (true);
		ShowPanel.CurrentPanel = ShowPanel.Panel.PlayerCountryPanel;
	}

	public void showEnemyCountryPanel ()
	{
		enemyCountryPanel.gameObject.SetActive (true);
		ShowPanel.CurrentPanel = ShowPanel.Panel.EnemyCountryPanel;
	}

	public void showTitle (bool isShow)
	{
		if (isShow) {
			titleImg.gameObject.SetActive (true);
		} else {
			titleImg.gameObject.SetActive (false);
		}
	}

	public void showLevelPanel ()
	{
		levelPanel.gameObject.SetActive (true);
		ShowPanel.CurrentPanel = ShowPanel.Panel.LevelPanel;
	}

	public void showMainPanel ()
	{
		mainPanel.gameObject.SetActive (true);
		ShowPanel.CurrentPanel = ShowPanel.Panel.MainPanel;
	}

	public void showSetPanel ()
	{
		setPanel.gameObject.SetActive (true);
		ShowPanel.CurrentPanel = ShowPanel.Panel.SetPanel;
	}

	public void showHelpPanel ()
	{
		helpPanel.gameObject.SetActive (true);
		ShowPanel.CurrentPanel = ShowPanel.Panel.HelpPanel;
	}

	/// <summary>
	/// Shows the load panel.
	/// </summary>
	public void showLoadPanel ()
	{
		loadPanel.gameObject.SetActive (true);
	}

	public void showQuitPanel ()
	{
		mainPanel.gameObject.SetActive (false);
		titleImg.gameObject.SetActive (false);
		quitPanel.gameObject.SetActive (true);
		ShowPanel.CurrentPanel = ShowPanel.Panel.QuitPanel;
	}
	#endregion

	#region Control Transform
	/// <summary>
	/// Dos the transform move x.
	/// </summary>
	/// <param name="trans">Trans.</param>
	/// <param name="posX">Position x.</param>
	/// <param name="time">Time.</param>
	/// <param name="isShow">If set to <c>true</c> is show.</param>
	public void doTransformMoveX (Transform trans, float posX, float time, bool isShow)
	{
		if (trans == null) {
			Debug.LogError ("trans is not exist");
			return;
		}
	
		if (trans.GetComponent<RectTransform> ()) {
			// For UI objects, the anchored X is tweened and the active state is set only when the
			// tween completes, so a panel sliding out stays visible until it arrives.
			trans.GetComponent<RectTransform> ().DOAnchorPosX (posX, time).OnComplete (delegate() {
				if (isShow) {
					trans.gameObject.SetActive (true);
				} else {
					trans.gameObject.SetActive (false);
				}
			});
		} else {
			// Non-UI objects tween world X, and their active state is never changed, whatever
			// isShow is.
			trans.DOMoveX (posX, time);
		}
	}
	#endregion
}
