/*
 * Drives the opponent-country selection panel. Each time it is enabled, it slides in, moves the
 * back button on tall screens, and locks and greys out countries using the lock array for
 * GameData.gameLevel. Picking an unlocked country saves it as the opponent and starts loading the
 * classic scene for the current language. The back button slides the panel out and reopens the
 * player-country panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class EnemyCountryCtrl : MonoBehaviour
{
	private Transform _backBtn;
	[SerializeField]
	private List<Transform> _lockList;
	[SerializeField]
	private List<Transform>	_countryList;

	#region Call method

	void Awake ()
	{
		_innerFind ();
	}

	void OnEnable ()
	{
		// CurrentScreenRatio is height over width times 100, so this fires for screens at least
		// 2.1 times as tall as wide; for example, 2340 by 1080 gives 216.
		if (GameData.CurrentScreenRatio () >= 210) {
			_backBtn.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (80, 50);
		}
		MainUIManager.Instance.doTransformMoveX (transform, 0, 0.3f, true);
		_resetCountryState ();
	}
	#endregion

	#region Inner method

	/// <summary>
	/// Inners the find.
	/// </summary>
	private void _innerFind ()
	{
		_backBtn = transform.Find ("BackBtn");
	}
	#endregion

	#region Contact method

	/// <summary>
	/// Raises the back button click event.
	/// </summary>
	public void onBackBtnClk ()
	{
		AudioController.Instance.playWhichClip (AudioName.button);
		MainUIManager.Instance.doTransformMoveX (transform, -1000f, 0.3f, false);
		MainUIManager.Instance.showPlayerCountryPanel ();
	}

	public void onCountryBtnClk (int index)
	{
		AudioController.Instance.playWhichClip (AudioName.button);
		// Index 1 is never checked. Any index n above 1 maps to _lockList[n - 2], so index 3 tests
		// _lockList[1].
		if (index > 1 && _lockList [index - 2].gameObject.activeSelf) {
			return;
		}
		GameData.saveoppCountry (index);
		MainUIManager.Instance.showLoadPanel ();
		gameObject.SetActive (false);

		if (GameData.IsEN) {
			SceneManager.LoadSceneAsync (GameData.SCENE_CLASSIC_EN);
		} else {
			SceneManager.LoadSceneAsync (GameData.SCENE_CLASSIC_CN);
		}
	}
	#endregion
	/// <summary>
	/// Index i of the level's lock array drives _lockList[i] and _countryList[i], so both lists
	/// need at least nine entries. A gameLevel outside 0 to 2 leaves the panel as it was.
	/// </summary>
	private void _resetCountryState ()
	{
		switch (GameData.gameLevel) {
		case 0:
			for (int i = 0; i < GameData.locksNovice.Length; i++) {
				if (GameData.locksNovice [i]) {
					_lockList [i].gameObject.SetActive (true);
					_countryList [i].GetComponent<Image> ().color = new Color (0.52156866f, 0.52156866f, 0.52156866f);
				} else {
					_lockList [i].gameObject.SetActive (false);
					_countryList [i].GetComponent<Image> ().color = new Color (1, 1, 1);
				}
			}
			break;
		case 1:
			for (int i = 0; i < GameData.locksIntermediate.Length; i++) {
				if (GameData.locksIntermediate [i]) {
					_lockList [i].gameObject.SetActive (true);
					_countryList [i].GetComponent<Image> ().color = new Color (0.52156866f, 0.52156866f, 0.52156866f);
				} else {
					_lockList [i].gameObject.SetActive (false);
					_countryList [i].GetComponent<Image> ().color = new Color (1, 1, 1);
				}
			}
			break;
		case 2:
			for (int i = 0; i < GameData.locksHard.Length; i++) {
				if (GameData.locksHard [i]) {
					_lockList [i].gameObject.SetActive (true);
					_countryList [i].GetComponent<Image> ().color = new Color (0.52156866f, 0.52156866f, 0.52156866f);
				} else {
					_lockList [i].gameObject.SetActive (false);
					_countryList [i].GetComponent<Image> ().color = new Color (1, 1, 1);
				}
			}
			break;
		default:
			break;
		}
	}
}
