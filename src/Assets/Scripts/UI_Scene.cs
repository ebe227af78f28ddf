/*
 * Button scripts that forward clicks to UI_Playing.instance, plus UI_Scene, which stores its own
 * static instance and only logs from Btn_start. Each private OnClick is reached by name, as a
 * Unity message is. UI_Playing's Awake must have run first so that instance is set. ItemBtn reads
 * which list it belongs to, and its own number, from its object name.
 */
using System.Collections.Generic;
using UnityEngine;

//按钮点击
//挑战赛的界面按钮，现在就先是开始游戏
public class UI_Scene : MonoBehaviour
{
    public AudioClip[] clips;
    public static UI_Scene instance;
    private void Awake()
    {
        MyLogUtils.log_stack("called  ====   UI_Scene.Awake");
        //存储本脚本的引用
        instance = this;
    }
    private void Start()
    {
        MyLogUtils.log_stack("called  ====   UI_Scene.Start");
    }
    //开始游戏按钮------进入游戏
    public void Btn_start()
    {
        MyLogUtils.log_stack("called  ====   UI_Scene.Btn_start");
        Debug.Log("Btn_start");
    }

}

//第一个界面的选择按钮--Intermediate难度
public class IntermediateBtn : MonoBehaviour
{
    public IntermediateBtn()
    {
        MyLogUtils.log_stack("called  ====   IntermediateBtn..ctor");
    }
    private void OnClick()
    {
        MyLogUtils.log_stack("called  ====   IntermediateBtn.OnClick");
        // Saves difficulty 1 and moves on to country selection, through the same lock check as a
        // direct click.
        UI_Playing.instance.levelChange_IntermediateBtnClick();
    }

}

//第一个界面的选择按钮--Hard难度
public class HardBtn : MonoBehaviour
{
    public HardBtn()
    {
        MyLogUtils.log_stack("called  ====   HardBtn..ctor");
    }
    private void OnClick()
    {
        MyLogUtils.log_stack("called  ====   HardBtn.OnClick");
        UI_Playing.instance.levelChange_HardBtnClick();
    }
}

//第一个界面的返回按钮
public class LevelChoose_backBtn : MonoBehaviour
{
    public LevelChoose_backBtn()
    {
        MyLogUtils.log_stack("called  ====   LevelChoose_backBtn..ctor");
    }
    private void OnClick()
    {
        MyLogUtils.log_stack("called  ====   LevelChoose_backBtn.OnClick");
        UI_Playing.instance.levelChange_backBtnClick();
    }
}

public class ItemBtn : MonoBehaviour
{
    private int which_select;//1是选择国家界面，2是选择对手界面
    private int num;//第几个国家
    public ItemBtn()
    {
        MyLogUtils.log_stack("called  ====   ItemBtn..ctor");
    }
    private void Start()
    {
        MyLogUtils.log_stack("called  ====   ItemBtn.Start");
        //解析名字
        which_select = int.Parse(transform.name.Remove(0, 2).Remove(1));
        num = int.Parse(transform.name.Remove(0, 8));
    }
    private void OnClick()
    {
        MyLogUtils.log_stack("called  ====   ItemBtn.OnClick");
        // Values other than 1 or 2 make the click do nothing.
        if (which_select == 1)
        {
            Debug.Log(1);
            UI_Playing.instance.ownCountryChoose_ItemBtnClick(num);
        }
        if (which_select == 2)
        {
            Debug.Log(2);
            UI_Playing.instance.oppCountryChoose_ItemBtnClick(num);
        }
    }
}
