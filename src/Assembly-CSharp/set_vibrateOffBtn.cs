/*
 * Logs a stack trace, then forwards each click to UI_Playing.instance's vibrate-off handler, which
 * must be assigned before any click.
 */
using UnityEngine;

public class set_vibrateOffBtn : MonoBehaviour {

    public set_vibrateOffBtn()
    {
        MyLogUtils.log_stack("called  ====   set_vibrateOffBtn..ctor");
    }

    void OnClick()
    {
        MyLogUtils.log_stack("called  ====   set_vibrateOffBtn.OnClick");
        UI_Playing.instance.set_vibrateOffBtnClick();
    }
}
