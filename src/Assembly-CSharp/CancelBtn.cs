/*
 * Logs a stack trace on construction and on each click, then hands the click to
 * UI_Playing.instance's quit-cancel handler.
 */
using UnityEngine;


public class CancelBtn : MonoBehaviour {

    public CancelBtn()
    {
        MyLogUtils.log_stack("called  ====   CancelBtn..ctor");
    }

    void OnClick()//quit目录下 ：取消按钮点击
    {
        MyLogUtils.log_stack("called  ====   CancelBtn.OnClick");
        UI_Playing.instance.quit_CancelBtnClick();
       
    }



}
