/*
 * Eases the camera sideways toward the ball each frame while follow mode is on, with height 2.65
 * and depth -2.55 held fixed and the target x kept between -0.25 and 0.25. SetPingPong caches the
 * ball transform from GameController and starts following. ClearPingPong stops it and leaves the
 * camera where it is.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

	public static CameraController instance;

	//索引游戏中小球的坐标
	private Transform pingpong;

	//可以工作, 球落到双方机位才可以
	public bool flag_CanWork = false;

	private Transform myTransform;

	public CameraController() {
		MyLogUtils.log_stack("called  ====   CameraController..ctor");
	}

	void Awake() {
		MyLogUtils.log_stack("called  ====   CameraController.Awake");
		instance = this;
		myTransform = transform;
	}

	void Update() {
		MyLogUtils.log_stack("called  ====   CameraController.Update");
		if (!flag_CanWork) {
			return;
		}
		if (GameData.followCameraOn) {
			// A ball at x 0.6 gives the target 0.25. Each frame the camera closes deltaTime*3 of
			// the gap, about 5% at 60 frames per second, so it trails the ball smoothly.
			if (Mathf.Abs (pingpong.localPosition.x) <= 0.25) {
				myTransform.localPosition = new Vector3 (Mathf.Lerp (myTransform.localPosition.x, pingpong.localPosition.x, Time.deltaTime * 3f), 2.65f, -2.55f);
			} else if (pingpong.localPosition.x > 0.25) {
				myTransform.localPosition = new Vector3 (Mathf.Lerp (myTransform.localPosition.x, 0.25f, Time.deltaTime * 3f), 2.65f, -2.55f);
			} else {
				myTransform.localPosition = new Vector3 (Mathf.Lerp (myTransform.localPosition.x, -0.25f, Time.deltaTime * 3f), 2.65f, -2.55f);
			}
		}
	}

	public void ClearPingPong(){
		MyLogUtils.log_stack("called  ====   CameraController.ClearPingPong");
		flag_CanWork = false;
	}

	public void SetPingPong(){
		MyLogUtils.log_stack("called  ====   CameraController.SetPingPong");
		if (pingpong == null) {
			pingpong = GameController.instance.pingpong;
		}
		flag_CanWork = true;
	}
}
