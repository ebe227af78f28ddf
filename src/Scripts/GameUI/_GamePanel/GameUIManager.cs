/*
 * GameState keeps the current and previous game phase in static fields that the HUD reads.
 * GameUIManager is the scene's singleton UI hub. Awake opens the message and game panels, sets up
 * the flags, countries and spin gauges, restarts the fade-in and caches the event system and
 * raycaster. Each show method activates one panel and records it in ShowPanel.CurrentPanel, which
 * Update reads to route the Escape key. The public bool flags are shared state that GamePanelCtrl
 * polls and writes every frame.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A struct used only as a holder for static fields; GamePanelCtrl.Update compares state with
/// inGame to decide whether the gauges run.
/// </summary>
public struct GameState
{
	public enum State
	{
		reset,
		inGame,
		gameOver,
		nextLevel,
		pause,
		revive,
		empty
	}		
	static public State state;
	static public State preState;

	static GameState()
	{
		MyLogUtils.log_stack ("called  ====   GameState..cctor");
	}
}

public class GameUIManager : MonoSingleton<GameUIManager>
{
	[Header("Panel")]
	public Transform gamePanel;
	public Transform pausePanel;
	public Transform msgPanel;
	public Transform overPanel;
	public Transform passPanel;
	public Transform revivePanel;

	//================================================================================
	[HideInInspector]
	public bool isIncreaseEnemy;
	[HideInInspector]
	public bool isIncreasePlayer;

	/// <summary>
	/// GamePanelCtrl.Update writes these two flags, setting each one true while its gauge fill is
	/// 0.33 or more.
	/// </summary>
	[HideInInspector]
	public bool isEnemySpin;
	[HideInInspector]
	public bool isPlayerSpin;

	//manual start show warning otherwise false
	[HideInInspector]
	public bool isShowWarning;

	EventSystem _es;
	GraphicRaycaster _gr;

	public GameUIManager()
	{
		MyLogUtils.log_stack ("called  ====   GameUIManager..ctor");
	}

	//================================================================================
	private void Awake()
	{
		MyLogUtils.log_stack ("called  ====   GameUIManager.Awake");
		// showMsgPanel records OtherPanel and showGamePanel then overwrites it with GamePanel, so
		// Escape starts out routed to pause.
		showMsgPanel ();
		showGamePanel ();

		// Activating the game panel first means that, if it was inactive, its Awake runs on
		// activation and its cached transforms exist before setCountry and resetSpin use them.
		gamePanel.GetComponent<GamePanelCtrl>().setCountry ();
		gamePanel.GetComponent<GamePanelCtrl> ().resetSpin ();

		isIncreasePlayer = false;
		isIncreaseEnemy = false;
		isShowWarning = false;
		ShowPanel.CurrentPanel = ShowPanel.Panel.GamePanel;

		// SceneFadeIn.Instance must already exist, either kept from an earlier scene by
		// DontDestroyOnLoad or set by its own Awake, or this line throws.
		SceneFadeIn.Instance.reset (0.04f);

		_es = transform.Find ("EventSystem").GetComponent<EventSystem>();
		_gr = GetComponent<GraphicRaycaster>();
	}

	private void OnEnable()
	{
		//调整UI大小比例
		MyLogUtils.log_stack ("called  ====   GameUIManager.OnEnable");
		if (GetComponent<CanvasScaler> ().uiScaleMode == CanvasScaler.ScaleMode.ConstantPixelSize)
			GetComponent<CanvasScaler> ().scaleFactor = Screen.height / 450.0f;

		//hide bannerad
		Advertisement.Instance.HideAdmobBar ();
	}

	//================================================================================

	private void Update()
	{
		MyLogUtils.log_stack ("called  ====   GameUIManager.Update");
		//按下返回键
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// Panels not listed here, such as OtherPanel and None, ignore Escape.
			switch (ShowPanel.CurrentPanel) {
			case ShowPanel.Panel.GamePanel:
				gamePanel.GetComponent<GamePanelCtrl> ().onPauseBtnClk ();
				break;
			case ShowPanel.Panel.PausePanel:
				pausePanel.GetComponent<PausePanelCtrl> ().onResumeBtnClk ();
				break;
			case ShowPanel.Panel.RevivePanel:
				revivePanel.GetComponent<RevivePanelCtrl>().onNoBtnClk();
				break;                      
			default:
				break;
			}
		}
	}

	public void showGamePanel()
	{
		MyLogUtils.log_stack ("called  ====   GameUIManager.showGamePanel");
		gamePanel.gameObject.SetActive (true);
		ShowPanel.CurrentPanel = ShowPanel.Panel.GamePanel;
	}
	public void showPausePanel()
	{
		MyLogUtils.log_stack ("called  ====   GameUIManager.showPausePanel");
		pausePanel.gameObject.SetActive (true);
		ShowPanel.CurrentPanel = ShowPanel.Panel.PausePanel;
	}
	public void showMsgPanel()
	{
		MyLogUtils.log_stack ("called  ====   GameUIManager.showMsgPanel");
		msgPanel.gameObject.SetActive (true);
		ShowPanel.CurrentPanel = ShowPanel.Panel.OtherPanel;
	}
	public void showOverPanel()
	{
		MyLogUtils.log_stack ("called  ====   GameUIManager.showOverPanel");
		overPanel.gameObject.SetActive (true);
		ShowPanel.CurrentPanel = ShowPanel.Panel.OtherPanel;
	}
	public void showPassPanel()
	{
		MyLogUtils.log_stack ("called  ====   GameUIManager.showPassPanel");
		passPanel.gameObject.SetActive (true);
		ShowPanel.CurrentPanel = ShowPanel.Panel.OtherPanel;
	}
	public void showRevivePanel()
	{
		MyLogUtils.log_stack ("called  ====   GameUIManager.showRevivePanel");
		revivePanel.gameObject.SetActive (true);
		ShowPanel.CurrentPanel = ShowPanel.Panel.RevivePanel;
	}

	//=================================================================================================================
	public void doTransformMoveX(Transform trans, float posX, float time, bool isShow)
	{
		MyLogUtils.log_stack ("called  ====   GameUIManager.doTransformMoveX");
		if (trans == null) {
			Debug.LogError ("trans is not exist");
			return;
		}

		if (trans.GetComponent<RectTransform> ()) {
			// For UI elements, the active state is set only after the tween completes, so a panel
			// being hidden stays visible while it slides.
			trans.GetComponent<RectTransform> ().DOAnchorPosX (posX, time).OnComplete(delegate()
            {
				MyLogUtils.log_stack ("called  ====   '<doTransformMoveX>c__AnonStorey0'.'<>m__0'");
				if (isShow) {
					trans.gameObject.SetActive (true);
				} else {
					trans.gameObject.SetActive (false);
				}
            });
		} else {
			// For a non-UI transform this moves the world x and leaves the active state unchanged.
			trans.DOMoveX (posX, time);
		}
	}

	//ui射线检测
	public bool isRaycastUI()
	{
		MyLogUtils.log_stack ("called  ====   GameUIManager.isRaycastUI");
		// Casts from the current mouse position through this canvas's GraphicRaycaster. The result
		// is true if any raycast-target graphic lies under the pointer.
		PointerEventData ped = new PointerEventData (_es);
		ped.pressPosition = Input.mousePosition;
		ped.position = Input.mousePosition;
		List<RaycastResult> results = new List<RaycastResult> ();
		_gr.Raycast (ped, results);

		return results.Count > 0;
	}
}
