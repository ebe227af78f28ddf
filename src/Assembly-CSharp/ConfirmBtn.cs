/*
 * Logs a stack trace on construction and on each click, then hands the click to
 * UI_Playing.instance's quit-confirm handler.
 */
using UnityEngine;

public class ConfirmBtn : MonoBehaviour {

    public ConfirmBtn()
    {
        MyLogUtils.log_stack("called  ====   ConfirmBtn..ctor");
    }

    void OnClick()
    {
        MyLogUtils.log_stack("called  ====   ConfirmBtn.OnClick");
        UI_Playing.instance.quit_ConfirmBtnClick();
      
    }




}
