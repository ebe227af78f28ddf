/*
 * Reports whether the active scene is one of the two challenge scenes, English or Chinese, by
 * exact name.
 */
using UnityEngine;

public class WhichScene  {
	public WhichScene() {
		MyLogUtils.log_stack("called  ====   WhichScene..ctor");
	}
	public static bool isChallengeScene()
	{
		MyLogUtils.log_stack("called  ====   WhichScene.isChallengeScene");
		// The active scene is read on every call, so the answer changes as soon as another scene
		// becomes active.
		string sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
		if (sceneName.CompareTo ("SCENE_CHALLENGE_CN") == 0 || sceneName.CompareTo ("SCENE_CHALLENGE_EN") == 0) {
			return true;
		} else {
			return false;
		}
	}
}
