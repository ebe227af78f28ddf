/*
 * Logs a stack trace on construction and on each click, then forwards the click to
 * UI_Playing.instance's level-choice novice handler.
 */
using UnityEngine;
using DG.Tweening;


public class NoviceBtn : MonoBehaviour {

    public NoviceBtn() {
        MyLogUtils.log_stack("called  ====   NoviceBtn..ctor");
    }

    void OnClick() {
        MyLogUtils.log_stack("called  ====   NoviceBtn.OnClick");
        UI_Playing.instance.levelChoose_NoviceBtnClick();
    }

}
