/*
 * Drives the player's paddle from touch input and turns its recent motion into shots at the ball.
 * Update runs only after SetPingPong has fetched the ball and set flag_CanWork. Each touch frame,
 * it records the paddle position in a short queue, checks whether the ball slipped through the
 * paddle, and handles the serve gestures. Returns reach CollideBall through OnTriggerEnter or the
 * tunnel check. CollideBall acts only while enableTrigger has set flag_canTrigger, and clears it
 * after one shot. Both hit paths average the queued positions into a speed that picks the ball's
 * target point.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerMoveController : MonoBehaviour {

	public static PlayerMoveController instance;

	private GameController gameCtrl;
	private BallController ballCtrl;
	private PlayerPosChangeController playerposchangeCtrl;
	private EnemyController enemyCtrl;

	//可以工作, 球落到我的球拍才工作
	public bool flag_CanWork = false;

	//球拍坐标
	private Transform myTransform;
	private BoxCollider boxC;
	private Transform pingpong;
	private Rigidbody pingpongRig;
	//允许碰撞检测
	private bool flag_canTrigger = false;
	public int colliderCount = 0;
	public PlayerPaddleState state = PlayerPaddleState.Reset;
	private Touch touch;
	Vector3 CurrentFrameFingerPos;
	Vector3 LastFrameFingerPos;
	public float X_move;
	//接球发力
	private bool canHitServe;
	private float timeBehindBall;
	/// <summary>
	/// Seconds the paddle must stay at z &lt;= -0.6 while moving before a serve swing is armed.
	/// </summary>
	private float timeNeededBehindBallToActivate = 0.2f;

	private List<Movement> movementQueue;
	private int movementCurrentIndex = 0;
	/// <summary>
	/// An entry is dropped once the count reaches this value, so after each add the queue holds at
	/// most two samples and the speed is taken over one step.
	/// </summary>
	private int maxMoveMentQueueSize = 3;
	private Vector3 prevBallPosition;
	private Vector3 prevMyPosition;

	private Movement movement;
	/// <summary>
	/// Only the x limits are read: they clamp the averaged speed and scale it onto the table width.
	/// </summary>
	private Vector3Range speedRange;

	/// <summary>
	/// Target x is clamped to plus or minus this value.
	/// </summary>
	private const float tableWidth = 1.1f;
	private const float tableLength = 2.0f;

	public PlayerMoveController() {
		MyLogUtils.log_stack("called  ====   PlayerMoveController..ctor");
	}

	// Use this for initialization
	void Awake(){
		MyLogUtils.log_stack("called  ====   PlayerMoveController.Awake");
		instance = this;
		myTransform = transform;
		boxC = GetComponent<BoxCollider> ();

		//运动队列
		movementQueue = new List<Movement> ();
		movementCurrentIndex = 0;

		speedRange.min = new Vector3 (-3.5f, 0, 0);
		speedRange.max = new Vector3 (3.5f, 0, 10);

		//X、Z方向单位向量初始化为零
		reset ();

		state = PlayerPaddleState.Reset;
	}

	void Start () {
		MyLogUtils.log_stack("called  ====   PlayerMoveController.Start");
		ballCtrl = BallController.instance;
		gameCtrl = GameController.instance;
		playerposchangeCtrl = PlayerPosChangeController.instance;
		enemyCtrl = EnemyController.instance;

		colliderCount = 0;
	}

	void test(){
		MyLogUtils.log_stack("called  ====   PlayerMoveController.test");
		ballCtrl.changeStateToFaqiuDianji_Player (X_move);
	}

	//X、Z方向单位向量初始化为零
	void reset(){
		MyLogUtils.log_stack("called  ====   PlayerMoveController.reset");
		// Both finger positions start equal, so the next X_move measures movement from here.
		CurrentFrameFingerPos = myTransform.position;
		LastFrameFingerPos = CurrentFrameFingerPos;
		//接球删除
		canHitServe = false;
		timeBehindBall = 0;
	}

	//判断球是否穿越球拍
	void CheckIfBallTunneledThrough(){
		MyLogUtils.log_stack("called  ====   PlayerMoveController.CheckIfBallTunneledThrough");
		Vector3 newBallPosition = pingpong.position;
		Vector3 newMyPosition = myTransform.position;
		Vector3 paddleForward = myTransform.forward;
		paddleForward.Normalize();


		//球拍和球匀速运动，如果穿过球拍，则必须检测碰撞
		if(Vector3.Dot(newBallPosition, paddleForward) > Vector3.Dot(newMyPosition, paddleForward)) {
			Vector3 dir = prevBallPosition - newBallPosition;
			RaycastHit hitCheck = new RaycastHit();
			// The sum of both movements covers any gap either object could have closed in one
			// frame.
			float dist = Vector3.Distance(newMyPosition, prevMyPosition) + Vector3.Distance(newBallPosition, prevBallPosition);
			dir.Normalize();
			// If the ball did not move, the paddle's own motion is used as the ray direction.
			if(dir.sqrMagnitude == 0) {
				dir = newMyPosition - prevMyPosition;
				dir.Normalize ();
			}
			// The ray goes from the ball back toward its previous position, testing only this
			// paddle's box collider.
			if(dir.sqrMagnitude > 0 && boxC.Raycast(new Ray(newBallPosition, dir), out hitCheck, dist)) {
				CollideBall();
			} else {
				//Check if my paddle tunneled through the ball
				Vector3 dir2 = newMyPosition - prevMyPosition;
				dir2.Normalize();
				// This second ray goes from the old ball position along the paddle's motion, to
				// catch the paddle sweeping over a slow ball.
				if(dir2.sqrMagnitude > 0 && boxC.Raycast(new Ray(prevBallPosition, dir2), out hitCheck, dist)) {
					CollideBall();
				}
			}
		}
		// Stored every call so the next check compares one-frame steps. SetPingPong seeds these
		// before the first check.
		prevBallPosition = newBallPosition;
		prevMyPosition = newMyPosition;
	}

	private void AddPositionToMoveMentQueue(Vector3 position, float deltaTime) {
		MyLogUtils.log_stack("called  ====   PlayerMoveController.AddPositionToMoveMentQueue");
		movement.position = position;
		movement.deltaTime = deltaTime;
		movementQueue.Add (movement);
		if(movementQueue.Count >= maxMoveMentQueueSize ) {
			//RemoveAt.但CollectionBase.RemoveAt一次只能删除一个元素。
			movementQueue.RemoveRange(0,1);
		}
	}

	void Update() {
		MyLogUtils.log_stack("called  ====   PlayerMoveController.Update");
		if (!flag_CanWork || GameUIManager.Instance.isShowWarning) {
			return;
		}

		if(playerposchangeCtrl.madeTouch && Input.touchCount != 0) {
			//每一帧移动的距离
			AddPositionToMoveMentQueue(myTransform.position, Time.fixedDeltaTime );
			CheckIfBallTunneledThrough();

			touch = Input.GetTouch(0);

			if(touch.phase == TouchPhase.Began) {
				CurrentFrameFingerPos = myTransform.position;
				// Sideways offset from the last recorded position, passed on as the serve's side
				// value.
				X_move=CurrentFrameFingerPos.x - LastFrameFingerPos.x;
				if (BallController.Is_MoveUpDown && gameCtrl.player_order) {
					// The toss serve starts only with the paddle within |x| <= 0.8 and at least
					// 0.2 forward of the last position. Otherwise the reference point is moved
					// here.
					if (CurrentFrameFingerPos.x <= 0.8f && CurrentFrameFingerPos.x >= -0.8f && CurrentFrameFingerPos.z-LastFrameFingerPos.z >= 0.2f) {
						ballCtrl.changeStateToFaqiuDianji_Player (X_move);
					} else {
						LastFrameFingerPos = myTransform.position;
					}
				}
			} else if(touch.phase == TouchPhase.Moved) {
				LastFrameFingerPos = myTransform.position;

				if (BallController.Is_MoveUpDown && gameCtrl.player_order) {
					if (myTransform.position.z <= -0.6f) {
						timeBehindBall += Time.deltaTime;
					} else {
						timeBehindBall = 0;
					}

					if (timeBehindBall > timeNeededBehindBallToActivate) {
						canHitServe = true;
					}

					if (canHitServe) {
						// Once armed, the swing fires as soon as the paddle comes forward to z >=
						// -0.4.
						if (myTransform.position.z >= -0.4f) {
							FaQiuHitBall ();
						}
					}
				}

			} else {
				if (touch.phase == TouchPhase.Ended) {
					reset ();
				}
			}
		}
	}

	/*************************碰撞的时候***********************/
	public void CollideBall() {
		MyLogUtils.log_stack("called  ====   PlayerMoveController.CollideBall");
		// A ball already behind z = -1.3 is ignored, even if the trigger is enabled.
		if (ballCtrl.transform.position.z < -1.3f) {
			return;
		}
		if(flag_canTrigger) {
			Vector3 ballPos = pingpong.position;
			Vector3 fingerSpeed = Vector3.zero;
			Vector3 desPos = Vector3.zero;

			for(int i = 0; i < movementQueue.Count - 1; i++) {
				// Averages the per-step velocities. For example, x going from 0 to 0.05 over 0.02
				// s gives 2.5.
				fingerSpeed += (movementQueue[i+1].position - movementQueue[i].position) / movementQueue[i+1].deltaTime / (movementQueue.Count-1);
			}

			Vector3 dir = fingerSpeed.normalized;

			fingerSpeed.x = Mathf.Clamp (fingerSpeed.x, speedRange.min.x, speedRange.max.x);

			// The clamped speed of 3.5 shifts the target by the full 1.1. For example, ball x 0.2
			// becomes 1.3, and the next line clamps it to 1.1.
			desPos.x = ballPos.x + fingerSpeed.x * tableWidth / speedRange.max.x;
			desPos.x = Mathf.Clamp (desPos.x, -tableWidth, tableWidth);
			// A hit with the paddle at z >= -0.3 is flagged illegal and aimed at z 2. Otherwise z
			// -0.8 gives a target z of 1.2.
			if (myTransform.localPosition.z >= -0.3f) {
				enemyCtrl.flag_IllegalBall = true;
				desPos.z = 2f;
			} else {
				desPos.z = 1.6f + myTransform.localPosition.z * 0.5f;
			}

			ballCtrl.changeStateToAddForce_Player(desPos);
			// Only one shot is made per enableTrigger call.
			flag_canTrigger = false;
		}
	}

	//发球击球
	void FaQiuHitBall(){
		MyLogUtils.log_stack("called  ====   PlayerMoveController.FaQiuHitBall");
		Vector3 ballPos = pingpong.position;
		Vector3 fingerSpeed = Vector3.zero;
		Vector3 desPos = Vector3.zero;

		for(int i = 0; i < movementQueue.Count - 1; i++) {
			fingerSpeed += (movementQueue[i+1].position - movementQueue[i].position) / movementQueue[i+1].deltaTime / (movementQueue.Count-1);
		}

		Vector3 dir = fingerSpeed.normalized;

		fingerSpeed.x = Mathf.Clamp (fingerSpeed.x, speedRange.min.x, speedRange.max.x);

		// Serves use a fifth of the return's side spread, so a speed of 3.5 moves the target about
		// 0.22.
		desPos.x = ballPos.x + fingerSpeed.x * tableWidth * 0.2f / speedRange.max.x;
		desPos.x = Mathf.Clamp (desPos.x, -tableWidth, tableWidth);
		// A swing within 0.2 of straight ahead on x aims at the centre line.
		if (dir.x <= 0.2f && dir.x >= -0.2f) {
			desPos.x = 0;
		}
		// A slower forward swing leaves the serve armed, and it is retried on the next moved
		// frame.
		if (fingerSpeed.z >= 0.7f) {
			ballCtrl.changeStateToFaqiuHuadong_Player(desPos,X_move);

			state = PlayerPaddleState.FickBall;
			timeBehindBall = 0;
			canHitServe = false;
		}
	}


	void OnTriggerEnter(Collider other) {
		MyLogUtils.log_stack("called  ====   PlayerMoveController.OnTriggerEnter");
		CollideBall ();
	}

	public void ClearPingPong(){
		MyLogUtils.log_stack("called  ====   PlayerMoveController.ClearPingPong");
		flag_CanWork = false;
		playerposchangeCtrl.flag_CanWork = false;
		flag_canTrigger = false;
	}

	public void SetPingPong(){
		MyLogUtils.log_stack("called  ====   PlayerMoveController.SetPingPong");
		// The ball and its rigidbody are fetched from GameController once and then reused.
		if (pingpong == null) {
			pingpong = gameCtrl.pingpong;
			pingpongRig = gameCtrl.pingpongRig;
		}
		// Seeding both previous positions keeps the first tunnel check from comparing against
		// stale positions.
		prevBallPosition = pingpong.position;
		prevMyPosition = myTransform.position;
		state = PlayerPaddleState.Reset;
		reset ();
		flag_CanWork = true;
		playerposchangeCtrl.flag_CanWork = true;
	}

	public void disableTrigger() {
		MyLogUtils.log_stack("called  ====   PlayerMoveController.disableTrigger");
		flag_canTrigger = false;
	}
	public void enableTrigger() {
		MyLogUtils.log_stack("called  ====   PlayerMoveController.enableTrigger");
		flag_canTrigger = true;
	}
}
