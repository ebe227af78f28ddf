/*
 * Logs a stack trace on construction and on each click, then forwards the click to
 * UI_Playing.instance's select-back handler.
 */
using UnityEngine;


public class Select_backBtn : MonoBehaviour {

    public Select_backBtn()
    {
        MyLogUtils.log_stack("called  ====   Select_backBtn..ctor");
    }

    void OnClick()
    {
        MyLogUtils.log_stack("called  ====   Select_backBtn.OnClick");
        UI_Playing.instance.select_backBtnClick();
    }

}
