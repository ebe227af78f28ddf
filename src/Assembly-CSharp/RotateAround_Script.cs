/*
 * Logs a stack trace on construction and on every FixedUpdate physics step, and does nothing else.
 */
using UnityEngine;

public class RotateAround_Script : MonoBehaviour {

    public RotateAround_Script()
    {
        MyLogUtils.log_stack("called  ====   RotateAround_Script..ctor");
    }

    void FixedUpdate()
    {
        MyLogUtils.log_stack("called  ====   RotateAround_Script.FixedUpdate");
    }
  

}
