/*
 * Runs the menu screens of one Unity scene as a state machine. Panels are shown by moving them to
 * the local origin and hidden by parking them at y 3000, and _currenScene records which screen is
 * up, so the Escape key and the back buttons can step back one level. Button handlers are reached
 * through the static instance and check flag_TweenIsPlaying first. changeTweenState sets that flag
 * for a fixed time after each transition, so clicks and Escape presses during the change are
 * dropped. Choices are written through GameData. Picking an opponent, or pressing the challenge
 * button, shows the loading panels and starts a coroutine that loads the next scene with a paced
 * progress value before letting it activate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

//大脚本
public class UI_Playing : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the latest instance. The button scripts call the click handlers through it,
    /// so none of them may run before this Awake has run.
    /// </summary>
    public static UI_Playing instance;

    //当前场景
    private currentScene _currenScene;

    //多个动画的状态
    private bool flag_TweenIsPlaying;

    //声明物体
    private GameObject main1;
    private GameObject main2;
    private GameObject set1;
    private GameObject set2;
    private GameObject help1;
    private GameObject levelChoose1;
    private GameObject levelChoose2;
    private GameObject selectCountryBackBtn;
    private GameObject selectCamObj;
    private GameObject SelectCountOffset;
    private GameObject SelectOpponentOffset;
    /// <summary>
    /// Lock overlays for No2_Lock2 through No2_Lock10, in that order. resetSelectCountry shows
    /// entry i when the selected level's lock array is true at index i.
    /// </summary>
    private List<GameObject> locks;
    //声明设置界面中物体
    private GameObject set_soundOn;
    private GameObject set_soundOff;
    private GameObject set_vibrateOn;
    private GameObject set_vibrateOff;
    private GameObject set_followCameraOn;
    private GameObject set_followCameraOff;

    //声明帮助界面中物体
    private int help_flagClickCount;
    private GameObject help_label1;
    private GameObject help_label2;

    //声明loading界面物体
    private GameObject loading1;
    private GameObject loading2;

    private GameObject black;

    //进度条
    private AsyncOperation async;//场景加载对象
    /// <summary>
    /// Whole percent from 0 to 100, taken from the load progress. The coroutines raise
    /// flag_displayjindu toward it by two points per frame.
    /// </summary>
    private int flag_jindu;//加载进度
    /// <summary>
    /// Only grows, in steps of 2 from 0, so it always holds an even value and lags behind
    /// flag_jindu instead of jumping.
    /// </summary>
    private float flag_displayjindu;//显示进度

    /// <summary>
    /// Creates the lock list here so Awake can append to it. Awake adds to the list without
    /// clearing it.
    /// </summary>
    public UI_Playing()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing..ctor");
        locks = new List<GameObject>();
    }

    private void Awake()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.Awake");
        //禁用多点触控
        Input.multiTouchEnabled = false;

        //存储本脚本
        instance = this;

        //时间恢复正常
        Time.timeScale = 1;

        //初始化物体
        main1 = transform.Find("Panel_Main/MainScene1/GameObject").gameObject;
        main2 = transform.Find("Panel_Main/MainScene2/GameObject").gameObject;
        set1 = transform.Find("Panel_Set/SettingScene1/GameObject").gameObject;
        set2 = transform.Find("Panel_Set/SettingScene2/GameObject").gameObject;
        help1 = transform.Find("Panel_Help/Help/GameObject").gameObject;
        levelChoose1 = transform.Find("Panel_LevelChoose/LevelChoose1/GameObject").gameObject;
        levelChoose2 = transform.Find("Panel_LevelChoose/LevelChoose2/GameObject").gameObject;
        black = transform.Find("Panel_Quit/QuitScene/black").gameObject;
        selectCountryBackBtn = transform.Find("Panel_SelectCountry/SeletCountry/GameObject").gameObject;
        // These three are searched by name across the whole scene, not under this object.
        // GameObject.Find only sees active objects, so they must be active when Awake runs.
        selectCamObj = GameObject.Find("Camera_viewUI");
        SelectCountOffset = GameObject.Find("SelectCountOffset");
        SelectOpponentOffset = GameObject.Find("SelectOpponentOffset");
        // i runs from 2 to 10, so locks gets nine entries and locks[0] is No2_Lock2.
        for (int i = 2; i < 11; i++)
        {
            string str = "No2_Lock" + i;
            locks.Add(GameObject.Find(str));
        }
        //初始化设置界面物体
        set_soundOn = transform.Find("Panel_Set/SettingScene2/GameObject/SoundOnBtn").gameObject;
        set_soundOff = transform.Find("Panel_Set/SettingScene2/GameObject/SoundOffBtn").gameObject;
        set_vibrateOn = transform.Find("Panel_Set/SettingScene2/GameObject/VibrateOnBtn").gameObject;
        set_vibrateOff = transform.Find("Panel_Set/SettingScene2/GameObject/VibrateOffBtn").gameObject;
        set_followCameraOn = transform.Find("Panel_Set/SettingScene2/GameObject/FollowCameraOnBtn").gameObject;
        set_followCameraOff = transform.Find("Panel_Set/SettingScene2/GameObject/FollowCameraOffBtn").gameObject;

        //初始化帮助界面物体
        help_label1 = transform.Find("Panel_Help/Help/GameObject/Label1").gameObject;
        help_label2 = transform.Find("Panel_Help/Help/GameObject/Label2").gameObject;

        //初始化loadScene物体
        loading1 = transform.Find("Panel/Texture").gameObject;
        loading2 = transform.Find("Panel/Bg").gameObject;

        //对界面进行复位
        reset();
    }

    /// <summary>
    /// Puts the menu into its start state: main recorded as the current screen, settings toggles
    /// matching GameData, help on its first label, and the selection camera off.
    /// </summary>
    private void reset()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.reset");
        //设置初始界面
        resetMain();
        resetSet();
        resetHelp();
        resetLevelChoose();
        // The selection camera stays off until a difficulty is chosen; the difficulty handlers
        // turn it back on.
        selectCamObj.SetActive(false);
        //对SceneFadeIn遮罩的复位
        if (SceneFadeIn.Instance)
        {
            SceneFadeIn.Instance.reset(0.04f);
        }



    }

    private void Update()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.Update");
        // GetKeyUp fires once per release, and on Android the back key arrives as Escape. Each
        // case hides the current panel, shows its parent screen and records that parent. On the
        // main screen, Escape opens the quit overlay instead.
        if (Input.GetKeyUp(KeyCode.Escape) && flag_TweenIsPlaying == false)
        {
            switch (_currenScene)
            {
                case currentScene.main:
                    showQuitTween();
                    _currenScene = currentScene.quit;
                    break;
                case currentScene.quit:
                    hideQuitTween();
                    _currenScene = currentScene.main;
                    break;
                case currentScene.set:
                    set1.transform.localPosition = new Vector3(0, 3000, 0);
                    set2.transform.localPosition = new Vector3(0, 3000, 0);
                    showMainSceneTween();
                    _currenScene = currentScene.main;
                    break;
                case currentScene.help:
                    help1.transform.localPosition = new Vector3(0, 3000, 0);
                    showMainSceneTween();
                    _currenScene = currentScene.main;
                    break;
                case currentScene.levelChoose:
                    levelChoose1.transform.localPosition = new Vector3(0, 3000, 0);
                    levelChoose2.transform.localPosition = new Vector3(0, 3000, 0);
                    showMainSceneTween();
                    _currenScene = currentScene.main;
                    break;
                // Leaving country selection also turns the selection camera off and hides the
                // shared back button, the same steps select_backBtnClick takes.
                case currentScene.selectCountry:
                    selectCamObj.SetActive(false);
                    showLevelChooseSceneTween();
                    SelectCountOffset.transform.localPosition = new Vector3(0, 3000, 0);
                    selectCountryBackBtn.transform.localPosition = new Vector3(0, 3000, 0);
                    _currenScene = currentScene.levelChoose;
                    break;
                // From opponent selection, Escape returns to country selection. selectCountTween
                // brings the country panel back and restarts the transition lock.
                case currentScene.selectOpponent:
                    SelectOpponentOffset.transform.localPosition = new Vector3(0, 3000, 0);
                    selectCountTween();
                    _currenScene = currentScene.selectCountry;
                    break;
                default:
                    break;
            }
        }

    }



    #region 开始界面的显示和隐藏
    //1.显示主界面
    private void showMainSceneTween()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.showMainSceneTween");
        // Starts the input lock before moving the panels, so the click that triggered this cannot
        // be followed by another during the transition.
        changeTweenState();
        // Showing means placing the panel at its parent's origin. The callers hide the screen they
        // leave by moving it to y 3000.
        main1.transform.localPosition = Vector3.zero;
        main2.transform.localPosition = Vector3.zero;
    }
    //2.隐藏主界面
    private void hideMainScene()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.hideMainScene");
    }
    #endregion

    #region 选择界面的显示和隐藏
    private void showLevelChooseScene()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.showLevelChooseScene");
        showLevelChooseSceneTween();
    }

    private void hideLevelChooseScene()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.hideLevelChooseScene");

    }
    #endregion

    #region 设置界面的显示和隐藏
    //1.显示设置界面
    private void showSetSceneTween()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.showSetSceneTween");
        changeTweenState();
        set1.transform.localPosition = Vector3.zero;
        set2.transform.localPosition = Vector3.zero;
    }


    //2.隐藏设置界面
    private void hideSetScene()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.hideSetScene");

    }
    #endregion

    #region 帮助界面的显示和隐藏
    private void showHelpSceneTween()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.showHelpSceneTween");
        changeTweenState();
        help1.transform.localPosition = Vector3.zero;

    }


    private void hideHelpScene()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.hideHelpScene");

    }
    #endregion


    #region 主界面的复位，按钮的点击
    private void resetMain()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.resetMain");
        _currenScene = currentScene.main;

    }

    //选择界面按钮的点击
    public void main_playBtnClick()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.main_playBtnClick");
        if (flag_TweenIsPlaying == false)
        {
            // The handler hides the screen it leaves, and the show method only moves the new
            // screen in. Each handler does both halves and then sets _currenScene.
            main1.transform.localPosition = new Vector3(0, 3000, 0);
            main2.transform.localPosition = new Vector3(0, 3000, 0);
            showLevelChooseScene();
            _currenScene = currentScene.levelChoose;
        }

    }

    //挑战赛按钮的点击
    public void main_ChallengeBtnClick()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.main_ChallengeBtnClick");
        if (flag_TweenIsPlaying == false)
        {
            main1.transform.localPosition = new Vector3(0, 3000, 0);
            main2.transform.localPosition = new Vector3(0, 3000, 0);
            //请求Loading界面
            showLoading();
            // StartCoroutine with a string finds the coroutine by name on this component, so the
            // string must match loadChallengeScene exactly.
            StartCoroutine("loadChallengeScene");

        }
    }

    //设置按钮的点击
    public void main_setBtnClick()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.main_setBtnClick");
        if (flag_TweenIsPlaying == false)
        {
            // Refreshes the toggle buttons from GameData before the panel appears.
            resetSet();
            main1.transform.localPosition = new Vector3(0, 3000, 0);
            main2.transform.localPosition = new Vector3(0, 3000, 0);
            showSetSceneTween();
            _currenScene = currentScene.set;
        }
    }

    //帮助按钮的点击
    public void main_helpBtnClick()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.main_helpBtnClick");
        if (flag_TweenIsPlaying == false)
        {
            // Restarts help at its first label each time the help screen is opened.
            resetHelp();
            main1.transform.localPosition = new Vector3(0, 3000, 0);
            main2.transform.localPosition = new Vector3(0, 3000, 0);
            showHelpSceneTween();
            _currenScene = currentScene.help;
        }
    }
    #endregion

    #region 设置界面的复位和按钮的点击
    //设置界面的复位
    private void resetSet()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.resetSet");
        // Each setting has an On and an Off button, and exactly one of each pair is active. The
        // active button shows the current value, and clicking it flips to the other.
        if (GameData.soundOn == true)
        {
            set_soundOff.SetActive(false);
            set_soundOn.SetActive(true);
        }
        else
        {
            set_soundOn.SetActive(false);
            set_soundOff.SetActive(true);
        }

        //函数判断震动功能是否开启
        if (GameData.vibrateOn == true)
        {
            set_vibrateOff.SetActive(false);
            set_vibrateOn.SetActive(true);
        }
        else
        {
            set_vibrateOn.SetActive(false);
            set_vibrateOff.SetActive(true);
        }

        //函数镜头跟踪功能是否开启
        if (GameData.followCameraOn == true)
        {
            set_followCameraOff.SetActive(false);
            set_followCameraOn.SetActive(true);
        }
        else
        {
            set_followCameraOn.SetActive(false);
            set_followCameraOff.SetActive(true);
        }
    }

    //声明设置界面的按钮点击
    //设置界面返回按钮
    public void set_backBtnClick()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.set_backBtnClick");
        if (flag_TweenIsPlaying == false)
        {
            set1.transform.localPosition = new Vector3(0, 3000, 0);
            set2.transform.localPosition = new Vector3(0, 3000, 0);
            showMainSceneTween();
            _currenScene = currentScene.main;
        }
    }

    //声设置界面的SoundOn按钮点击
    public void set_soundOnBtnClick()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.set_soundOnBtnClick");
        if (flag_TweenIsPlaying == false)
        {
            // Clicking the visible On button turns sound off: it swaps in the Off button and saves
            // false.
            set_soundOn.SetActive(false);
            set_soundOff.SetActive(true);
            GameData.saveSound(false);
        }
    }

    //声设置界面的SoundOff按钮点击
    public void set_soundOffBtnClick()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.set_soundOffBtnClick");
        if (flag_TweenIsPlaying == false)
        {
            // Clicking the visible Off button turns sound back on and saves true.
            set_soundOff.SetActive(false);
            set_soundOn.SetActive(true);
            GameData.saveSound(true);
        }
    }

    //设置界面的VibrateOn按钮点击
    public void set_vibrateOnBtnClick()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.set_vibrateOnBtnClick");
        if (flag_TweenIsPlaying == false)
        {
            // Same swap for vibration: the On button hides itself and stores false.
            set_vibrateOn.SetActive(false);
            set_vibrateOff.SetActive(true);
            GameData.saveVibrate(false);
        }
    }

    //设置界面的VibrateOff按钮点击
    public void set_vibrateOffBtnClick()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.set_vibrateOffBtnClick");
        if (flag_TweenIsPlaying == false)
        {
            set_vibrateOff.SetActive(false);
            set_vibrateOn.SetActive(true);
            GameData.saveVibrate(true);
        }
    }

    //设置界面的FollowCameraOn按钮点击
    public void set_followCameraOnBtnClick()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.set_followCameraOnBtnClick");
        if (flag_TweenIsPlaying == false)
        {
            // Same swap for camera following: the On button hides itself and stores false.
            set_followCameraOn.SetActive(false);
            set_followCameraOff.SetActive(true);
            GameData.saveFollowCamera(false);
        }
    }

    //设置界面的FollowCameraOff按钮点击
    public void set_followCameraOffBtnClick()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.set_followCameraOffBtnClick");
        if (flag_TweenIsPlaying == false)
        {
            set_followCameraOff.SetActive(false);
            set_followCameraOn.SetActive(true);
            GameData.saveFollowCamera(true);
        }
    }
    #endregion

    #region 帮助界面的复位与按钮点击
    //帮助界面的复位
    private void resetHelp()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.resetHelp");
        // Must run before the help screen opens, because help_ClickBtnClick relies on the count
        // starting at 0.
        help_flagClickCount = 0;
        help_label1.SetActive(true);
        help_label2.SetActive(false);
    }

    //帮助界面返回按钮
    public void help_ClickBtnClick()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.help_ClickBtnClick");
        if (flag_TweenIsPlaying == false)
        {
            // The first click swaps label1 for label2 and counts it. The second click returns to
            // the main screen. Any further count value is ignored.
            if (help_flagClickCount == 0)
            {
                help_label1.SetActive(false);
                help_label2.SetActive(true);
                help_flagClickCount += 1;
            }
            else if (help_flagClickCount == 1)
            {
                help1.transform.localPosition = new Vector3(0, 3000, 0);
                showMainSceneTween();
                _currenScene = currentScene.main;
            }
        }
    }
    #endregion

    #region  选择界面的复位与按钮点击
    private void resetLevelChoose()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.resetLevelChoose");
    }

    //Novice按钮的点击
    public void levelChoose_NoviceBtnClick()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.levelChoose_NoviceBtnClick");
        if (flag_TweenIsPlaying == false)
        {
            // The three difficulty handlers differ only in the level saved: 0, 1 or 2. The level
            // must be saved before resetSelectCountry, because that method reads
            // GameData.gameLevel to pick the lock array.
            selectCamObj.SetActive(true);
            selectCountryBackBtn.transform.localPosition = Vector3.zero;
            GameData.saveGameLevel(0);
            resetSelectCountry();
            levelChoose1.transform.localPosition = new Vector3(0, 3000, 0);
            levelChoose2.transform.localPosition = new Vector3(0, 3000, 0);
            selectCountTween();
            _currenScene = currentScene.selectCountry;
        }

    }

    //Intermediate按钮的点击
    public void levelChange_IntermediateBtnClick()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.levelChange_IntermediateBtnClick");
        if (flag_TweenIsPlaying == false)
        {
            selectCamObj.SetActive(true);
            selectCountryBackBtn.transform.localPosition = Vector3.zero;
            GameData.saveGameLevel(1);
            resetSelectCountry();
            levelChoose1.transform.localPosition = new Vector3(0, 3000, 0);
            levelChoose2.transform.localPosition = new Vector3(0, 3000, 0);
            selectCountTween();
            _currenScene = currentScene.selectCountry;
        }
    }


    //Hard按钮的点击
    public void levelChange_HardBtnClick()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.levelChange_HardBtnClick");
        if (flag_TweenIsPlaying == false)
        {
            selectCamObj.SetActive(true);
            selectCountryBackBtn.transform.localPosition = Vector3.zero;
            GameData.saveGameLevel(2);
            resetSelectCountry();
            levelChoose1.transform.localPosition = new Vector3(0, 3000, 0);
            levelChoose2.transform.localPosition = new Vector3(0, 3000, 0);
            selectCountTween();
            _currenScene = currentScene.selectCountry;
        }
    }

    //LevelChooseback按钮的点击
    public void levelChange_backBtnClick()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.levelChange_backBtnClick");
        if (flag_TweenIsPlaying == false)
        {
            levelChoose1.transform.localPosition = new Vector3(0, 3000, 0);
            levelChoose2.transform.localPosition = new Vector3(0, 3000, 0);
            showMainSceneTween();
            _currenScene = currentScene.main;
        }
    }
    #endregion

    #region  SelectCountry界面的复位
    private void resetSelectCountry()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.resetSelectCountry");
        // Picks the lock array for the saved level. A level other than 0, 1 or 2 leaves the lock
        // overlays as they were.
        switch (GameData.gameLevel)
        {
            case 0:
                // Array index i maps to locks[i]. With nine entries, index 0 drives No2_Lock2 and
                // index 8 drives No2_Lock10, so each array may hold at most nine entries.
                for (int i = 0; i < GameData.locksNovice.Length; i++)
                {
                    if (GameData.locksNovice[i])
                    {
                        UnityEngine.Debug.Log(1);
                        locks[i].SetActive(true);
                    }
                    else
                    {
                        UnityEngine.Debug.Log(2);
                        locks[i].SetActive(false);
                    }
                }

                break;
            case 1:
                for (int i = 0; i < GameData.locksIntermediate.Length; i++)
                {
                    if (GameData.locksIntermediate[i])
                    {
                        locks[i].SetActive(true);
                    }
                    else
                    {
                        locks[i].SetActive(false);
                    }
                }
                break;
            case 2:
                for (int i = 0; i < GameData.locksHard.Length; i++)
                {
                    if (GameData.locksHard[i])
                    {
                        locks[i].SetActive(true);
                    }
                    else
                    {
                        locks[i].SetActive(false);
                    }
                }
                break;
            default:
                break;
        }

    }
    #endregion

    #region 国家选择的按钮点击
    public void ownCountryChoose_ItemBtnClick(int ownCountry)
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.ownCountryChoose_ItemBtnClick");
        if (flag_TweenIsPlaying == false)
        {
            // Gets the number ItemBtn parsed from its own name, saves it as the player's country,
            // and moves on to opponent selection.
            GameData.saveownCountry(ownCountry);
            SelectCountOffset.transform.localPosition = new Vector3(0, 3000, 0);
            selectOpponentOffsetTween();
            _currenScene = currentScene.selectOpponent;
        }
    }

    //SelectOpponent界面按钮点击
    public void oppCountryChoose_ItemBtnClick(int oppCountry)
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.oppCountryChoose_ItemBtnClick");
        if (flag_TweenIsPlaying == false)
        {
            // Hides the back button and the selection camera before the loading panels come up.
            // The coroutine then loads the game scene.
            selectCountryBackBtn.transform.localPosition = new Vector3(0, 3000, 0);
            selectCamObj.SetActive(false);
            GameData.saveoppCountry(oppCountry);
            //切换场景到游戏
            showLoading();
            StartCoroutine("loadScene");

        }
    }

    //selectCountry缩回页面
    public void select_backBtnClick()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.select_backBtnClick");
        if (flag_TweenIsPlaying == false)
        {
            // One back button serves both selection screens, so _currenScene decides whether it
            // returns to country selection or to difficulty choice.
            if (_currenScene == currentScene.selectOpponent)
            {
                SelectOpponentOffset.transform.localPosition = new Vector3(0, 3000, 0);
                selectCountTween();
                _currenScene = currentScene.selectCountry;
            }
            else if (_currenScene == currentScene.selectCountry)
            {
                selectCamObj.SetActive(false);
                SelectCountOffset.transform.localPosition = new Vector3(0, 3000, 0);
                selectCountryBackBtn.transform.localPosition = new Vector3(0, 3000, 0);
                _currenScene = currentScene.levelChoose;
                showLevelChooseSceneTween();
            }
        }
    }

    #endregion

    #region 退出界面的点击
    public void quit_ConfirmBtnClick()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.quit_ConfirmBtnClick");
        if (flag_TweenIsPlaying == false)
        {
            // Application.Quit ends only a built player; in the Unity editor it does nothing.
            Application.Quit();
        }
    }

    public void quit_CancelBtnClick()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.quit_CancelBtnClick");
        if (flag_TweenIsPlaying == false)
        {
            // The quit overlay is only the black object switched on, so cancelling just switches
            // it off and returns to the main state.
            hideQuitTween();
            _currenScene = currentScene.main;
        }
    }
    #endregion

    //进入游戏界面动态效果
    private void showLevelChooseSceneTween()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.showLevelChooseSceneTween");
        changeTweenState();
        levelChoose1.transform.localPosition = Vector3.zero;
        levelChoose2.transform.localPosition = Vector3.zero;
    }

    //选择国家动画
    private void selectCountTween()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.selectCountTween");
        changeTweenState();
        // Also calls selectCountryBackBtnTween, which calls changeTweenState again. Two
        // TweenPlayOver calls are then queued at almost the same time, and the first one clears
        // the flag.
        SelectCountOffset.transform.localPosition = Vector3.zero;
        selectCountryBackBtnTween();
    }


    //选择敌对国动画
    private void selectOpponentOffsetTween()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.selectOpponentOffsetTween");
        changeTweenState();
        SelectOpponentOffset.transform.localPosition = Vector3.zero;
        selectCountryBackBtnTween();
    }

    //返回按钮动画
    private void selectCountryBackBtnTween()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.selectCountryBackBtnTween");
        changeTweenState();
    }


    #region 退出效果的显示和隐藏
    //1.显示退出效果
    private void showQuitTween()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.showQuitTween");
        changeTweenState();
        showblack();

    }
    //2.隐藏退出效果
    private void hideQuitTween()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.hideQuitTween");
        changeTweenState();
        hideblack();
    }

    private void showblack()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.showblack");
        black.SetActive(true);
    }

    private void hideblack()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.hideblack");
        black.SetActive(false);
    }
    #endregion

    //切换动态效果开关状态
    private void changeTweenState()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.changeTweenState");
        //设置myfadescene某个参数为初始状态
        if (SceneFadeIn.Instance)
        {
            SceneFadeIn.Instance.reset(0.04f);
        }

        flag_TweenIsPlaying = true;
        // Invoke takes a method name string and runs on scaled time, so TweenPlayOver must keep
        // this exact name. Example: a click at time t blocks input until about t plus 0.53
        // seconds.
        Invoke("TweenPlayOver", 0.53f);
    }

    private void TweenPlayOver()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.TweenPlayOver");
        flag_TweenIsPlaying = false;
    }

    //请求Loading界面-协程处理，ienumerator这种方法的格式
    IEnumerator loadChallengeScene()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.loadChallengeScene");
        if (GameData.IsEN)
        {
            // The scene name depends on GameData.IsEN, and both scenes must be in the build
            // settings for LoadSceneAsync to find them.
            async = SceneManager.LoadSceneAsync("SCENE_CHALLENGE_EN");
        }
        else
        {
            async = SceneManager.LoadSceneAsync("SCENE_CHALLENGE_CN");
        }
        // While activation is held back, progress stops at 0.9 until allowSceneActivation is set,
        // which is why the loop waits for 0.9 rather than 1.
        async.allowSceneActivation = false;

        while (async.progress < 0.9f)
        {
            // Example: progress 0.46 gives flag_jindu 46. The inner loop then raises the shown
            // value 2 per frame, from 0 to 46 in 23 frames, before polling again.
            flag_jindu = (int)(async.progress * 100);
            while (flag_displayjindu < flag_jindu)
            {
                flag_displayjindu += 2;

                Debug.Log(flag_displayjindu);
                yield return new WaitForEndOfFrame();
            }
            yield return null;
        }
        // Once loading stops at 0.9, the target becomes 100. If the shown value is 90, five more
        // frames bring it to 100, and then the scene is allowed to activate.
        flag_jindu = 100;
        while (flag_displayjindu < flag_jindu)
        {
            flag_displayjindu += 2;
            yield return new WaitForEndOfFrame();
        }
        async.allowSceneActivation = true;
        // Yielding the AsyncOperation resumes the coroutine only after the load has completed.
        yield return async;
    }

    //显示界面
    IEnumerator loadScene()
    {
        // Same pacing as loadChallengeScene, but for the game scene chosen by language.
        MyLogUtils.log_stack("called  ====   UI_Playing.loadScene");
        if (GameData.IsEN)
        {
            async = SceneManager.LoadSceneAsync("Scene_Game_English");
        }
        else
        {
            async = SceneManager.LoadSceneAsync("Scene_Game_Chinese");
        }
        async.allowSceneActivation = false;

        while (async.progress < 0.9f)
        {
            flag_jindu = (int)(async.progress * 100);
            while (flag_displayjindu < flag_jindu)
            {
                flag_displayjindu += 2;

                Debug.Log(flag_displayjindu);
                yield return new WaitForEndOfFrame();
            }
            yield return null;
        }
        flag_jindu = 100;
        while (flag_displayjindu < flag_jindu)
        {
            flag_displayjindu += 2;
            yield return new WaitForEndOfFrame();
        }
        async.allowSceneActivation = true;
        yield return async;
    }
    //显示Loading画面动画
    private void showLoading()
    {
        MyLogUtils.log_stack("called  ====   UI_Playing.showLoading");
        // Brings the loading texture and its background to the panel origin, one unit apart in z,
        // so they cover the menu while the coroutine runs.
        loading1.transform.localPosition = new Vector3(0, 0, -11);
        loading2.transform.localPosition = new Vector3(0, 0, -10);
    }





}
