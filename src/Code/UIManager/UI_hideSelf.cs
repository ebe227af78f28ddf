/*
 * Lets other code hide this UI object by deactivating its GameObject, logging each call.
 */
using UnityEngine;

public class UI_hideSelf : MonoBehaviour {
    public UI_hideSelf()
    {
        MyLogUtils.log_stack("called  ====   UI_hideSelf..ctor");
    }

    public void hide()
    {
        MyLogUtils.log_stack("called  ====   UI_hideSelf.hide");
        gameObject.SetActive(false);
    }
}
