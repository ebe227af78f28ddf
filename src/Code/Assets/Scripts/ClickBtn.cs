/*
 * Forwards a click on this object to the playing screen's help handler, logging each call.
 */
using UnityEngine;

public class ClickBtn : MonoBehaviour {

    public ClickBtn()
    {
        MyLogUtils.log_stack("called  ====   ClickBtn..ctor");
    }

    void OnClick()
    {
        MyLogUtils.log_stack("called  ====   ClickBtn.OnClick");
        UI_Playing.instance.help_ClickBtnClick();
    }
}
