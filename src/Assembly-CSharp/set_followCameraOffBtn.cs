/*
 * Logs a stack trace, then forwards each click to UI_Playing.instance's follow-camera-off handler;
 * that instance must exist before any click, or the call throws.
 */
using UnityEngine;

public class set_followCameraOffBtn : MonoBehaviour {

    public set_followCameraOffBtn()
    {
        MyLogUtils.log_stack("called  ====   set_followCameraOffBtn..ctor");
    }

    void OnClick()
    {
        MyLogUtils.log_stack("called  ====   set_followCameraOffBtn.OnClick");
        UI_Playing.instance.set_followCameraOffBtnClick();
    }
}
