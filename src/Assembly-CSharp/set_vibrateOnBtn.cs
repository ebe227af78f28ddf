/*
 * Logs a stack trace, then forwards each click to UI_Playing.instance's vibrate-on handler, which
 * must be assigned before any click.
 */
using UnityEngine;

public class set_vibrateOnBtn : MonoBehaviour {

    public set_vibrateOnBtn()
    {
        MyLogUtils.log_stack("called  ====   set_vibrateOnBtn..ctor");
    }

    void OnClick()
    {
        MyLogUtils.log_stack("called  ====   set_vibrateOnBtn.OnClick");

        UI_Playing.instance.set_vibrateOnBtnClick();
    }

}
