/*
 * Logs a message followed by the call stack of its caller, leaving out log_stack's own frame.
 */
using UnityEngine;

public class MyLogUtils {

	//打印消息和当前调用栈
	public static void log_stack(string message) {
		Debug.Log(message + "\n" + new System.Diagnostics.StackTrace(1, false).ToString());
	}
}
