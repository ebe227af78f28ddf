/*
 * Runs one match of table tennis as a per-frame state machine on GameState.state. The reset state
 * clears scores and flags and serves the first ball. In play, Update counts quick double taps to
 * arm player spin, and the revive, gameOver and nextLevel states show their panels once and then
 * park in empty. Other scripts report points through the add*Score methods and end a rally with
 * ClearPingPong, which calls whetherInitBall to pick the winner or the next server and place a
 * fresh ball. Awake must run before any other script reads instance.
 */
using UnityEngine;

public class GameController : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake; other scripts, such as the end panels, reach this controller and its ball
    /// through it.
    /// </summary>
    public static GameController instance;
    /// <summary>
    /// In the challenge scene, a game that ends with playerScore at or above this value offers one
    /// revive instead of ending outright.
    /// </summary>
    public const int REVIVE_SCORE = 5;

    private ShadowFollowBall shadowfollowCtrl;
    private PlayerMoveController playermoveCtrl;
    private PlayerPosChangeController playposchangeCtrl;
    private EnemyController enemyCtrl;
    private BallController ballCtrl;
    private CameraController camCtrl;
    private AudioController audioCtrl;
    private ObjectPool objectCtrl;

    /// <summary>
    /// Lets the gameOver and nextLevel branches run their one-time work on a single frame, although
    /// Update enters those states every frame. Reset and ctnGame set it back to true.
    /// </summary>
    private bool Play_Once = false;
    /// <summary>
    /// Start sets this to true and ctnGame clears it, so whetherInitBall can offer the revive at
    /// most once per scene load.
    /// </summary>
    public bool reviveOnce = false;

    //场景
    private Renderer diban_Obj;
    /// <summary>
    /// Both resetFloorAndTabelMat and the challenge random pick index up to 9, so this array needs
    /// ten entries.
    /// </summary>
    public Material[] color;//0红，1橙，2黄，3绿，4青，5蓝，6紫，7黑，8白，9红格子
    private Renderer zhuomian_Obj;
    public Material[] color_zhuomian;//0绿，1蓝，2紫

    //玩家对象
    private Transform player_obj;
    private Transform enemy_obj;
    private GameObject Init_point_player;
    private GameObject Init_point_enemy;
    /// <summary>
    /// Exactly one of player_order and enemy_order is expected to be true; it names who serves the
    /// next ball placed by whetherInitBall.
    /// </summary>
    public bool player_order = false;
    public bool enemy_order = false;
    /// <summary>
    /// Counts serves by the current server in normal play: Init_Ball raises it and whetherInitBall
    /// switches server when it reaches 2. From 10–10 on, Init_Ball stops raising it.
    /// </summary>
    private int init_count = 0;

    //球对象
    public Transform pingpong;
    public Rigidbody pingpongRig;

    //分数
    public int playerScore = 0;
    public int enemyScore = 0;

    //辅助
    public bool fuzhu_doubleWin_player = false;
    public bool fuzhu_doubleWin_enemy = false;

    //解锁国家显示
    private float unLockOrAllOpponent_Show = 0.0F;
    /// <summary>
    /// True while an unlock message is being shown, which selects the longer 1.0 second wait. It is
    /// cleared when the opponent was already unlocked.
    /// </summary>
    private bool showUnlock = true;

    //犯规
    public bool IllegalShot_Player = false;
    public bool IllegalShot_Enemy = false;

    //计时触屏0.25秒及以下算两次
    public bool Player_SpinMode_On = false;
    /// <summary>
    /// Taps counted inside the current double-tap window. 1 marks the first tap and 2 arms spin.
    /// </summary>
    private int Touch_cishu = 0;
    /// <summary>
    /// Blocks counting until the finger lifts, so a held touch whose phase stays Began is counted
    /// only once.
    /// </summary>
    private bool Touch_Cancel = true;
    /// <summary>
    /// Running clock, in seconds, for the double-tap window. It only advances while the detector is
    /// active, and Touch_preTime holds its value at the first tap.
    /// </summary>
    private float Touch_Time = 0f;
    private float Touch_preTime = 0f;

    //enemy自旋
    public bool Enemy_SpinMode_On = false;

    //spin
    public bool Player_SpinLabelShow = false;
    public bool Enemy_SpinLabelShow = false;

	//call Ads
	private bool CallAdvertisement = false;

    public GameController()
    {
        MyLogUtils.log_stack("called  ====   GameController..ctor");
    }

    /// <summary>
    /// Finds scene objects by their exact names ("Model/Plane", "Player", "Enemy",
    /// "Init_point_Player", "Init_point_Enemy"), so renaming them in the scene breaks this method
    /// with a null reference.
    /// </summary>
    private void Awake()
    {
        MyLogUtils.log_stack("called  ====   GameController.Awake");
        //禁用多点触控
        Input.multiTouchEnabled = false;

        //禁用时间
        Time.timeScale = 1f;

        //苹果手机锁帧率
        Application.targetFrameRate = 200;

        // Registered here rather than in Start so other scripts can read it from their own Start.
        instance = this;

        //场景
        diban_Obj = GameObject.Find("Model").transform.Find("Plane").GetComponent<Renderer>();

        //对象
        player_obj = GameObject.Find("Player").transform;
        enemy_obj = GameObject.Find("Enemy").transform;

        //辅助
        fuzhu_doubleWin_player = false;

        //init point
        Init_point_player = GameObject.Find("Init_point_Player");
        Init_point_enemy = GameObject.Find("Init_point_Enemy");
        //替换桌面和地板材质
        resetFloorAndTabelMat();


        // Forces the first Update into the reset branch, which sets positions, scores and the
        // first serve.
        GameState.state = GameState.State.reset;
    }

    /// <summary>
    /// Caches the other controllers in Start, after the Awake calls of objects loaded with the
    /// scene have run, so singletons that register themselves in Awake are set.
    /// </summary>
    private void Start()
    {
        MyLogUtils.log_stack("called  ====   GameController.Start");
        shadowfollowCtrl = ShadowFollowBall.instance;
        playermoveCtrl = PlayerMoveController.instance;
        playposchangeCtrl = PlayerPosChangeController.instance;
        enemyCtrl = EnemyController.instance;
        ballCtrl = BallController.instance;
        camCtrl = CameraController.instance;
        audioCtrl = MonoSingleton<AudioController>.Instance;
        objectCtrl = ObjectPool.instance;
        //辅助
        reviveOnce = true;

        // Challenge mode shows the best score and picks a new random floor. Range(0, 10) on ints
        // yields 0–9, covering all ten materials.
        if (WhichScene.isChallengeScene()) {
            MonoSingleton<GameUIManager>.Instance.gamePanel.GetComponent<GamePanelCtrl> ().showBest ();
            // On screens narrower than 500 pixels the banner is hidden during challenge play.
            if (UnityEngine.Screen.width < 500) {
                Advertisement.Instance.HideAdmobBar ();
            }
            diban_Obj.material = color [UnityEngine.Random.Range (0, 10)];
        }

        //弹出的提示
        MonoSingleton<GameUIManager>.Instance.msgPanel.GetComponent<MsgPanelCtrl>().showGameStart();
    }

    private void Update()
    {
        MyLogUtils.log_stack("called  ====   GameController.Update");
        // Each state does its work once and then changes state or parks in empty. The exception is
        // inGame, which polls touch input every frame.
        switch (GameState.state)
        {
            //复原
            case GameState.State.reset:
                    {
                    //position
                    player_obj.localPosition = new Vector3(0, 1.55F, -0.74F);
                    // The same starting pose and camera position that ctnGame uses after a revive.
                    player_obj.rotation = Quaternion.Euler(350F, 180F, 180F);
                    Camera.main.transform.localPosition = new Vector3(0, 2.65F, -2.55F);

                    //order
                    player_order = true;
                    enemy_order = false;
                    init_count = 0;

                    //分数
                    playerScore = 0;
                    enemyScore = 0;
                    MonoSingleton<GameUIManager>.Instance.gamePanel.GetComponent<GamePanelCtrl>().changePlayerScore(playerScore);
                    MonoSingleton<GameUIManager>.Instance.gamePanel.GetComponent<GamePanelCtrl>().changeEnemyScore(enemyScore);

                    //辅助
                    fuzhu_doubleWin_enemy = false;

                    //解锁国家
                    unLockOrAllOpponent_Show = 0.0F;
                    showUnlock = true;

                    IllegalShot_Enemy = false;
                    IllegalShot_Player = false;
                    MonoSingleton<GameUIManager>.Instance.isIncreaseEnemy = false;
                    MonoSingleton<GameUIManager>.Instance.isIncreasePlayer = false;

                    Player_SpinMode_On = false;
                    Player_SpinLabelShow = false;
                    Enemy_SpinMode_On = false;
                    Enemy_SpinLabelShow = false;

                    Touch_cishu = 0;
                    Touch_Cancel = true;
                    Touch_Time = 0f;
                    Touch_preTime = 0f;

                    BallController.Move_dir_back = false;
                    BallController.Move_dir_forward = false;

					CallAdvertisement = true;
                    // Set here so the next gameOver or nextLevel state runs its one-time block.
                    Play_Once = true;
                    // At 0–0 with player_order true and init_count 0, this serves the first ball
                    // from the player's point and leaves the state unchanged.
                    whetherInitBall();
                    }
                // Assigned after whetherInitBall, so a reset always leaves the state at inGame.
                GameState.state = GameState.State.inGame;
                break;

            //进行中
            case GameState.State.inGame:
                    {
                    //按ESC键
                    if (Input.GetKeyUp(KeyCode.Escape))
                    {
                    }

                    // Double-tap detector, active only while the UI allows player spin and spin is
                    // not yet armed. Example: first tap at Touch_Time 1.00 sets Touch_preTime to
                    // 1.00. A second tap at 1.20 is 0.20 ≤ 0.25 and arms spin. A second tap at
                    // 1.40 instead resets the count, and the tap after that starts a new window.
                    if (Player_SpinMode_On == false && MonoSingleton<GameUIManager>.Instance.isPlayerSpin==true)
                    {
                        Touch_Time += Time.deltaTime;
                        if (Input.touchCount != 0)
                        {
                            if (Input.GetTouch(0).phase == TouchPhase.Began && Touch_Cancel==true)
                            {
                                // Only the first touch is read, because Awake disables
                                // multi-touch.
                                Touch_cishu++;
                                if (Touch_cishu == 1)
                                {
                                    Touch_preTime = Touch_Time;
                                }

                                // The first tap always passes this check, since its difference is
                                // zero.
                                if (Touch_Time - Touch_preTime <= 0.25f)
                                {
                                    // In the challenge scene spin stays off but the spin meter is
                                    // still charged 0.1. Later taps push the count past 2 without
                                    // effect until a slow tap resets it.
                                    if (Touch_cishu == 2)
                                    {
                                        if (WhichScene.isChallengeScene())
                                        {
                                            Player_SpinMode_On = false;
                                            Player_SpinLabelShow = false;
                                        }
                                        else
                                        {
                                            Player_SpinMode_On = true;
                                            Player_SpinLabelShow = true;
                                        }
                                        MonoSingleton<GameUIManager>.Instance.gamePanel.GetComponent<GamePanelCtrl>().minusPlayerSpin(0.1f);
                                        MonoSingleton<GameUIManager>.Instance.gamePanel.GetComponent<GamePanelCtrl>().showPlayerSpin();
                                    }

                                }
                                else
                                {
                                    Touch_cishu = 0;
                                }
                                // Further Began phases are ignored until the current touch ends.
                                Touch_Cancel = false;

                            }
                            else if (Input.GetTouch(0).phase == TouchPhase.Ended)
                            {
                                // Lifting the finger re-arms counting for the next tap.
                                if (Input.GetTouch(0).phase != TouchPhase.Canceled)
                                {
                                    Touch_Cancel = true;
                                }
                            }
                        }
                    }
                }
                break;

            // Shows the revive offer and moves the paddles and ball down 3000 units. ctnGame
            // undoes this shift with showPaddle.
            case GameState.State.revive:
                    {
                    //显示复活窗
                    MonoSingleton<GameUIManager>.Instance.showRevivePanel();
                    //隐藏拍
                    hidePaddle();

                    // Empty keeps Update idle while the revive panel waits for the player.
                    GameState.state = GameState.State.empty;
                    }
                    break;

            //游戏结束
            case GameState.State.gameOver:
                // Lifts both paddles 3000 units out of view, opens the game-over panel and then
                // idles. Play_Once prevents a repeat on later frames.
                if (Play_Once)
                {
                    player_obj.localPosition = player_obj.localPosition + new Vector3(0f, 3000f, 0f);
                    enemy_obj.localPosition = enemy_obj.localPosition + new Vector3(0f, 3000f, 0f);
                    //游戏结束panel
                    MonoSingleton<GameUIManager>.Instance.showOverPanel();

                    //辅助
                    fuzhu_doubleWin_enemy = false;
                    fuzhu_doubleWin_player = false;

                    //回收不必要对象
                    System.GC.Collect();

                    // Update does nothing further until a scene load or ctnGame changes the state.
                    GameState.state = GameState.State.empty;

                    Play_Once = false;
                }
                    break;

            case GameState.State.nextLevel:
                    {

                    
                        // Applause, unlocking and event logging happen once. The delay handling
                        // below runs every frame until the pass panel opens.
                        if (Play_Once)
                        {
					//播放过关音效
					audioCtrl.playWhichClip(AudioName.applauseBig);

                            // All three difficulty cases apply the same rule, each to its own lock
                            // array.
                            switch (GameData.gameLevel)//0-novice ，1-intermediate , 2-hard
                            {
                                case 0:
                                    // For opponents 1–8, a set lock flag at index oppCountry-1 is
                                    // cleared through GameData and the next-opponent message is
                                    // shown.
                                    if (GameData.oppCountry <= 8)
                                    {
                                        if (GameData.locksNovice[GameData.oppCountry - 1])
                                        {
                                            GameData.unlockLockNovice(GameData.oppCountry);
                                            MonoSingleton<GameUIManager>.Instance.msgPanel.GetComponent<MsgPanelCtrl>().showUnLockNext();
                                        }
                                        else
                                        {
                                            // No message is shown, so the pass panel opens after
                                            // the shorter 0.5 second wait.
                                            showUnlock = false;
                                        }

                                    // Logs the number of the opponent that comes next, for example
                                    // 3 after beating opponent 2.
                                    Advertisement.Instance.FlurryLogEvent(GameData.oppCountry + 1);

                                    }
                                    else if (GameData.oppCountry == 9)
                                    {
                                        // Beating opponent 9, the last one, shows the all-unlocked
                                        // message instead of next-opponent.
                                        if (GameData.locksNovice[GameData.oppCountry - 1])
                                        {
                                            GameData.unlockLockNovice(GameData.oppCountry);
                                            MonoSingleton<GameUIManager>.Instance.msgPanel.GetComponent<MsgPanelCtrl>().showUnLockAll();
                                        }
                                        else
                                        {
                                            showUnlock = false;
                                        }

                                    Advertisement.Instance.FlurryLogEvent(GameData.oppCountry + 1);

                                }
                                    break;
                                // Intermediate difficulty, using locksIntermediate.
                                case 1:
                                    if (GameData.oppCountry <= 8)
                                    {
                                        if (GameData.locksIntermediate[GameData.oppCountry - 1])
                                        {
                                            GameData.unlockLockIntermediate(GameData.oppCountry);
                                            MonoSingleton<GameUIManager>.Instance.msgPanel.GetComponent<MsgPanelCtrl>().showUnLockNext();
                                        }
                                        else
                                        {
                                            showUnlock = false;
                                        }

                                    Advertisement.Instance.FlurryLogEvent(GameData.oppCountry + 1);

                                }
                                    else if (GameData.oppCountry == 9)
                                    {
                                        if (GameData.locksIntermediate[GameData.oppCountry - 1])
                                        {
                                            GameData.unlockLockIntermediate(GameData.oppCountry);
                                            MonoSingleton<GameUIManager>.Instance.msgPanel.GetComponent<MsgPanelCtrl>().showUnLockAll();
                                        }
                                        else
                                        {
                                            showUnlock = false;
                                        }

                                    Advertisement.Instance.FlurryLogEvent(GameData.oppCountry + 1);

                                }
                                    break;
                                // Hard difficulty, using locksHard.
                                case 2:
                                    if (GameData.oppCountry <= 8)
                                    {
                                        if (GameData.locksHard[GameData.oppCountry - 1])
                                        {
                                            GameData.unlockLockHard(GameData.oppCountry);
                                            MonoSingleton<GameUIManager>.Instance.msgPanel.GetComponent<MsgPanelCtrl>().showUnLockNext();
                                        }
                                        else
                                        {
                                            showUnlock = false;
                                        }

                                    Advertisement.Instance.FlurryLogEvent(GameData.oppCountry + 1);
                                }
                                    else if (GameData.oppCountry == 9)
                                    {
                                        if (GameData.locksHard[GameData.oppCountry - 1])
                                        {
                                            GameData.unlockLockHard(GameData.oppCountry);
                                            MonoSingleton<GameUIManager>.Instance.msgPanel.GetComponent<MsgPanelCtrl>().showUnLockAll();
                                        }
                                        else
                                        {
                                            showUnlock = false;
                                        }

                                    Advertisement.Instance.FlurryLogEvent(GameData.oppCountry + 1);
                                }
                                    break;
                            default:
                                    break;
                            }

                            fuzhu_doubleWin_enemy = false;
                            fuzhu_doubleWin_player = false;

                            Play_Once = false;
                        }

                        // At opponent 10 the pass panel opens at once and the unlock delay is
                        // skipped.
                        if (GameData.oppCountry == 10)
                        {
                            //全通
                            MonoSingleton<GameUIManager>.Instance.showPassPanel();
						player_obj.localPosition = player_obj.localPosition + new Vector3(0f, 3000f, 0f);
						enemy_obj.localPosition = enemy_obj.localPosition + new Vector3(0f, 3000f, 0f);

                            System.GC.Collect();
                            GameState.state = GameState.State.empty;
                        }
                        else
                        {
                            if (showUnlock)
                            {
                                // Waits 1.0 second so the unlock message is visible before the
                                // pass panel covers it.
                                unLockOrAllOpponent_Show += Time.deltaTime;
                                if (unLockOrAllOpponent_Show >= 1.0F)
                                {
                                    player_obj.localPosition = player_obj.localPosition + new Vector3(0f, 3000f, 0f);
                                    enemy_obj.localPosition = enemy_obj.localPosition + new Vector3(0f, 3000f, 0f);
                                    MonoSingleton<GameUIManager>.Instance.showPassPanel();
                                    System.GC.Collect();
                                    GameState.state = GameState.State.empty;
                                }
                            }
                            else
                            {
                                unLockOrAllOpponent_Show += Time.deltaTime;
                                // The shorter wait used when nothing was unlocked.
                                if (unLockOrAllOpponent_Show >= 0.5F)
                                {
                                    player_obj.localPosition = player_obj.localPosition + new Vector3(0f, 3000f, 0f);
                                    enemy_obj.localPosition = enemy_obj.localPosition + new Vector3(0f, 3000f, 0f);
                                    MonoSingleton<GameUIManager>.Instance.showPassPanel();
                                    System.GC.Collect();
                                    GameState.state = GameState.State.empty;
                                }
                            }
                        }

                    }
                    break;

            //暂停
            case GameState.State.pause:
                // Pause leaves everything frozen. The Escape check has no body.
                if (Input.GetKeyUp(KeyCode.Escape))
                {
                }

                break;

            case GameState.State.empty:
                break;


            default:
                break;
        }
    }

    /// <summary>
    /// Challenge-mode scoring: shows the running count and updates the stored best after every
    /// point.
    /// </summary>
    public void addBestScore()
    {
        MyLogUtils.log_stack("called  ====   GameController.addBestScore");
        playerScore++;
        MonoSingleton<GameUIManager>.Instance.gamePanel.GetComponent<GamePanelCtrl>().showCurrentScore(playerScore);
        saveBest();
    }

    /// <summary>
    /// Classic-mode scoring. Only the counter and its label change; whetherInitBall acts on the new
    /// value when ClearPingPong runs.
    /// </summary>
    public void addPlayerScore()
    {
        MyLogUtils.log_stack("called  ====   GameController.addPlayerScore");
        Debug.Log("add player score");
        playerScore++;
        MonoSingleton<GameUIManager>.Instance.gamePanel.GetComponent<GamePanelCtrl>().changePlayerScore(playerScore);
    }

    public void addEnemyScore()
    {
        MyLogUtils.log_stack("called  ====   GameController.addEnemyScore");
        enemyScore++;
        MonoSingleton<GameUIManager>.Instance.gamePanel.GetComponent<GamePanelCtrl>().changeEnemyScore(enemyScore);
    }

    /// <summary>
    /// Decides what follows a finished rally from the current scores, so any point for that rally
    /// must be added before this runs. It moves to an end state or places the next serve.
    /// </summary>
    public void whetherInitBall()
    {
        MyLogUtils.log_stack("called  ====   GameController.whetherInitBall");
        // Player wins at 11 with the opponent below 10 (11–9), or from 10–10 on by exactly two
        // (12–10). At 11–10 neither side has won.
        if ((playerScore >= 11 && enemyScore < 10) || ((playerScore >= 10 && enemyScore >= 10) && (playerScore - enemyScore == 2)))
        {
            if (WhichScene.isChallengeScene())
            {
                // In challenge mode reaching the end score can still offer one revive. Example:
                // 11–3 with reviveOnce true goes to revive, and the same score after a revive goes
                // to gameOver.
                if (playerScore >= REVIVE_SCORE && reviveOnce)
                {
                    GameState.state = GameState.State.revive;
                }
                else
                {
                    GameState.state = GameState.State.gameOver;
                }
            }
            else
            {
                // Classic mode: the player beat this opponent.
                GameState.state = GameState.State.nextLevel;
            }
        }
        else if ((enemyScore >= 11 && playerScore < 10) || ((enemyScore >= 10 && playerScore >= 10) && (enemyScore - playerScore == 2)))
        {
            // The mirror rule for the opponent. Losing always ends the game, with no revive.
            GameState.state = GameState.State.gameOver;
        }
        else
        {
            //分数10-10后，每得一分换发
            if (playerScore >= 10 && enemyScore >= 10)
            {

                //第二球
                if (init_count == 2)
                {
                    // From 10–10 on, service alternates every point. Init_Ball no longer raises
                    // init_count, so after the first pass it stays 0 and the count-0 branch
                    // alternates. A count of 2 left from normal play switches server at once.
                    if (player_order)
                    {
                        MonoSingleton<GameUIManager>.Instance.msgPanel.GetComponent<MsgPanelCtrl>().showChangeService();
                        player_order = false;
                        enemy_order = true;
                        Init_Ball(Init_point_enemy);
                        init_count = 0;
                    }
                    else if (enemy_order)
                    {
                        MonoSingleton<GameUIManager>.Instance.msgPanel.GetComponent<MsgPanelCtrl>().showChangeService();
                        enemy_order = false;
                        player_order = true;
                        Init_Ball(Init_point_player);
                        init_count = 0;
                    }
                }

                //第一球
                else if (init_count == 1)
                {
                    // Entering deuce with count 1 lets the same server take a second serve,
                    // finishing their pair, before alternation starts.
                    if (player_order)
                    {
                        Init_Ball(Init_point_player);
                        init_count = 0;
                    }
                    else if (enemy_order)
                    {
                        Init_Ball(Init_point_enemy);
                        init_count = 0;
                    }
                }

                //第一球
                else if (init_count == 0)
                {
                    // Alternates the server each point once deuce is under way.
                    if (player_order)
                    {
                        MonoSingleton<GameUIManager>.Instance.msgPanel.GetComponent<MsgPanelCtrl>().showChangeService();
                        player_order = false;
                        enemy_order = true;
                        Init_Ball(Init_point_enemy);
                    }
                    else if (enemy_order)
                    {
                        MonoSingleton<GameUIManager>.Instance.msgPanel.GetComponent<MsgPanelCtrl>().showChangeService();
                        enemy_order = false;
                        player_order = true;
                        Init_Ball(Init_point_player);
                    }
                }
            }

            //正常一发两球
            else
            {
                //第二球
                if (init_count == 2)
                {
                    // Normal play: after two serves by one side, control switches and the count
                    // restarts. Example: player serves (count 1), serves again (count 2), then the
                    // next call switches to the enemy, who serves (count 1).
                    if (player_order)
                    {
                        MonoSingleton<GameUIManager>.Instance.msgPanel.GetComponent<MsgPanelCtrl>().showChangeService();
                        player_order = false;
                        enemy_order = true;
                        init_count = 0;
                    }
                    else if (enemy_order)
                    {
                        MonoSingleton<GameUIManager>.Instance.msgPanel.GetComponent<MsgPanelCtrl>().showChangeService();
                        enemy_order = false;
                        player_order = true;
                        init_count = 0;
                    }
                }

                //第一球
                if (player_order)
                {
                    // Serves from the current server's marker; Init_Ball then raises init_count.
                    Init_Ball(Init_point_player);
                }
                else if (enemy_order)
                {
                    Init_Ball(Init_point_enemy);
                }
            }
        }
    }

    /// <summary>
    /// Disarms player spin and clears the double-tap state so Update can detect a new double tap.
    /// </summary>
    public void playerSpinModeRest()
    {
        MyLogUtils.log_stack("called  ====   GameController.playerSpinModeRest");
        Touch_cishu = 0;
        Touch_Cancel = true;
        Player_SpinMode_On = false;
        Touch_Time = 0f;
        Touch_preTime = 0f;
    }

    #region enemy自旋
    /// <summary>
    /// Returns whether the opponent's next shot uses spin.
    /// </summary>
    public bool changeEnemySpinState()
    {
        MyLogUtils.log_stack("called  ====   GameController.changeEnemySpinState");
        bool enemySpin = false;
        int whichPercent = 0;
        if (WhichScene.isChallengeScene())
        {
            // In challenge mode spin starts once playerScore passes 50. The enemy spin flags and
            // label are not set on this path.
            if (playerScore > 50)
            {
                enemySpin = true;
            }
            else
            {
                enemySpin = false;
            }
        }
        else if (MonoSingleton<GameUIManager>.Instance.isEnemySpin == true)
        {
            // The integer Range excludes 100, so this yields 1–99.
            whichPercent = Random.Range(1, 100);
            // The chance grows with difficulty: level 0 allows 15 of 99 values, level 1 allows 20
            // and level 2 allows 25.
            if (whichPercent >= 1 && whichPercent <= 15 + GameData.gameLevel * 5)
            {
                Enemy_SpinMode_On = true;
                Enemy_SpinLabelShow = true;
                MonoSingleton<GameUIManager>.Instance.gamePanel.GetComponent<GamePanelCtrl>().minusEnemySpin(0.1f);
                MonoSingleton<GameUIManager>.Instance.gamePanel.GetComponent<GamePanelCtrl>().showEnemySpin();
                enemySpin = true;
            }
            else
            {
                enemySpin = false;
            }

        }
        return enemySpin;
    }
    #endregion
    #region 发球

    /// <summary>
    /// Places a ball at the given serve point and tells the other controllers about it. It also
    /// restores the opponent's position, clears touch and foul state, and counts the serve.
    /// </summary>
    void Init_Ball(GameObject init_point)
    {
        MyLogUtils.log_stack("called  ====   GameController.Init_Ball");
        // The pooled object is kept only the first time. Later calls still call GetObjectBall but
        // keep using the cached transform.
        if (pingpong == null)
        {
            pingpong = objectCtrl.GetObjectBall().transform;
        }
        else
        {
            objectCtrl.GetObjectBall();
        }

        if (pingpongRig == null)
        {
            pingpongRig = pingpong.GetComponent<Rigidbody>();
        }

        // The ball's rotation is zeroed along with its position.
        pingpong.position = init_point.transform.position;
        pingpong.eulerAngles = Vector3.zero;
        // The camera, shadow, player and enemy controllers receive the ball here, after it is
        // positioned.
        SetPingPong();

        //还原对手位置
        enemy_obj.localPosition = new Vector3(0, 1.55F, 2.0F);

        // A tap held across serves cannot count toward the next double tap.
        Touch_Cancel = true;
        Touch_cishu = 0;
        Touch_Time = 0f;
        Touch_preTime = 0f;

        IllegalShot_Player = false;
        IllegalShot_Enemy = false;

        // Serve counting stops from 10–10 on, which lets whetherInitBall alternate service every
        // point.
        if ((playerScore >= 10 && enemyScore >= 10)==false)
        {
            init_count++;//计数
        }

        if (!WhichScene.isChallengeScene())
        {
            //点数弹出
            if ((playerScore >= 10 && enemyScore < 10) || ((enemyScore >= 10 && playerScore < 10)) || ((playerScore >= 10 && enemyScore >= 10) && (Mathf.Abs(playerScore - enemyScore) == 1)))
            {
                print("......");
                // Classic mode announces game point when either side is one point from winning:
                // 10–7, 7–10, or 11–10 in deuce, but not 10–10. Invoke uses the method name as a
                // string, so renaming showGamePoint silently breaks it.
                Invoke("showGamePoint", 0.2f);
            }
        }


    }

	void showGamePoint(){
        MyLogUtils.log_stack("called  ====   GameController.showGamePoint");
		MonoSingleton<GameUIManager>.Instance.msgPanel.GetComponent<MsgPanelCtrl>().showGamePoint();
	}
    #endregion

    //显示拍
    public void showPaddle()
    {
        // Reverses hidePaddle by adding 3000 on Y to the player, the enemy and the ball. The two
        // calls must stay paired or the objects drift by 3000.
        MyLogUtils.log_stack("called  ====   GameController.showPaddle");
        player_obj.localPosition = player_obj.localPosition + new Vector3(0f, 3000f, 0f);
        enemy_obj.localPosition = enemy_obj.localPosition + new Vector3(0f, 3000f, 0f);
        pingpong.localPosition = pingpong.localPosition + new Vector3(0f, 3000f, 0f);
    }

    //隐藏拍
    public void hidePaddle()
    {
        MyLogUtils.log_stack("called  ====   GameController.hidePaddle");
        // Requires pingpong to be set, so a ball must have been served before this runs.
        player_obj.localPosition = player_obj.localPosition - new Vector3(0f, 3000f, 0f);
        enemy_obj.localPosition = enemy_obj.localPosition - new Vector3(0f, 3000f, 0f);
        pingpong.localPosition = pingpong.localPosition - new Vector3(0f, 3000f, 0f);
    }

    void OnApplicationFocus(bool focus)
    {
        MyLogUtils.log_stack("called  ====   GameController.OnApplicationFocus");
    }

    //替换桌面和地板材质
    void resetFloorAndTabelMat()
    {
        // Picks the floor material by opponent: 1–9 map to color[0]–color[8], and any other value
        // uses color[9].
        MyLogUtils.log_stack("called  ====   GameController.resetFloorAndTabelMat");
        if (GameData.oppCountry == 1)
        {
            diban_Obj.material = color[0];
        }
        else if (GameData.oppCountry == 2)
        {
            diban_Obj.material = color[1];
        }
        else if (GameData.oppCountry == 3)
        {
            diban_Obj.material = color[2];
        }
        else if (GameData.oppCountry == 4)
        {
            diban_Obj.material = color[3];
        }
        else if (GameData.oppCountry == 5)
        {
            diban_Obj.material = color[4];
        }
        else if (GameData.oppCountry == 6)
        {
            diban_Obj.material = color[5];
        }
        else if (GameData.oppCountry == 7)
        {
            diban_Obj.material = color[6];
        }
        else if (GameData.oppCountry == 8)
        {
            diban_Obj.material = color[7];
        }
        else if (GameData.oppCountry == 9)
        {
            diban_Obj.material = color[8];
        }
        else
        {
            diban_Obj.material = color[9];
        }

        // Mesh combining runs only when that component exists in the scene.
        if (CombineMeshRender.instance)
        {
            CombineMeshRender.instance.CombineMesh();
        }
        // Challenge mode replaces the opponent colour with a random material after combining.
        if (WhichScene.isChallengeScene())
        {
            int whichOne = Random.Range(0, 10);
            diban_Obj.material = color[whichOne];
        }

    }
    //清除球
    public void ClearPingPong()
    {
        // Called when a rally ends. Each controller releases the ball and the pool takes it back
        // before the next serve is decided.
        MyLogUtils.log_stack("called  ====   GameController.ClearPingPong");
        enemyCtrl.ClearPingPong();
        playermoveCtrl.ClearPingPong();
        camCtrl.ClearPingPong();
        shadowfollowCtrl.ClearPingPong();
        objectCtrl.clearBall();
        // Run last, so the new ball comes after the old one has been released.
        whetherInitBall();
    }
    //新生成球
    public void SetPingPong()
    {
        // Hands the newly placed ball to the opponent, player, camera and shadow controllers.
        MyLogUtils.log_stack("called  ====   GameController.SetPingPong");
        enemyCtrl.SetPingPong();
        playermoveCtrl.SetPingPong();
        camCtrl.SetPingPong();
        shadowfollowCtrl.SetPingPong();
    }

    /// <summary>
    /// Resumes a challenge game after a revive. It keeps both scores but resets positions, service
    /// order, spin, touch and foul state, serves from the player and returns to inGame.
    /// </summary>
    public void ctnGame()
    {
        MyLogUtils.log_stack("called  ====   GameController.ctnGame");
        MonoSingleton<GameUIManager>.Instance.revivePanel.gameObject.SetActive(false);

        // Undoes the 3000-unit drop applied by hidePaddle when the revive state was entered.
        showPaddle();
        MonoSingleton<GameUIManager>.Instance.msgPanel.GetComponent<MsgPanelCtrl>().showGameContinue();

        player_obj.localPosition = new Vector3(0, 1.55F, -0.74F);
        player_obj.rotation = Quaternion.Euler(350F, 180F, 180F);
        Camera.main.transform.localPosition = new Vector3(0, 2.65F, -2.55F);

        //order
        player_order = true;
        enemy_order = false;
        init_count = 0;

        fuzhu_doubleWin_enemy = false;

        //解锁国家
        unLockOrAllOpponent_Show = 0.0F;
        showUnlock = true;


        IllegalShot_Enemy = false;
        IllegalShot_Player = false;
        MonoSingleton<GameUIManager>.Instance.isIncreaseEnemy = false;
		MonoSingleton<GameUIManager>.Instance.isIncreasePlayer = false;

        Player_SpinMode_On = false;
        Player_SpinLabelShow = false;
        Enemy_SpinMode_On = false;
        Enemy_SpinLabelShow = false;

        Touch_cishu = 0;
        Touch_Cancel = true;
        Touch_Time = 0f;
        Touch_preTime = 0f;

        BallController.Move_dir_back = false;
        BallController.Move_dir_forward = false;

		CallAdvertisement = true;
        Play_Once = true;
        Init_Ball(Init_point_player);
        // Set after Init_Ball, leaving the empty state the revive branch parked in.
        GameState.state = GameState.State.inGame;

        // Any later end score in this scene goes to gameOver without another revive offer.
        reviveOnce = false;
    }

    /// <summary>
    /// Stores the higher of the current score and the saved "BEST" value, then refreshes the label.
    /// A lower score never overwrites the record.
    /// </summary>
    public void saveBest()
    {
        MyLogUtils.log_stack("called  ====   GameController.saveBest");
        int cacheBest = PlayerPrefs.GetInt("BEST", 0);
        int currBest = playerScore > cacheBest ? playerScore : cacheBest;
        PlayerPrefs.SetInt("BEST", currBest);
        MonoSingleton<GameUIManager>.Instance.gamePanel.GetComponent<GamePanelCtrl>().showBest();
    }
}
