/*
 * Drives the in-game HUD: score texts, the best score, two country flags and two spin gauges, one
 * for the player and one for the enemy. Awake caches child transforms by path, so it must run
 * before any other method here. OnEnable shifts the two info panels to suit the screen ratio.
 * While GameState.state is inGame, Update fills each gauge when GameUIManager asks for it. It then
 * copies whether each gauge has reached 0.33 into GameUIManager's isEnemySpin and isPlayerSpin
 * flags, which other code reads. Every other public method writes to one of the cached elements.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePanelCtrl : MonoBehaviour {

	/// <summary>
	/// The Transform fields are filled only in Awake by transform.Find, which returns null for a
	/// missing path; a renamed child then shows up as a NullReferenceException in whichever method
	/// uses that field.
	/// </summary>
	Transform _scoreLab;
	Transform _currentScore;

	Transform _bestLab;
	Transform _bestScore;

	Transform _playerInfoBG;
	Transform _enemyInfoBG;

	Transform _playerScore;
	Transform _enemyScore;

	Transform _playerSpin;
	Transform _enemySpin;

	Transform _playerSpinFlag;
	Transform _enemySpinFlag;

	Transform _playerCountry;
	Transform _enemyCountry;

	//国旗集合
	[SerializeField]
	Sprite[] _flagArr = new Sprite[10];

	public GamePanelCtrl()
	{
		MyLogUtils.log_stack ("called  ====   GamePanelCtrl..ctor");
	}

	//=================================================================================================
	private void Awake()
	{
		MyLogUtils.log_stack ("called  ====   GamePanelCtrl.Awake");
		_scoreLab = transform.Find ("BestBG/ScoreLab");
		_currentScore = transform.Find ("BestBG/CurrentScore");

		_bestLab = transform.Find ("BestBG/BestLab");
		_bestScore = transform.Find ("BestBG/BestScore");

		_playerInfoBG = transform.Find ("PlayerInfoBG");
		_enemyInfoBG = transform.Find ("EnemyInfoBG");

		_playerScore = transform.Find ("PlayerInfoBG/PlayerScore");
		_enemyScore = transform.Find ("EnemyInfoBG/EnemyScore");

		_playerSpin = transform.Find ("PlayerInfoBG/PlayerSpin");
		_enemySpin = transform.Find ("EnemyInfoBG/EnemySpin");

		_playerSpinFlag = transform.Find("PlayerInfoBG/PlayerSpin/SpinFlag");
		_enemySpinFlag = transform.Find("EnemyInfoBG/EnemySpin/SpinFlag");

		_playerCountry = transform.Find ("PlayerInfoBG/PlayerCountry");
		_enemyCountry = transform.Find ("EnemyInfoBG/EnemyCountry");
	}

	private void OnEnable()
	{
		MyLogUtils.log_stack ("called  ====   GamePanelCtrl.OnEnable");
		// Only the x of each panel's anchored position changes and y is kept. For example, a ratio
		// of 45 gives x = 50, a ratio of 51 gives 10, and a ratio of 53 or more gives 0.
		if (GameData.CurrentScreenRatio () < 50) {
			_playerInfoBG.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (50, _playerInfoBG.GetComponent<RectTransform> ().anchoredPosition.y);
			_enemyInfoBG.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (50, _enemyInfoBG.GetComponent<RectTransform> ().anchoredPosition.y);
		} else if (GameData.CurrentScreenRatio () < 53) {
			_playerInfoBG.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (10, _playerInfoBG.GetComponent<RectTransform> ().anchoredPosition.y);
			_enemyInfoBG.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (10, _enemyInfoBG.GetComponent<RectTransform> ().anchoredPosition.y);
		} else {
			_playerInfoBG.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, _playerInfoBG.GetComponent<RectTransform> ().anchoredPosition.y);
			_enemyInfoBG.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, _enemyInfoBG.GetComponent<RectTransform> ().anchoredPosition.y);
		}
	}

	private void Update()
	{
		MyLogUtils.log_stack ("called  ====   GamePanelCtrl.Update");
		// The rate 0.1 is fill per second because it is multiplied by deltaTime. An empty gauge
		// takes about 3.3 seconds to reach the 0.33 threshold and about 10 seconds to fill.
		if (GameState.state == GameState.State.inGame) {
			if (MonoSingleton<GameUIManager>.Instance.isIncreaseEnemy) {
				_increaseEnemySpin (0.1f);
			}
			if (MonoSingleton<GameUIManager>.Instance.isIncreasePlayer) {
				_increasePlayerSpin (0.1f);
			}

			//ai烟雾
			if (_enemySpin.GetComponent<Image> ().fillAmount >= 0.33f && !MonoSingleton<GameUIManager>.Instance.isEnemySpin)
				MonoSingleton<GameUIManager>.Instance.isEnemySpin = true;
			// Each flag mirrors whether its gauge is at or above 0.33. The paired checks only
			// write when the flag differs, so outside code can lower a gauge with minusEnemySpin
			// or minusPlayerSpin and the flag clears on the next in-game frame.
			if (_enemySpin.GetComponent<Image> ().fillAmount < 0.33f && MonoSingleton<GameUIManager>.Instance.isEnemySpin)
				MonoSingleton<GameUIManager>.Instance.isEnemySpin = false;

			//player烟雾
			if (_playerSpin.GetComponent<Image> ().fillAmount >= 0.33f && !MonoSingleton<GameUIManager>.Instance.isPlayerSpin)
				MonoSingleton<GameUIManager>.Instance.isPlayerSpin = true;
			if (_playerSpin.GetComponent<Image> ().fillAmount < 0.33f && MonoSingleton<GameUIManager>.Instance.isPlayerSpin)
				MonoSingleton<GameUIManager>.Instance.isPlayerSpin = false;
		}
	}

	//=================================================================================================

	public void showBest()
	{
		MyLogUtils.log_stack ("called  ====   GamePanelCtrl.showBest");
		// The "BEST" PlayerPrefs key holds the stored best score; if it was never written, this
		// shows 0.
		_bestScore.GetComponent<Text> ().text = PlayerPrefs.GetInt ("BEST", 0).ToString ();
	}

	public void showPlayerSpin()
	{
		MyLogUtils.log_stack ("called  ====   GamePanelCtrl.showPlayerSpin");
		_playerSpinFlag.gameObject.SetActive (true);


		// Invoke finds the method by its string name, so renaming hidePlayerSpin makes this call
		// fail without a compile error. A second call within 0.5 seconds adds another hide, and
		// the earlier one still fires first.
		Invoke ("hidePlayerSpin", 0.5f);
	}
	public void hidePlayerSpin()
	{
		MyLogUtils.log_stack ("called  ====   GamePanelCtrl.hidePlayerSpin");
		_playerSpinFlag.gameObject.SetActive (false);
	}

	public void showEnemySpin()
	{
		MyLogUtils.log_stack ("called  ====   GamePanelCtrl.showEnemySpin");
		_enemySpinFlag.gameObject.SetActive (true);

		Invoke ("hideEnemySpin", 0.5f);
	}
	public void hideEnemySpin()
	{
		MyLogUtils.log_stack ("called  ====   GamePanelCtrl.hideEnemySpin");
		_enemySpinFlag.gameObject.SetActive (false);
	}

	public void onPauseBtnClk()
	{
		MyLogUtils.log_stack ("called  ====   GamePanelCtrl.onPauseBtnClk");
		MonoSingleton<AudioController>.Instance.playWhichClip (AudioName.button);
		MonoSingleton<GameUIManager>.Instance.showPausePanel ();
		// A timeScale of 0 makes Time.deltaTime zero, which freezes the gauge fills.
		// PausePanelCtrl sets it back to 1 on resume and before loading a scene.
		Time.timeScale = 0;
	}
	//=================================================================================================
	private void _increasePlayerSpin(float amp)
	{
		MyLogUtils.log_stack ("called  ====   GamePanelCtrl._increasePlayerSpin");
		// The check stops growth once the gauge is full. The last step can still push past 1, but
		// Image.fillAmount clamps the stored value to the 0..1 range.
		if (_playerSpin.GetComponent<Image> ().fillAmount >= 1.0f) {
			return;
		}

		_playerSpin.GetComponent<Image> ().fillAmount += amp * Time.deltaTime;
	}
	private void _increaseEnemySpin(float amp)
	{
		MyLogUtils.log_stack ("called  ====   GamePanelCtrl._increaseEnemySpin");
		if (_enemySpin.GetComponent<Image> ().fillAmount >= 1.0f)
			return;
		
		_enemySpin.GetComponent<Image> ().fillAmount += amp * Time.deltaTime;
	}

	//=================================================================================================
	public void minusEnemySpin(float amp)
	{
		MyLogUtils.log_stack ("called  ====   GamePanelCtrl.minusEnemySpin");
		// Like the increase methods, amp is a per-second rate scaled by deltaTime, so a caller
		// must call this every frame to drain the gauge over time.
		_enemySpin.GetComponent<Image> ().fillAmount -= amp * Time.deltaTime;
	}
	public void minusPlayerSpin(float amp)
	{
		MyLogUtils.log_stack ("called  ====   GamePanelCtrl.minusPlayerSpin");
		_playerSpin.GetComponent<Image> ().fillAmount -= amp * Time.deltaTime;
	}
	public void resetSpin()
	{
		MyLogUtils.log_stack ("called  ====   GamePanelCtrl.resetSpin");
		// Clearing both fills and both increase requests gives a neutral start. isEnemySpin and
		// isPlayerSpin are not touched here; they drop to false on the next in-game Update because
		// the fills are now below 0.33.
		_playerSpin.GetComponent<Image> ().fillAmount = 0;
		_enemySpin.GetComponent<Image> ().fillAmount = 0;

		MonoSingleton<GameUIManager>.Instance.isIncreasePlayer = false;
		MonoSingleton<GameUIManager>.Instance.isIncreaseEnemy = false;
	}

	//=================================================================================================

	public void showCurrentScore(int value)
	{
		MyLogUtils.log_stack ("called  ====   GamePanelCtrl.showCurrentScore");
		_currentScore.GetComponent<Text> ().text = value.ToString();
	}
		
	public void changePlayerScore(int value)
	{
		MyLogUtils.log_stack ("called  ====   GamePanelCtrl.changePlayerScore");
		_playerScore.GetComponent<Text> ().text = value.ToString ();
	}
	public void changeEnemyScore(int value)
	{
		MyLogUtils.log_stack ("called  ====   GamePanelCtrl.changeEnemyScore");
		_enemyScore.GetComponent<Text> ().text = value.ToString ();
	}
	//=================================================================================================

	public void setCountry()
	{
		MyLogUtils.log_stack ("called  ====   GamePanelCtrl.setCountry");
		// GameData.ownCountry and GameData.oppCountry are 1-based: country 1 uses _flagArr[0]. A
		// value of 0, or one above the array length, throws IndexOutOfRangeException.
		_playerCountry.GetComponent<Image> ().sprite = _flagArr [GameData.ownCountry - 1];
		_enemyCountry.GetComponent<Image> ().sprite = _flagArr [GameData.oppCountry - 1];
	}
}
