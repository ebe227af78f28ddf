/*
 * Drives the AI paddle with DOTween tweens picked by the state machine in CalculateMove. When
 * GameController says the AI serves, SetPingPong picks a serve x with setDesX. After 1.5 seconds
 * the paddle slides there, pushes forward, tells BallController to serve and returns to rest at
 * (0, 1.55, 2). When receiving, setDes supplies the x to chase. A trigger contact, allowed only
 * after enableTrigger, makes BallController return the ball and sweeps the paddle forward and
 * back. Update tilts the paddle from its x.
 */
using UnityEngine;
using DG.Tweening;

public class EnemyController : MonoBehaviour {

	public static EnemyController instance;

	/// <summary>
	/// Current step of the paddle sequence; each tween's OnComplete advances it and calls
	/// CalculateMove again.
	/// </summary>
	EnemyPaddlleState state = EnemyPaddlleState.Null;
	private GameController gameCtrl;
	private BallController ballCtrl;

	//可以工作, 球落到我的球拍才工作
	public bool flag_CanWork = false;

	private Transform myTransfrom;
	private Transform mainCamTransform;

	PaddlePosTurn rotRange;
	Vector3 targetRot;

	private Transform pingpong;
	private Rigidbody pingpongRig;
	private float X_Move;
	float pingpongPosX;
	private int fuzhu_a;

	//小球弹起后球拍落:目标位置
	private float DesPosX;

	//小球弹起后球拍落：越小，越敏捷
	private float sensitivityTimeMoveToInitPosDicLevel;

	//小球下落球拍迎：越小，越敏捷
	private float sensitivityTimeMoveFaQiuDicLevel;

	//小球移动时：越小，越敏捷
	private float sensitivityTimeMoveToDesPosDicLevel;

	//允许碰撞检测-小球碰撞Enemy/AI球拍
	private bool flag_canTrigger = false;

	//进入碰撞区
	private bool flag_enterPaddle;

	//球弹起后，球拍返回；多长时间后不再检测碰撞
	private float timeToBack;

	//犯规球：Enemy/AI拍球先
	public bool flag_IllegalBall;

	public EnemyController() {
		MyLogUtils.log_stack("called  ====   EnemyController..ctor");
	}

	void Awake() {
		MyLogUtils.log_stack("called  ====   EnemyController.Awake");


		instance = this;
		myTransfrom = transform;

		mainCamTransform = Camera.main.transform;


		// Tilt limits for Update: yaw 170 to 190 and roll -110 to 110 degrees.
		rotRange.min = new Vector3 (0, 170, -110); 
		rotRange.max = new Vector3 (0, 190, 110); 
		targetRot = Vector3.zero;




		// Tween durations in seconds, where shorter means a quicker paddle, reduced by gameLevel
		// and oppCountry. For gameLevel 2 and oppCountry 1 the return takes 0.87, the serve move
		// 1.1 and the move to the ball 1.7 - 0.8 - 0.02 = 0.88.
		sensitivityTimeMoveToInitPosDicLevel = 1.5f - GameData.gameLevel * 0.3f-GameData.oppCountry*0.03f;
		sensitivityTimeMoveFaQiuDicLevel = 1.3f - GameData.gameLevel * 0.1f;
		if (GameData.gameLevel <= 1) {
			sensitivityTimeMoveToDesPosDicLevel = (1.7f - GameData.gameLevel * 0.6f)-GameData.oppCountry*0.04f;
		} else {
			sensitivityTimeMoveToDesPosDicLevel = (1.7f - GameData.gameLevel * 0.4f)-GameData.oppCountry*0.02f;
		}
		if (WhichScene.isChallengeScene ()) {
			sensitivityTimeMoveToDesPosDicLevel = .1f;
		}

		// setDesX replaces this before the serve tween reads it, because SetPingPong calls setDesX
		// ahead of the delayed serve.
		X_Move = 100;
		fuzhu_a = 0;

		// No tween recycling, safe mode on, and only errors logged.
		DOTween.Init (false, true, LogBehaviour.ErrorsOnly);
	}

	void Start () {
		MyLogUtils.log_stack("called  ====   EnemyController.Start");
		gameCtrl = GameController.instance;
		ballCtrl = BallController.instance;
	}

	public void PauseMove(){
		MyLogUtils.log_stack("called  ====   EnemyController.PauseMove");
		myTransfrom.DOPause ();
	}

	public void ResumeMove(){
		MyLogUtils.log_stack("called  ====   EnemyController.ResumeMove");
		myTransfrom.DOPlay ();
	}

	public void ClearPingPong(){
		MyLogUtils.log_stack("called  ====   EnemyController.ClearPingPong");
		// KillAll stops every running DOTween tween, not only this paddle's.
		DOTween.KillAll (false);
		flag_CanWork = false;
		flag_canTrigger = false;
		flag_enterPaddle = false;
		flag_IllegalBall = false;
		state = EnemyPaddlleState.Null;
	}

	public void SetPingPong(){
		MyLogUtils.log_stack("called  ====   EnemyController.SetPingPong");
		if (pingpong == null) {
			pingpong = gameCtrl.pingpong;
			pingpongRig = gameCtrl.pingpongRig;
		}
		flag_CanWork = true;
		// When the AI is not serving, the Null state centers the paddle at world x 0.
		if (gameCtrl.enemy_order) {
			setDesX ();
			Invoke ("changeFalgSelfFaqiu", 1.5f);
		} else {
			state = EnemyPaddlleState.Null;
		}
		CalculateMove ();
	}

	void changeFalgSelfFaqiu(){
		MyLogUtils.log_stack("called  ====   EnemyController.changeFalgSelfFaqiu");
		state = EnemyPaddlleState.faqiuMoveX;
		CalculateMove ();
	}

	void CalculateMove(){
		MyLogUtils.log_stack("called  ====   EnemyController.CalculateMove");
		switch (state) {
		case EnemyPaddlleState.Null:
			myTransfrom.DOKill ();
			myTransfrom.DOMoveX (0, 0.1f);
			break;
		case EnemyPaddlleState.faqiuMoveX:
			myTransfrom.DOKill ();
			// The forward push to y 1.5, z 1.8 in 0.3 seconds runs only after the side move ends,
			// and the serve starts only after the push.
			myTransfrom.DOLocalMoveX (X_Move, sensitivityTimeMoveFaQiuDicLevel).OnComplete (delegate() {
				MyLogUtils.log_stack("called  ====   EnemyController.'<CalculateMove>m__0'");
				state = EnemyPaddlleState.faqiuMoveYZ;
				CalculateMove ();
			});
			break;
		case EnemyPaddlleState.faqiuMoveYZ:
			myTransfrom.DOLocalMove (new Vector3 (myTransfrom.position.x, 1.5f, 1.8f), 0.3f).OnComplete (delegate() {
				MyLogUtils.log_stack("called  ====   EnemyController.'<CalculateMove>m__1'");
				ballCtrl.changeStateToFaqiu_Enemy ();
				state = EnemyPaddlleState.backToInitPos;
				CalculateMove ();
			});
			break;
		case EnemyPaddlleState.moveToHitBall:
			// A ball beyond x ±2, above z 4 or below y -2 is out of play, so the paddle stops
			// chasing it and goes back to rest.
			if (pingpong.localPosition.x > 2 || pingpong.localPosition.x < -2 || pingpong.localPosition.z > 4 || pingpong.localPosition.y < -2) {
				flag_enterPaddle = false;
				state = EnemyPaddlleState.backToInitPos;
				CalculateMove ();
				break;
			}
			// OnTriggerEnter sets flag_enterPaddle. The forward sweep then clears it and
			// timeToBack and sends the paddle home. Without a contact, each setDes call restarts
			// the side move to DesPosX.
			if (flag_enterPaddle) {
				myTransfrom.DOLocalMove (new Vector3 (myTransfrom.position.x, 1.5f, 1.8f), 0.3f).OnComplete (delegate() {
					MyLogUtils.log_stack("called  ====   EnemyController.'<CalculateMove>m__2'");
					flag_enterPaddle = false;
					timeToBack = 0;
					state = EnemyPaddlleState.backToInitPos;
					CalculateMove ();
				}); 
			} else {
				myTransfrom.DOKill ();
				myTransfrom.DOLocalMoveX (DesPosX, sensitivityTimeMoveToDesPosDicLevel);
			}

			break;
		case EnemyPaddlleState.backToInitPos:
			myTransfrom.DOKill ();
			myTransfrom.DOLocalMove (new Vector3 (0, 1.55f, 2f), sensitivityTimeMoveToInitPosDicLevel);
			break;
		default:
			break;
		}
	}

	void Update() {
		MyLogUtils.log_stack("called  ====   EnemyController.Update");
		if (!flag_CanWork) {
			return;
		}
		targetRot.x = rotRange.min.x;
		// Yaw and roll grow linearly with local x. At x 0 they are 180 and 0, at x 0.45 they are
		// 190 and 110, and beyond that they are clamped.
		targetRot.y = rotRange.min.y + (myTransfrom.localPosition.x + 0.45f) * (rotRange.max.y - rotRange.min.y) / 0.9f;
		targetRot.y = Mathf.Clamp (targetRot.y, rotRange.min.y, rotRange.max.y);
		targetRot.z = rotRange.min.z + (myTransfrom.localPosition.x + 0.45f) * (rotRange.max.z - rotRange.min.z) / 0.9f;
		targetRot.z = Mathf.Clamp (targetRot.z, rotRange.min.z, rotRange.max.z);


		myTransfrom.eulerAngles = targetRot;
	}

	//发球随机选择位置
	void setDesX(){
		MyLogUtils.log_stack("called  ====   EnemyController.setDesX");
		// The integer Range excludes 50, so fuzhu_a runs from 0 to 49. Values 0–20 (42%) pick -0.9
		// to -0.5, 21–25 and 26–30 (10% each) pick ±0.2 to 0.8, and 31–49 (38%) pick 0.5 to 0.9.
		fuzhu_a = Random.Range (0, 50);
		if (fuzhu_a >= 0 && fuzhu_a <= 20) {
			X_Move = Random.Range (-0.9f, -0.5f);
		} else if (fuzhu_a > 20 && fuzhu_a <= 30) {
			if (fuzhu_a > 20 && fuzhu_a <= 25) {
				X_Move = Random.Range (-0.8f, -0.2f);
			} else {
				X_Move = Random.Range (0.2f, 0.8f);
			}
		} else {
			X_Move = Random.Range (0.5f, 0.9f);
		}
	}

	public void setDes(float target){
		MyLogUtils.log_stack("called  ====   EnemyController.setDes");
		DesPosX = target;

		if (WhichScene.isChallengeScene ()) {
			DesPosX = Mathf.Clamp (DesPosX, -5, 5);
		} else {
			DesPosX = Mathf.Clamp (DesPosX, -0.85f, 0.85f);
		}


		// At level 0, when this chance comes up, the move time becomes 1.7 seconds without the
		// oppCountry reduction. It stays that way for later moves, since only Awake sets it
		// otherwise.
		if(MathUtil.isProbalilityTrue(.3f) && GameData.gameLevel == 0){
			sensitivityTimeMoveToDesPosDicLevel = 1.7f;
			if (WhichScene.isChallengeScene ()) {
				sensitivityTimeMoveToDesPosDicLevel = .1f;
			}
		}
		state = EnemyPaddlleState.moveToHitBall;
		CalculateMove ();
	}

	void OnTriggerEnter(Collider other) {
		MyLogUtils.log_stack("called  ====   EnemyController.OnTriggerEnter");
		// Turning the trigger off after a hit allows only one return for each enableTrigger call.
		if (flag_canTrigger) {
			if (!flag_IllegalBall) {
				ballCtrl.changeStateToAddForce_Enemy ();
				flag_enterPaddle = true;
				flag_canTrigger = false;
				CalculateMove ();
			}
		}
	}

	public void disableTrigger() {
		MyLogUtils.log_stack("called  ====   EnemyController.disableTrigger");
		flag_canTrigger = false;
	}

	public void enableTrigger() {
		MyLogUtils.log_stack("called  ====   EnemyController.enableTrigger");
		flag_canTrigger = true;
	}
}
