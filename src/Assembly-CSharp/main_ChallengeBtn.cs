/*
 * Logs a stack trace, then forwards each click to UI_Playing.instance's main challenge handler;
 * UI_Playing.instance must be assigned before any click.
 */
using UnityEngine;


public class main_ChallengeBtn : MonoBehaviour {

    public main_ChallengeBtn()
    {
        MyLogUtils.log_stack("called  ====   main_ChallengeBtn..ctor");
    }

    void OnClick()
    {
        MyLogUtils.log_stack("called  ====   main_ChallengeBtn.OnClick");
        UI_Playing.instance.main_ChallengeBtnClick();

    }




}
