/*
 * Logs a stack trace, then forwards each click to UI_Playing.instance's follow-camera-on handler;
 * that instance must exist before any click, or the call throws.
 */
using UnityEngine;

public class set_followCameraOnBtn : MonoBehaviour {

    public set_followCameraOnBtn()
    {
        MyLogUtils.log_stack("called  ====   set_followCameraOnBtn..ctor");
    }

    void OnClick()
    {
        MyLogUtils.log_stack("called  ====   set_followCameraOnBtn.OnClick");
        UI_Playing.instance.set_followCameraOnBtnClick();
    }
}
