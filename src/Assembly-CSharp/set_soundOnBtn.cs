/*
 * Logs a stack trace on construction and on each click, then forwards the click to
 * UI_Playing.instance's sound-on handler.
 */
using UnityEngine;

public class set_soundOnBtn : MonoBehaviour {

    public set_soundOnBtn()
    {
        MyLogUtils.log_stack("called  ====   set_soundOnBtn..ctor");
    }

    void OnClick()
    {
        MyLogUtils.log_stack("called  ====   set_soundOnBtn.OnClick");
        UI_Playing.instance.set_soundOnBtnClick();
    }


}
