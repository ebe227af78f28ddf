/*
 * Keeps exactly one ball under this object and hands it out. The ball is built from the prefab on
 * the first request and reset on later requests. Awake registers the static instance and creates
 * the ball straight away.
 */
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
	public GameObject ballPrefab;
	public static ObjectPool instance;

	private BallController ballCtrl;
	private GameObject currentBall;

	public ObjectPool ()
	{
		MyLogUtils.log_stack ("called  ====   ObjectPool..ctor");
	}

	// Use this for initialization
	void Awake ()
	{
		MyLogUtils.log_stack ("called  ====   ObjectPool.Awake");
		instance = this;
		GetObjectBall ();
	}

	public GameObject GetObjectBall ()
	{
		MyLogUtils.log_stack ("called  ====   ObjectPool.GetObjectBall");
		if (currentBall == null) {
			currentBall = Instantiate (ballPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			currentBall.transform.parent = transform;
			ballCtrl = currentBall.GetComponent<BallController> ();
		} else {
			// Every caller gets the same object back, so asking for a ball resets the one already
			// in play.
			ballCtrl.reset ();
		}
		return currentBall;
	}

	public void clearBall ()
	{
		MyLogUtils.log_stack ("called  ====   ObjectPool.clearBall");
		// Only moves the ball to the origin; the BallController state is left unchanged.
		currentBall.transform.position = Vector3.zero;
	}
}
