/*
 * Logs a stack trace on construction and on each click, then forwards the click to
 * UI_Playing.instance's settings-back handler.
 */
using UnityEngine;

public class set_backBtn : MonoBehaviour {

    public set_backBtn()
    {
        MyLogUtils.log_stack("called  ====   set_backBtn..ctor");
    }

    void OnClick()
    {
        MyLogUtils.log_stack("called  ====   set_backBtn.OnClick");
        UI_Playing.instance.set_backBtnClick();
    }





}
