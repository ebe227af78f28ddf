using UnityEngine;

/// <summary>
/// Static cache of settings kept in PlayerPrefs. The fields hold defaults until Init or the
/// matching read method runs, and each save method updates both the field and PlayerPrefs.
/// </summary>
public class GameData
{
	/// <summary>
	/// This is not stored in PlayerPrefs. LoadManager.Awake sets it from the system language on
	/// every launch.
	/// </summary>
	public static bool IsEN;
	#region SceneName
	/// <summary>
	/// These must match the scene names in the build. LoadManager, MainPanelCtrl and WhichScene
	/// pass the same names as string literals, so changing a value here does not change those
	/// calls.
	/// </summary>
	public const string SCENE_MAIN_CN = "SCENE_MAIN_CN";
	public const string SCENE_MAIN_EN = "SCENE_MAIN_EN";
	public const string SCENE_CLASSIC_CN = "SCENE_CLASSIC_CN";
	public const string SCENE_CLASSIC_EN = "SCENE_CLASSIC_EN";
	public const string SCENE_CHALLENGE_CN = "SCENE_CHALLENGE_CN";
	public const string SCENE_CHALLENGE_EN = "SCENE_CHALLENGE_EN";

	#endregion

	#region SoundOn
	public static string key_sound = "PingPong_sound";
	public static int Default_soundValue = 0;
	public static bool soundOn;
	#endregion

	#region VibrateOn
	public static string key_vibrate = "PingPong_vibrate";
	public static int Default_vibrateValue = 0;
	public static bool vibrateOn;
	#endregion

	#region FollowCamera
	public static string key_followCamera = "PingPong_followCamera";
	public static int Default_followCameraValue = 0;
	public static bool followCameraOn;
	#endregion

	#region OwnCountry
	public static string key_ownCountry = "PingPong_ownCountry";
	public static int Default_ownCountryValue = 1;
	public static int ownCountry;
	#endregion

	#region OpponentCountry
	public static string key_oppCountry = "PingPong_oppCountry";
	public static int Default_oppCountryValue = 1;
	public static int oppCountry;
	#endregion

	#region LockNovice
	public static string key_lockNovice = "PingPong_lockNovice";
	public static int Default_lockValueNovice = 0;
	/// <summary>
	/// There are nine slots per difficulty. Slot i is stored under the key plus i, from
	/// "PingPong_lockNovice0" to "PingPong_lockNovice8". true means locked.
	/// </summary>
	public static bool[] locksNovice = new bool[9];
	#endregion

	#region LockIntermediate
	public static string key_lockIntermediate = "PingPong_lockIntermediate";
	public static int Default_lockValueIntermediate = 0;
	public static bool[] locksIntermediate = new bool[9];
	#endregion

	#region LockHard
	public static string key_lockHard = "PingPong_lockHard";
	public static int Default_lockValueHard = 0;
	public static bool[] locksHard = new bool[9];
	#endregion

	#region GameLevel
	public static string key_gameLevel = "PingPong_gameLevel";
	public static int Default_gameLevelValue = 0;
	public static int gameLevel;
	#endregion

	#region Init
	/// <summary>
	/// Call this before reading any of the cached fields. Each read is independent of the others,
	/// so the order does not matter.
	/// </summary>
	public static void Init ()
	{
		readSound ();

		readVibrate ();

		readFollowCamera ();

		readownCountry ();

		readoppCountry ();

		readGameLevel ();

		readLockNovice ();

		readLockIntermediate ();
		readLockHard ();
	}
	#endregion

	#region CurrentScreenRatio
	public static int CurrentScreenRatio ()
	{
		// This is height divided by width, times 100 and truncated. For example, 2340x1080 gives
		// 216 and 1920x1080 gives 177.
		float f = (Screen.height * 1.0f / Screen.width);
		return (int)(f * 100);
	}
	#endregion

	#region Sound_read_save
	/// <summary>
	/// Reads the sound.
	/// </summary>
	public static bool readSound ()
	{
		// Sound is stored the opposite way from the other flags: 0 means on. The default of 0
		// therefore makes sound on at first run.
		return soundOn = PlayerPrefs.GetInt (key_sound, Default_soundValue) == 0 ? true : false;
	}

	/// <summary>
	/// Saves the sound.
	/// </summary>
	/// <returns><c>true</c>, if sound was saved, <c>false</c> otherwise.</returns>
	/// <param name="newValue">If set to <c>true</c> new value.</param>
	public static bool saveSound (bool newValue)
	{
		soundOn = newValue;
		// This must stay the inverse of readSound's mapping, or the setting flips on the next
		// launch.
		PlayerPrefs.SetInt (key_sound, (newValue ? 0 : 1));
		return soundOn;
	}
	#endregion

	#region Vibrate_read_save
	/// <summary>
	/// Reads the vibrate.
	/// </summary>
	/// <returns><c>true</c>, if vibrate was read, <c>false</c> otherwise.</returns>
	public static bool readVibrate ()
	{
		// Here 1 means on. The default of 0 leaves vibration off at first run.
		return vibrateOn = PlayerPrefs.GetInt (key_vibrate, Default_vibrateValue) == 1 ? true : false;
	}

	/// <summary>
	/// Saves the vibrate.
	/// </summary>
	/// <returns><c>true</c>, if vibrate was saved, <c>false</c> otherwise.</returns>
	/// <param name="newValue">If set to <c>true</c> new value.</param>
	public static bool saveVibrate (bool newValue)
	{
		vibrateOn = newValue;
		PlayerPrefs.SetInt (key_vibrate, (newValue ? 1 : 0));
		return vibrateOn;
	}
	#endregion

	#region FollowCamera_read_save
	/// <summary>
	/// Reads the follow camera.
	/// </summary>
	/// <returns><c>true</c>, if follow camera was read, <c>false</c> otherwise.</returns>
	public static bool readFollowCamera ()
	{
		return followCameraOn = PlayerPrefs.GetInt (key_followCamera, Default_followCameraValue) == 1 ? true : false;
	}

	/// <summary>
	/// Saves the follow camera.
	/// </summary>
	/// <returns><c>true</c>, if follow camera was saved, <c>false</c> otherwise.</returns>
	/// <param name="newValue">If set to <c>true</c> new value.</param>
	public static bool saveFollowCamera (bool newValue)
	{
		followCameraOn = newValue;
		PlayerPrefs.SetInt (key_followCamera, (newValue ? 1 : 0));
		return followCameraOn;
	}
	#endregion

	#region OwnCountry_read_save
	/// <summary>
	/// Reads the ownCountry.
	/// </summary>
	/// <returns>The ownCountry.</returns>
	public static int readownCountry ()
	{
		// There is no range check, so whatever value is stored is returned as it is.
		return ownCountry = PlayerPrefs.GetInt (key_ownCountry, Default_ownCountryValue);
	}

	/// <summary>
	/// Saves the ownCountry.
	/// </summary>
	/// <returns>The ownCountry.</returns>
	/// <param name="newValue">New value.</param>
	public static int saveownCountry (int newValue)
	{
		ownCountry = newValue;
		PlayerPrefs.SetInt (key_ownCountry, newValue);
		return ownCountry;
	}
	#endregion

	#region OppCountry_read_save
	/// <summary>
	/// Reads the opp country.
	/// </summary>
	/// <returns>The opp country.</returns>
	public static int readoppCountry ()
	{
		return oppCountry = PlayerPrefs.GetInt (key_oppCountry, Default_oppCountryValue);
	}

	/// <summary>
	/// Saves the opp country.
	/// </summary>
	/// <returns>The opp country.</returns>
	/// <param name="newValue">New value.</param>
	public static int saveoppCountry (int newValue)
	{
		oppCountry = newValue;
		PlayerPrefs.SetInt (key_oppCountry, newValue);
		return oppCountry;
	}
	#endregion

	#region LockNovice_read_save
	/// <summary>
	/// Reads the lock novice.
	/// </summary>
	/// <returns>The lock novice.</returns>
	public static bool[] readLockNovice ()
	{
		for (int i = 0; i < 9; i++) {
			// A missing key gives 0, so every slot starts locked. Only a stored 1 unlocks a slot.
			locksNovice [i] = PlayerPrefs.GetInt (key_lockNovice + i, Default_lockValueNovice) == 0 ? true : false;
		}
		return locksNovice;
	}

	/// <summary>
	/// Unlocks the lock novice.
	/// </summary>
	/// <returns>The lock novice.</returns>
	/// <param name="index">Index.</param>
	public static bool[] unlockLockNovice (int index)
	{
		
		// This re-reads all nine slots first, so the returned array matches what is stored. index
		// is 1-based and must be 1 to 9. Index 1 clears slot 0. Any index outside 1 to 9 throws
		// before anything is written.
		readLockNovice ();
		locksNovice [index - 1] = false;
		PlayerPrefs.SetInt (key_lockNovice + (index - 1), 1);
		return locksNovice;
	}
	#endregion

	#region LockIntermediate_read_save
	/// <summary>
	/// Reads the lock intermediate.
	/// </summary>
	/// <returns>The lock intermediate.</returns>
	public static bool[] readLockIntermediate ()
	{
		for (int i = 0; i < 9; i++) {
			locksIntermediate [i] = PlayerPrefs.GetInt (key_lockIntermediate + i, Default_lockValueIntermediate) == 0 ? true : false;
		}
		return locksIntermediate;
	}

	public static bool[] unlockLockIntermediate (int index)
	{
		
		readLockIntermediate ();
		locksIntermediate [index - 1] = false;
		PlayerPrefs.SetInt (key_lockIntermediate + (index - 1), 1);
		return locksIntermediate;
	}
	#endregion

	#region LockHard_read_save
	/// <summary>
	/// Reads the lock hard.
	/// </summary>
	/// <returns>The lock hard.</returns>
	public static bool[] readLockHard ()
	{
		for (int i = 0; i < 9; i++) {
			locksHard [i] = PlayerPrefs.GetInt (key_lockHard + i, Default_lockValueHard) == 0 ? true : false;
		}
		return locksHard;
	}

	/// <summary>
	/// Unlocks the lock hard.
	/// </summary>
	/// <returns>The lock hard.</returns>
	/// <param name="index">Index.</param>
	public static bool[] unlockLockHard (int index)
	{
		
		readLockHard ();
		locksHard [index - 1] = false;
		PlayerPrefs.SetInt (key_lockHard + (index - 1), 1);
		return locksHard;
	}
	#endregion

	#region GameLevel_read_save
	/// <summary>
	/// Reads the game level.
	/// </summary>
	/// <returns>The game level.</returns>
	public static int readGameLevel ()
	{
		return gameLevel = PlayerPrefs.GetInt (key_gameLevel, Default_gameLevelValue);
	}

	/// <summary>
	/// Saves the game level.
	/// </summary>
	/// <returns>The game level.</returns>
	/// <param name="newValue">New value.</param>
	public static int saveGameLevel (int newValue)
	{
		gameLevel = newValue;
		PlayerPrefs.SetInt (key_gameLevel, newValue);
		return gameLevel;
	}
	#endregion
}
