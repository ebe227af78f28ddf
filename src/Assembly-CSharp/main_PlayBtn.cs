/*
 * Logs a stack trace on construction and on each click, then forwards the click to
 * UI_Playing.instance's main play handler.
 */
using UnityEngine;


public class main_PlayBtn : MonoBehaviour {

    public main_PlayBtn()
    {
        MyLogUtils.log_stack("called  ====   main_PlayBtn..ctor");
    }

    void OnClick()
    {
        MyLogUtils.log_stack("called  ====   main_PlayBtn.OnClick");

        UI_Playing.instance.main_playBtnClick();
    }




}
