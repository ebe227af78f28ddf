/*
 * Starts loading "Scene_UI" in the background three seconds after Start, with the scene kept from
 * activating until the loop is done. A displayed progress value climbs by 2 per frame toward the
 * real load progress. Once the value reaches 100, activation is released and the new scene
 * replaces this one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingController : MonoBehaviour {
    //异步对象
    AsyncOperation async;
    //进度值
    int flag_jindu = 0;
    float flag_displayjindu = 0;

    public LoadingController()
    {
        MyLogUtils.log_stack("called  ====   LoadingController..ctor");
    }

    // Use this for initialization
    void Start () {
        MyLogUtils.log_stack("called  ====   LoadingController.Start");
        //调用延迟方法
        Invoke("ChangeScene", 3);
        
    }
    private void ChangeScene()
    {
        MyLogUtils.log_stack("called  ====   LoadingController.ChangeScene");
        StartCoroutine("loadScene");
    }
    IEnumerator loadScene()
    {
        MyLogUtils.log_stack("called  ====   LoadingController.loadScene");
        async =SceneManager.LoadSceneAsync("Scene_UI");
        // With activation held back, Unity stops async.progress at 0.9, which is why the loop
        // below waits for 0.9 rather than 1.
        async.allowSceneActivation = false;
        while (async.progress < 0.9f)
        {
            flag_jindu = (int)(async.progress * 100);
            // Example: progress 0.5 gives flag_jindu 50, so the displayed value steps 0, 2, … 50,
            // one step per frame, before progress is read again.
            while (flag_displayjindu < flag_jindu)
            {
                flag_displayjindu += 2f;
                Debug.Log(flag_displayjindu);
                yield return new WaitForEndOfFrame();
            }
            yield return null;
        }
        flag_jindu = 100;
        // 等待显示的进度小于真正进度
        while (flag_displayjindu < flag_jindu)
        {
            flag_displayjindu += 2f;
            yield return new WaitForEndOfFrame();
        }
        async.allowSceneActivation = true;
        yield return async;
    }
}
