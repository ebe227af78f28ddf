/*
 * Moves the player's paddle to the point under the first touch and tilts it by its sideways
 * position. PaddlePosTurn holds min and max vectors and can clamp a vector between them. While the
 * paddle is enabled, a press that starts on UI locks it until the next press. Otherwise Change_pos
 * casts a ray from the touch against layer 11, and Update sets the roll from the new x. madeTouch
 * tells whether a touch is down.
 */
using UnityEngine;

public struct PaddlePosTurn
{
	public Vector3 max;
	public Vector3 min;
	public Vector3 Clamp(Vector3 position)
	{
		MyLogUtils.log_stack("called  ====   PaddlePosTurn.Clamp");
		position.x = Mathf.Clamp (position.x, min.x, max.x);
		position.y = Mathf.Clamp (position.y, min.y, max.y);
		position.z = Mathf.Clamp (position.z, min.z, max.z);
		return position;
	}
}

public class PlayerPosChangeController : MonoBehaviour {

	public static PlayerPosChangeController instance;

	//可以工作, 球落到我的球拍才工作
	public bool flag_CanWork = false;

	private Transform myTransform;

	//touch
	private Touch touch;
	private Vector2 v;
	public bool madeTouch;

	private Ray ray;
	//可以移动球拍
	public bool flagCanMovePaddle;
	//碰撞点
	private Ray ray1;
	private RaycastHit hit1;


	//layer
	int targetIndex;
	Camera _mainCam;

	//球的坐标轴范围，与球拍的范围没有什么关系。
	private PaddlePosTurn posRange;
	PaddlePosTurn rotRange;
	float _screenWidth;
	float _screenHight;
	//目标位置
	Vector3 targetPos;
	Vector3 targetRot;

	public PlayerPosChangeController() {
		MyLogUtils.log_stack("called  ====   PlayerPosChangeController..ctor");
	}

	void Awake() {
		MyLogUtils.log_stack("called  ====   PlayerPosChangeController.Awake");
		instance = this;
		myTransform = transform;
		// 2^11 is the mask that selects layer 11 alone.
		targetIndex = (int)Mathf.Pow(2, 11);
		_mainCam = Camera.main;
		flagCanMovePaddle = false;

		posRange.min = new Vector3 (-1.32f, 1.57f, -1.1f); 
		posRange.max = new Vector3 (1.32f, 1.6f, -0.05f); 

		rotRange.min = new Vector3 (350, 180, 70); 
		rotRange.max = new Vector3 (350, 180, 290);
		_screenHight = Screen.height * 0.4f;
		_screenWidth = Screen.width;
		targetPos = Vector3.zero;
		targetRot = Vector3.zero;

		// Only one touch is tracked, which matches GetTouch(0).
		Input.multiTouchEnabled = false;
	}

	void Update() {
		MyLogUtils.log_stack("called  ====   PlayerPosChangeController.Update");
		if (!flag_CanWork) {
			return;
		}

		if(Input.touchCount != 0) {
			touch = Input.GetTouch (0);
			v = touch.position;

			// Decided once per press and kept while the finger drags, so a drag that began on UI
			// never moves the paddle.
			if(Input.GetMouseButtonDown(0)){
				if (GameUIManager.Instance.isRaycastUI ()) {
					flagCanMovePaddle = false;
				} else {
					flagCanMovePaddle = true;
				}
			}
			if (flagCanMovePaddle) {

				Change_pos ();

				targetRot.x = rotRange.min.x;
				targetRot.y = rotRange.min.y ;
				// Roll spans 70 to 290 degrees as x goes from -0.6 to 0.6. For example, x 0 gives
				// 70 + 0.6*220/1.2 = 180.
				targetRot.z = rotRange.min.z + (myTransform.localPosition.x + 0.6f) * (rotRange.max.z - rotRange.min.z) / (1.2f);
				targetRot.z = Mathf.Clamp (targetRot.z, rotRange.min.z, rotRange.max.z);


				myTransform.eulerAngles = targetRot;
				madeTouch = true;
			} else {
				return;
			}
		} else {
			madeTouch = false;
		}

	}

	//修改球拍位置
	void Change_pos(){
		MyLogUtils.log_stack("called  ====   PlayerPosChangeController.Change_pos");
		ray1 = _mainCam.ScreenPointToRay(v);
		if (Physics.Raycast (ray1, out hit1, 1000, targetIndex)) {
			// The hit x is scaled by 0.9 and the height stays the same. Depth follows the hit but
			// never goes past z 0.5, and 0.5 is also used when the ray hits nothing.
			if (hit1.point.z <= 0.5f) {
				myTransform.localPosition = new Vector3 (hit1.point.x*0.9f, myTransform.position.y, hit1.point.z);
			} else {
				myTransform.localPosition = new Vector3 (hit1.point.x*0.9f, myTransform.position.y, 0.5f);
			}
		} else {
			myTransform.localPosition = new Vector3 (hit1.point.x*0.9f, myTransform.position.y, 0.5f);
		}
	}

}
