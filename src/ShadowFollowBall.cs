/*
 * Places a ball shadow on the plane y 1.25 under the ball. It parks the shadow at the origin while
 * the component is off, while the ball is more than 0.85 from center sideways, or while the ball
 * is outside the tracked depth. While BallController.Is_MoveUpDown is set, the shadow sits at a
 * fixed depth chosen by player_order. Otherwise it follows the ball's depth between -0.5 and 1.65.
 * SetPingPong caches the ball transform once and enables the shadow.
 */
using UnityEngine;

public class ShadowFollowBall : MonoBehaviour {

	public static ShadowFollowBall instance;

	//可以工作, 球生成的时候才可以
	public bool flag_CanWork = false;

	private float ballPos;
	private GameController gameCtrl;
	//坐标索引
	private Transform pingpongTransform;
	//我自己的变量
	private Transform myTransform;

	public ShadowFollowBall() {
		MyLogUtils.log_stack("called  ====   ShadowFollowBall..ctor");
	}

	void Awake() {
		MyLogUtils.log_stack("called  ====   ShadowFollowBall.Awake");
		instance = this;
		myTransform = transform;
	}

	void Start(){
		MyLogUtils.log_stack("called  ====   ShadowFollowBall.Start");
		gameCtrl = GameController.instance;
	}

	void Update() {
		MyLogUtils.log_stack("called  ====   ShadowFollowBall.Update");
		if(!flag_CanWork) {
			myTransform.position = Vector3.zero;
			return;
		}
		// Absolute x of the ball, so -0.7 becomes 0.7 and both sides share the 0.85 limit.
		ballPos = pingpongTransform.position.x>0?pingpongTransform.position.x : pingpongTransform.position.x*-1;
		if (BallController.Is_MoveUpDown) {
			if (ballPos <= 0.85f) {
				// Depth is -0.5 when player_order is set, otherwise 2 - 0.35 = 1.65, the same
				// bounds the free-moving case checks.
				if (gameCtrl.player_order) {
					myTransform.position = new Vector3 (pingpongTransform.position.x, 1.25f, -0.5f);
				} else {
					myTransform.position = new Vector3 (pingpongTransform.position.x, 1.25f, 2f-0.35f);
				}
			} else {
				myTransform.position = Vector3.zero;
			}
		} else {
			if (ballPos <= 0.85f) {
				if (pingpongTransform.position.z >= -0.5f && pingpongTransform.position.z <= 2f-0.35f) {
					myTransform.position = new Vector3 (pingpongTransform.position.x, 1.25f, pingpongTransform.position.z);
				} else {
					myTransform.position = Vector3.zero;
				}
			} else {
				myTransform.position = Vector3.zero;
			}
		}
	}

	public void SetPingPong(){
		MyLogUtils.log_stack("called  ====   ShadowFollowBall.SetPingPong");
		if (pingpongTransform == null) {
			pingpongTransform = GameController.instance.pingpong.transform;
		}
		flag_CanWork = true;
	}

	public void ClearPingPong(){
		MyLogUtils.log_stack("called  ====   ShadowFollowBall.ClearPingPong");
		flag_CanWork = false;
	}
}
