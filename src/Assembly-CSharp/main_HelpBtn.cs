/*
 * Logs a stack trace on construction and on each click, then forwards the click to
 * UI_Playing.instance's main help handler.
 */
using UnityEngine;


public class main_HelpBtn : MonoBehaviour {

    public main_HelpBtn()
    {
        MyLogUtils.log_stack("called  ====   main_HelpBtn..ctor");
    }

    void OnClick()
    {
        MyLogUtils.log_stack("called  ====   main_HelpBtn.OnClick");

        UI_Playing.instance.main_helpBtnClick();
    }

}
