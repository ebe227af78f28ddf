/*
 * Logs a stack trace on construction and on each click, then calls UI_Playing.instance's main
 * settings handler.
 */
using UnityEngine;


public class main_SetBtn : MonoBehaviour {

    public main_SetBtn()
    {
        MyLogUtils.log_stack("called  ====   main_SetBtn..ctor");
    }

    void OnClick()
    {
        MyLogUtils.log_stack("called  ====   main_SetBtn.OnClick");
        UI_Playing.instance.main_setBtnClick();
    }



}
