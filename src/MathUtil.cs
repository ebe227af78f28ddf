/*
 * Random helpers on UnityEngine.Random: one tests a chance given as 0 to 1, one draws a float
 * between two bounds.
 */
using UnityEngine;

public class MathUtil {
	
	public MathUtil() {
		MyLogUtils.log_stack("called  ====   MathUtil..ctor");
	}

//	概率为p(取值为0至1)的事情发生
	public static bool isProbalilityTrue(float p){
		MyLogUtils.log_stack("called  ====   MathUtil.isProbalilityTrue");
		
		int rs = 100;
		
		//确定产生结果的概率
		float probablity = p * rs;
		
		//产生0至rs-1 的随机数
		int i = Random.Range (0,rs);
		
		// For example, p = 0.25 gives 25, so draws 0 to 24 pass: 25 of 100.
		if (i < probablity)
			return true;
		else
			return false;
	}

	//min<x<max
	public static float RandomNum(float min,float max){
		MyLogUtils.log_stack("called  ====   MathUtil.RandomNum");
		long tick = System.DateTime.Now.Ticks;
		Random.seed = (int)tick;
		return Random.Range (min, max);
	}
}
