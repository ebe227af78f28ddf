/*
 * Logs a stack trace on construction and on each click, then forwards the click to
 * UI_Playing.instance's sound-off handler.
 */
using UnityEngine;

public class set_soundOffBtn : MonoBehaviour {

    public set_soundOffBtn()
    {
        MyLogUtils.log_stack("called  ====   set_soundOffBtn..ctor");
    }

    void OnClick()
    {
        MyLogUtils.log_stack("called  ====   set_soundOffBtn.OnClick");
        UI_Playing.instance.set_soundOffBtnClick();
    }
}
