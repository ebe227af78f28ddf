/*
 * Runs one table-tennis ball through a rally. While waiting, the ball bobs above the table and
 * follows the paddle of the side whose turn it is. A launch call makes it a physics body whose
 * velocity comes from closed-form projectile formulas. Each kick method solves a flight time from
 * a rise or drop height under the level's g, divides horizontal distances by that time, and writes
 * the velocity to the Rigidbody. It also keeps Vx, Vy, Vz, Vx_spin and the times in fields that
 * the later bounce methods reuse. enterPlayerSide and enterEnemySide pick the next arc from the
 * static direction flags and the spin settings, and JudgeIllegal and AddScore act at most once
 * between resets to close the rally.
 */
using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Other code reaches the ball through the static instance, which Awake overwrites, so the last
/// instance to wake is the one used.
/// </summary>
public class BallController : MonoBehaviour
{
    public static BallController instance;
    /// <summary>
    /// StateUp and StateDown are the idle bob and DuringMove is free flight. FaqiuPlayer,
    /// FaqiuEnemy, AddForcePlayer and AddForceEnemy are set only briefly inside the launch calls
    /// before DuringMove replaces them.
    /// </summary>
    public BallState state;
    private GameController gameCtrl;
    private AudioController audioCtrl;
    private EnemyController enemyCtrl;
    private PlayerMoveController playerMoveCtrl;
    /// <summary>
    /// Set true by reset and false by both Faqiu launches; this class never reads it.
    /// </summary>
    public static bool Is_MoveUpDown;
    private Rigidbody rig;
    /// <summary>
    /// Travel direction of the last kick. Player kicks set forward (toward +z, the enemy half), and
    /// enemy kicks set back. After any launch exactly one of the pair is true, and reset clears
    /// both.
    /// </summary>
    public static bool Move_dir_forward;
    public static bool Move_dir_back;
    /// <summary>
    /// Latches that make JudgeIllegal and AddScore run their bodies once per rally; only reset
    /// clears them.
    /// </summary>
    public bool flag_IllegalJudge;
    public bool flag_AddScore;
    /// <summary>
    /// Which half the ball touched last. The enter*Side methods set one and clear the other, so at
    /// most one is true, and AddScore awards the point from them.
    /// </summary>
    private bool Desk_CollisionEnter_Enemy;
    private bool Desk_CollisionEnter_Player;
    /// <summary>
    /// Sideways offset for a tapped Faqiu; AddForce_FaqiuPlayer clamps it to ±0.2 before use.
    /// </summary>
    private float X_angle;
    private Vector3 desFingerMove;
    /// <summary>
    /// For an enemy Faqiu this is a random x offset added to the ball's x. For an enemy hit it is
    /// the absolute target x.
    /// </summary>
    private float During_jiqiu_Judge_x;
    /// <summary>
    /// Records whether the player's last hit was a spin shot, so enterEnemySide picks the spin
    /// bounce.
    /// </summary>
    private bool flag_playerSpin;
    /// <summary>
    /// Lower bound of the random target x for enemy hits, mirrored as the upper bound: -0.6 at
    /// level 0 and -0.7 at level 2.
    /// </summary>
    private float minBase;
    private TrailRenderer trailRender;
    private ParticleSystem _ps;
    private ParticleSystem.EmissionModule _em;
    /// <summary>
    /// Gate for FixedUpdate. reset sets it true and AddScore sets it false, which freezes the bob
    /// and stops the spin acceleration.
    /// </summary>
    public bool flag_canWork;
    private Transform myTransform;
    private Transform playTransform;
    private Transform enemyTransform;
    private Transform DesPointTransform;
    private Transform mainCamTransform;
    private TargetPos _targetPos;
    private Vector3 targetPos;
    /// <summary>
    /// Subtracted from apex heights, so the fall time measures the ball's centre down to one radius
    /// above the table.
    /// </summary>
    private const float ballRadius = 0.03f;
    /// <summary>
    /// Every landing target uses this y, and the Faqiu drop time measures down to it.
    /// </summary>
    private const float tableTopY = 1.25f;
    /// <summary>
    /// z of the first bounce of a player Faqiu, and the z that the enemy's second Faqiu arc is
    /// rescaled to reach.
    /// </summary>
    private const float Z_player_faqiu = 0f;
    private const float Z_player_faqiu_step02 = -0.75f;
    /// <summary>
    /// z of the first bounce of an enemy Faqiu, and the z that the player's second Faqiu arc is
    /// rescaled to reach.
    /// </summary>
    private const float Z_enemy_faqiu = 1.2f;
    private const float Z_enemy_faqiu_step02 = 2f;
    /// <summary>
    /// Apex used for the Faqiu bounce arcs through t_faqiuHeight. Nothing in this class changes it.
    /// </summary>
    private float H_faqiu_hight = 1.5f;
    /// <summary>
    /// Target z values for enemy hits (Z_player) and the enemy side. resteValue and
    /// _challengResetValue shift them with difficulty.
    /// </summary>
    private float Z_enemy = 1.1f;
    private float Z_player = 0.15f;
    /// <summary>
    /// Apex height of hit arcs; it rises with level, for example 1.85 at level 2.
    /// </summary>
    private float H_ji_highest = 1.7f;
    private float reTargetDes;
    /// <summary>
    /// Acceleration added every physics step during DuringMove. y holds -g, which matches the g
    /// used by the kick formulas, and x holds the sideways curve of spin shots.
    /// </summary>
    private Vector3 spin = Vector3.zero;
    private Vector3 position = Vector3.zero;
    private VelocityCollide velocity;
    private TargetPos _lookTarget;
    /// <summary>
    /// Gravity used by every kick formula; it is set only by resteValue and _challengResetValue.
    /// </summary>
    private float g;
    private float Vx;
    private float Vy;
    private float Vz;
    /// <summary>
    /// Fall times from the Faqiu apex and the hit apex down to one radius above the table, as
    /// computed in resteValue.
    /// </summary>
    private float t_faqiuHeight;
    private float t_jiqiuHeight;
    private float h;
    private float t;
    private float Sx;
    private float Sz;
    /// <summary>
    /// Sideways speed the ball has when a spin hit reaches its bounce. The spin bounce methods
    /// launch with it.
    /// </summary>
    private float Vx_spin;
    /// <summary>
    /// Flight time to the z = 2 plane for player hits, used to predict the enemy's x. The enemy
    /// spin hit reuses it as the total flight time.
    /// </summary>
    private float t_Total;

    static BallController()
    {
        MyLogUtils.log_stack("called  ====   BallController..cctor");
    }

    public BallController()
    {
        MyLogUtils.log_stack("called  ====   BallController..ctor");
    }

    /// <summary>
    /// Finds the paddles, the DesPoint object and the main camera by tag or name; if any is
    /// missing, reading .transform throws.
    /// </summary>
    private void Awake()
    {
        MyLogUtils.log_stack("called  ====   BallController.Awake");
        instance = this;
        this.myTransform = base.transform;
        this.playTransform = GameObject.FindWithTag("Player").transform;
        this.enemyTransform = GameObject.FindWithTag("Enemy").transform;
        this.rig = this.myTransform.GetComponent<Rigidbody>();
        this.DesPointTransform = GameObject.Find("DesPoint").transform;
        this.mainCamTransform = Camera.main.transform;
        this.trailRender = base.GetComponent<TrailRenderer>();
        this._ps = base.GetComponent<ParticleSystem>();
        // The challenge scene always starts from level 0 physics. Its difficulty is then raised by
        // _challengResetValue as the score grows.
        if (WhichScene.isChallengeScene())
        {
            GameData.gameLevel = 0;
        }
        this.resteValue();
    }

    /// <summary>
    /// The controllers are fetched here rather than in Awake. reset runs after them because
    /// DisablePaddleTrigger uses playerMoveCtrl and enemyCtrl, which are null before this point.
    /// </summary>
    private void Start()
    {
        MyLogUtils.log_stack("called  ====   BallController.Start");
        this.gameCtrl = GameController.instance;
        this.audioCtrl = MonoSingleton<AudioController>.Instance;
        this.enemyCtrl = EnemyController.instance;
        this.playerMoveCtrl = PlayerMoveController.instance;
        this.reset();
    }

    /// <summary>
    /// -0.7 is clamped to -0.2 in AddForce_FaqiuPlayer, so the first bounce lands 0.2 to the left
    /// of the ball's x.
    /// </summary>
    private void Kick()
    {
        MyLogUtils.log_stack("called  ====   BallController.Kick");
        this.changeStateToFaqiuDianji_Player(-0.7f);
    }

    /// <summary>
    /// Returns the ball to the kinematic idle bob, clears every per-rally flag, hides the trail and
    /// particles, and restores the level physics.
    /// </summary>
    public void reset()
    {
        MyLogUtils.log_stack("called  ====   BallController.reset");
        this.DisablePaddleTrigger();
        this.state = BallState.StateUp;
        this.rig.isKinematic = true;
        BallController.Is_MoveUpDown = true;
        BallController.Move_dir_forward = false;
        BallController.Move_dir_back = false;
        this.flag_IllegalJudge = false;
        this.flag_AddScore = false;
        this.Desk_CollisionEnter_Enemy = false;
        this.Desk_CollisionEnter_Player = false;
        this.X_angle = 0f;
        this.desFingerMove = Vector3.zero;
        this.During_jiqiu_Judge_x = 0f;
        this.flag_playerSpin = false;
        this.DisablePaddleTrigger();
        this.trailRender.enabled = false;
        this._ps.enableEmission = false;
        this.flag_canWork = true;
        this.resteValue();
        // Level 0 gives -0.6, level 1 gives -0.65 and level 2 gives -0.7.
        this.minBase = -0.6f - GameData.gameLevel * 0.05f;
    }

    /// <summary>
    /// The ball is kinematic while it bobs, so the bob moves the transform directly. Once launched,
    /// only the spin acceleration is applied here and the Rigidbody does the rest.
    /// </summary>
    private void FixedUpdate()
    {
        MyLogUtils.log_stack("called  ====   BallController.FixedUpdate");
        if (!this.flag_canWork)
        {
            return;
        }
        switch (this.state)
        {
            case BallState.StateUp:
                if (this.gameCtrl.player_order)
                {
                    // Each step moves x by fixedDeltaTime·3 of the remaining gap to the serving
                    // paddle. With 0.02 s steps that is 6%, so a 0.5 gap closes by 0.03. y rises
                    // at 0.6 units per second.
                    this.myTransform.localPosition = new Vector3(Mathf.Lerp(this.myTransform.localPosition.x, this.playTransform.localPosition.x, Time.fixedDeltaTime * 3f), this.myTransform.localPosition.y + Time.fixedDeltaTime * 0.6f, this.myTransform.localPosition.z);
                }
                else if (this.gameCtrl.enemy_order)
                {
                    this.myTransform.localPosition = new Vector3(Mathf.Lerp(this.myTransform.localPosition.x, this.enemyTransform.localPosition.x, Time.fixedDeltaTime * 3f), this.myTransform.localPosition.y + Time.fixedDeltaTime * 0.6f, this.myTransform.localPosition.z);
                }
                // The thresholds are tested on the world y while the motion uses the local
                // position. The 0.19 band takes about 0.32 s each way. If neither side has the
                // order, the ball stays still but the thresholds are still checked.
                if (this.myTransform.position.y >= 1.56f)
                {
                    this.state = BallState.StateDown;
                }
                break;
            case BallState.StateDown:
                if (this.gameCtrl.player_order)
                {
                    this.myTransform.localPosition = new Vector3(Mathf.Lerp(this.myTransform.localPosition.x, this.playTransform.localPosition.x, Time.fixedDeltaTime * 3f), this.myTransform.localPosition.y - Time.fixedDeltaTime * 0.6f, this.myTransform.localPosition.z);
                }
                else if (this.gameCtrl.enemy_order)
                {
                    this.myTransform.localPosition = new Vector3(Mathf.Lerp(this.myTransform.localPosition.x, this.enemyTransform.localPosition.x, Time.fixedDeltaTime * 3f), this.myTransform.localPosition.y - Time.fixedDeltaTime * 0.6f, this.myTransform.localPosition.z);
                }
                if (this.myTransform.position.y <= 1.37f)
                {
                    this.state = BallState.StateUp;
                }
                break;
            // ForceMode.Acceleration ignores mass, so spin acts directly as m/s².
            case BallState.DuringMove:
                this.rig.AddForce(this.spin, ForceMode.Acceleration);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Re-launches the ball from its contact point on the player's half. A forward ball is the
    /// player's own Faqiu bouncing toward the enemy. A back ball came from the enemy, so the
    /// player's paddle trigger is armed before it bounces onward.
    /// </summary>
    public void enterPlayerSide()
    {
        MyLogUtils.log_stack("called  ====   BallController.enterPlayerSide");
        // Keeps the contact x and z but puts y at the table top, so targets ahead are measured
        // from the table surface.
        this.targetPos = this._targetPos.SetTargetPos(this.myTransform.position.x, tableTopY, this.myTransform.position.z);
        if (BallController.Move_dir_forward)
        {
            // The point 2 ahead is only a direction; KickBallToDes_stage01_Player rescales it to
            // end at Z_enemy_faqiu.
            this.KickBallToDes_stage01_Player(this.targetPos + this.myTransform.forward * 2f, this.H_faqiu_hight);
        }
        else if (BallController.Move_dir_back)
        {
            this.EnablePlayerPaddleTrigger();
            if (this.gameCtrl.Enemy_SpinMode_On)
            {
                this.KickBallToDes_spin_Enemy(this.targetPos + this.myTransform.forward * 2f, this.H_faqiu_hight);
            }
            else
            {
                // Reapplies the velocity stored by the enemy's kick, so the ball keeps its flight
                // after the bounce.
                this.KickBallToDes_stage02_Enemy(this.targetPos + this.myTransform.forward * 4f, this.H_faqiu_hight);
            }
        }
        // Recorded after the re-launch so that AddScore gives the point to the enemy if the ball
        // dies on this half.
        this.Desk_CollisionEnter_Player = true;
        this.Desk_CollisionEnter_Enemy = false;
    }

    /// <summary>
    /// Mirror of enterPlayerSide for the enemy half. A forward ball from the player arms the enemy
    /// paddle, and a back ball is the enemy's Faqiu crossing to the player.
    /// </summary>
    public void enterEnemySide()
    {
        MyLogUtils.log_stack("called  ====   BallController.enterEnemySide");
        if (WhichScene.isChallengeScene())
        {
            // In the challenge scene each arrival on this half adds to the best score and rescales
            // g and the targets first. _challengResetValue also zeroes spin.x, so the curve of a
            // player spin shot stops at this bounce while Vx_spin still carries its sideways
            // speed.
            this.gameCtrl.addBestScore();
            this._challengResetValue();
        }
        this.targetPos = this._targetPos.SetTargetPos(this.myTransform.position.x, tableTopY, this.myTransform.position.z);
        if (BallController.Move_dir_forward)
        {
            this.EnableEnemyPaddleTrigger();
            if (this.flag_playerSpin)
            {
                this.KickBallToDes_spin_Player(this.targetPos + this.myTransform.forward * 2f, this.H_faqiu_hight);
            }
            else
            {
                this.KickBallToDes_stage02_Player(this.targetPos + this.myTransform.forward * 4f, this.H_faqiu_hight);
            }
        }
        else if (BallController.Move_dir_back)
        {
            this.KickBallToDes_stage01_Enemy(this.targetPos + this.myTransform.forward * 2f, this.H_faqiu_hight);
        }
        this.Desk_CollisionEnter_Enemy = true;
        this.Desk_CollisionEnter_Player = false;
    }

    /// <summary>
    /// Decides which side made an illegal shot from the last half touched and the sign of the z
    /// velocity, where +z points toward the enemy.
    /// </summary>
    public void JudgeIllegal()
    {
        MyLogUtils.log_stack("called  ====   BallController.JudgeIllegal");
        if (!this.flag_IllegalJudge)
        {
            // The 10-10 branch and the else branch apply the same rules.
            if (this.gameCtrl.playerScore == 10 && this.gameCtrl.enemyScore == 10)
            {
                if (!this.Desk_CollisionEnter_Enemy && !this.Desk_CollisionEnter_Player)
                {
                    // With no table contact, a ball moving toward the enemy was hit by the player.
                    // A z velocity of exactly 0 changes neither flag, so earlier values remain.
                    if (this.rig.velocity.z > 0f)
                    {
                        this.gameCtrl.IllegalShot_Enemy = false;
                        this.gameCtrl.IllegalShot_Player = true;
                    }
                    else if (this.rig.velocity.z < 0f)
                    {
                        this.gameCtrl.IllegalShot_Player = false;
                        this.gameCtrl.IllegalShot_Enemy = true;
                    }
                }
                else if (this.Desk_CollisionEnter_Enemy)
                {
                    if (this.rig.velocity.z < 0f)
                    {
                        this.gameCtrl.IllegalShot_Player = false;
                        this.gameCtrl.IllegalShot_Enemy = true;
                    }
                }
                else if (this.Desk_CollisionEnter_Player && this.rig.velocity.z > 0f)
                {
                    this.gameCtrl.IllegalShot_Enemy = false;
                    this.gameCtrl.IllegalShot_Player = true;
                }
            }
            else if (!this.Desk_CollisionEnter_Enemy && !this.Desk_CollisionEnter_Player)
            {
                if (this.rig.velocity.z > 0f)
                {
                    this.gameCtrl.IllegalShot_Enemy = false;
                    this.gameCtrl.IllegalShot_Player = true;
                }
                else if (this.rig.velocity.z < 0f)
                {
                    this.gameCtrl.IllegalShot_Player = false;
                    this.gameCtrl.IllegalShot_Enemy = true;
                }
            }
            else if (this.Desk_CollisionEnter_Enemy)
            {
                if (this.rig.velocity.z < 0f)
                {
                    this.gameCtrl.IllegalShot_Player = false;
                    this.gameCtrl.IllegalShot_Enemy = true;
                }
            }
            else if (this.Desk_CollisionEnter_Player && this.rig.velocity.z > 0f)
            {
                this.gameCtrl.IllegalShot_Enemy = false;
                this.gameCtrl.IllegalShot_Player = true;
            }
            // The latch is set even when no flag changed, so later calls in the same rally do
            // nothing.
            this.flag_IllegalJudge = true;
        }
    }

    /// <summary>
    /// Awards the rally's point once and ends the rally. Contact with the enemy half scores for the
    /// player and contact with the player half scores for the enemy. With no contact, the
    /// IllegalShot flags from JudgeIllegal decide.
    /// </summary>
    public void AddScore()
    {
        MyLogUtils.log_stack("called  ====   BallController.AddScore");
        if (!this.flag_AddScore)
        {
            // When both scores are at least 10, points are awarded directly, even in the challenge
            // scene, with no revive or game-over check.
            if (this.gameCtrl.playerScore >= 10 && this.gameCtrl.enemyScore >= 10)
            {
                if (!this.Desk_CollisionEnter_Enemy && !this.Desk_CollisionEnter_Player)
                {
                    // If neither IllegalShot flag is set, no point is given, but the rally still
                    // ends below.
                    if (this.gameCtrl.IllegalShot_Player)
                    {
                        this.gameCtrl.addEnemyScore();
                    }
                    else if (this.gameCtrl.IllegalShot_Enemy)
                    {
                        this.gameCtrl.addPlayerScore();
                        this.audioCtrl.playWhichClip(AudioName.applauseSmall);
                    }
                }
                else if (this.Desk_CollisionEnter_Enemy)
                {
                    this.gameCtrl.addPlayerScore();
                    this.audioCtrl.playWhichClip(AudioName.applauseSmall);
                }
                else if (this.Desk_CollisionEnter_Player)
                {
                    this.gameCtrl.addEnemyScore();
                }
            }
            else if (!this.Desk_CollisionEnter_Enemy && !this.Desk_CollisionEnter_Player)
            {
                if (this.gameCtrl.IllegalShot_Player)
                {
                    // In the challenge scene the player's lost point ends the run. It moves to
                    // revive only when playerScore has reached REVIVE_SCORE and reviveOnce is
                    // true.
                    if (WhichScene.isChallengeScene())
                    {
                        if (this.gameCtrl.playerScore >= GameController.REVIVE_SCORE && this.gameCtrl.reviveOnce)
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
                        this.gameCtrl.addEnemyScore();
                    }
                }
                else if (this.gameCtrl.IllegalShot_Enemy)
                {
                    this.gameCtrl.addPlayerScore();
                    this.audioCtrl.playWhichClip(AudioName.applauseSmall);
                }
            }
            else if (this.Desk_CollisionEnter_Enemy)
            {
                this.gameCtrl.addPlayerScore();
                this.audioCtrl.playWhichClip(AudioName.applauseSmall);
            }
            else if (this.Desk_CollisionEnter_Player)
            {
                if (WhichScene.isChallengeScene())
                {
                    if (this.gameCtrl.playerScore >= GameController.REVIVE_SCORE && this.gameCtrl.reviveOnce)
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
                    this.gameCtrl.addEnemyScore();
                }
            }
            // Closing steps run on every path: the latch, stopping FixedUpdate, resetting the spin
            // UI and both spin modes, and ClearPingPong.
            this.flag_AddScore = true;
            this.flag_canWork = false;
            MonoSingleton<GameUIManager>.Instance.gamePanel.GetComponent<GamePanelCtrl>().resetSpin();
            this.gameCtrl.Player_SpinMode_On = false;
            this.gameCtrl.Enemy_SpinMode_On = false;
            this.gameCtrl.Player_SpinLabelShow = false;
            this.gameCtrl.Enemy_SpinLabelShow = false;
            this.gameCtrl.ClearPingPong();
        }
    }

    private void DisablePaddleTrigger()
    {
        MyLogUtils.log_stack("called  ====   BallController.DisablePaddleTrigger");
        // Turns off both paddle triggers. Each bounce then arms only the receiving paddle's
        // trigger.
        this.playerMoveCtrl.disableTrigger();
        this.enemyCtrl.disableTrigger();
    }

    private void EnablePlayerPaddleTrigger()
    {
        MyLogUtils.log_stack("called  ====   BallController.EnablePlayerPaddleTrigger");
        this.playerMoveCtrl.enableTrigger();
    }

    private void EnableEnemyPaddleTrigger()
    {
        MyLogUtils.log_stack("called  ====   BallController.EnableEnemyPaddleTrigger");
        this.enemyCtrl.enableTrigger();
    }

    /// <summary>
    /// Tapped Faqiu: the first bounce x is the ball's x plus the clamped value.
    /// </summary>
    public void changeStateToFaqiuDianji_Player(float value)
    {
        MyLogUtils.log_stack("called  ====   BallController.changeStateToFaqiuDianji_Player");
        this.state = BallState.FaqiuPlayer;
        BallController.Is_MoveUpDown = false;
        this.X_angle = value;
        MonoSingleton<GameUIManager>.Instance.isIncreasePlayer = true;
        this.AddForce_FaqiuPlayer(true);
    }

    /// <summary>
    /// Swiped Faqiu: the first bounce x is des.x. value is stored but this path does not use it for
    /// the target.
    /// </summary>
    public void changeStateToFaqiuHuadong_Player(Vector3 des, float value)
    {
        MyLogUtils.log_stack("called  ====   BallController.changeStateToFaqiuHuadong_Player");
        this.state = BallState.FaqiuPlayer;
        BallController.Is_MoveUpDown = false;
        this.desFingerMove = des;
        this.X_angle = value;
        MonoSingleton<GameUIManager>.Instance.isIncreasePlayer = true;
        this.AddForce_FaqiuPlayer(false);
    }

    private void AddForce_FaqiuPlayer(bool dianJI)
    {
        MyLogUtils.log_stack("called  ====   BallController.AddForce_FaqiuPlayer");
        // The ball leaves the kinematic bob here, so the velocity set next and the DuringMove
        // acceleration take effect.
        this.rig.isKinematic = false;
        float x = this.X_angle;
        // Limits the tap offset to ±0.2; for example, 0.35 becomes 0.2.
        x = Mathf.Clamp(x, -0.2f, 0.2f);
        if (dianJI)
        {
            this.KickBallFaqiu_Player(new Vector3(this.myTransform.position.x + x, tableTopY, Z_player_faqiu));
        }
        else
        {
            this.KickBallFaqiu_Player(new Vector3(this.desFingerMove.x, tableTopY, Z_player_faqiu));
        }
        // Marks the ball as moving toward the enemy, so enterPlayerSide takes the stage01 branch
        // at the first bounce.
        BallController.Move_dir_back = false;
        BallController.Move_dir_forward = true;
        if (GameData.vibrateOn)
        {
            Handheld.Vibrate();
        }
        this.audioCtrl.playWhichClip(AudioName.paddle);
        // Set last, so FixedUpdate adds spin only once the launch velocity is in place.
        this.state = BallState.DuringMove;
    }

    public void changeStateToFaqiu_Enemy()
    {
        MyLogUtils.log_stack("called  ====   BallController.changeStateToFaqiu_Enemy");
        this.state = BallState.FaqiuEnemy;
        BallController.Is_MoveUpDown = false;
        MonoSingleton<GameUIManager>.Instance.isIncreaseEnemy = true;
        this.AddForce_FaqiuEnemy();
    }

    private void AddForce_FaqiuEnemy()
    {
        MyLogUtils.log_stack("called  ====   BallController.AddForce_FaqiuEnemy");
        this.rig.isKinematic = false;
        // The offset window is 0.3 wide and shifts against the ball's x. At x = -0.9 it is [0,
        // 0.3], at x = 0 it is [-0.15, 0.15], and at x = 0.9 it is [-0.3, 0].
        this.During_jiqiu_Judge_x = UnityEngine.Random.Range((this.myTransform.position.x + 0.9f) * -0.15f / 0.9f, (this.myTransform.position.x + 0.9f) * -0.15f / 0.9f + 0.3f);
        this.KickBallFaqiu_Enemy(new Vector3(this.myTransform.position.x + this.During_jiqiu_Judge_x, tableTopY, Z_enemy_faqiu));
        BallController.Move_dir_forward = false;
        // Moving back makes enterEnemySide call stage01_Enemy at this first bounce.
        BallController.Move_dir_back = true;
        this.audioCtrl.playWhichClip(AudioName.paddle);
        this.state = BallState.DuringMove;
    }

    public void changeStateToAddForce_Player(Vector3 des)
    {
        MyLogUtils.log_stack("called  ====   BallController.changeStateToAddForce_Player");
        this.state = BallState.AddForcePlayer;
        this.desFingerMove = des;
        MonoSingleton<GameUIManager>.Instance.isIncreasePlayer = true;
        this.AddForce_JiqiuPlayer();
    }

    /// <summary>
    /// Player hit toward the finger point; a spin shot is chosen when Player_SpinMode_On is set.
    /// </summary>
    private void AddForce_JiqiuPlayer()
    {
        MyLogUtils.log_stack("called  ====   BallController.AddForce_JiqiuPlayer");
        // Clears the enemy spin mode, so enterPlayerSide will not use a spin bounce for this ball.
        this.gameCtrl.Enemy_SpinMode_On = false;
        this.targetPos = this._targetPos.SetTargetPos(this.desFingerMove.x, tableTopY, this.desFingerMove.z);
        if (this.gameCtrl.Player_SpinMode_On)
        {
            if (!this.trailRender.enabled)
            {
                this.trailRender.enabled = true;
            }
            this.flag_playerSpin = true;
            this.KickBallJiqiu_Spin_Player(this.targetPos, this.H_ji_highest);
            this.gameCtrl.playerSpinModeRest();
        }
        else
        {
            if (this.trailRender.enabled)
            {
                this.trailRender.enabled = false;
            }
            // spin persists across kicks, so a plain hit must zero its x or FixedUpdate would
            // still curve the ball.
            this.spin.x = 0f;
            this.flag_playerSpin = false;
            this.KickBallJiqiu_Player(this.targetPos, this.H_ji_highest);
        }
        BallController.Move_dir_back = false;
        BallController.Move_dir_forward = true;
        if (GameData.vibrateOn)
        {
            Handheld.Vibrate();
        }
        this.audioCtrl.playWhichClip(AudioName.paddle);
        this.state = BallState.DuringMove;
    }

    public void changeStateToAddForce_Enemy()
    {
        MyLogUtils.log_stack("called  ====   BallController.changeStateToAddForce_Enemy");
        this.state = BallState.AddForceEnemy;
        MonoSingleton<GameUIManager>.Instance.isIncreaseEnemy = true;
        this.AddForce_JiqiuEnemy();
    }

    private void AddForce_JiqiuEnemy()
    {
        MyLogUtils.log_stack("called  ====   BallController.AddForce_JiqiuEnemy");
        // Random target x between minBase and -minBase; for example, at level 0 the bounds are
        // -0.6 and 0.6.
        this.During_jiqiu_Judge_x = MathUtil.RandomNum(this.minBase, -this.minBase);
        this.targetPos = this._targetPos.SetTargetPos(this.During_jiqiu_Judge_x, tableTopY, this.Z_player);
        BallController.Move_dir_forward = false;
        BallController.Move_dir_back = true;
        // The enemy spins only when changeEnemySpinState returns true. The trail is shown only for
        // spin shots.
        if (this.gameCtrl.changeEnemySpinState())
        {
            if (!this.trailRender.enabled)
            {
                this.trailRender.enabled = true;
            }
            this.KickBallJiqiu_Spin_Enemy(this.targetPos, this.H_ji_highest);
        }
        else
        {
            if (this.trailRender.enabled)
            {
                this.trailRender.enabled = false;
            }
            this.spin.x = 0f;
            this.KickBallJiqiu_Enemy(this.targetPos, this.H_ji_highest);
        }
        this.audioCtrl.playWhichClip(AudioName.paddle);
        this.state = BallState.DuringMove;
    }

    /// <summary>
    /// Sets the physics for the current gameLevel. Each level raises g, the hit apex and the enemy
    /// z, and lowers the player z. Any other level keeps the previous g, which starts at 0.
    /// </summary>
    private void resteValue()
    {
        MyLogUtils.log_stack("called  ====   BallController.resteValue");
        this.H_ji_highest = 1.7f;
        this.Z_enemy = 1.1f;
        this.Z_player = 0.15f;
        switch (GameData.gameLevel)
        {
            case 0:
                this.g = 9.3195f;
                break;
            case 1:
                this.g = 13.734f;
                this.H_ji_highest += 0.08f;
                this.Z_enemy += 0.06f;
                this.Z_player -= 0.1f;
                break;
            case 2:
                this.g = 17.658f;
                this.H_ji_highest += 0.15f;
                this.Z_enemy += 0.12f;
                this.Z_player -= 0.2f;
                break;
        }
        this.spin.x = 0f;
        this.spin.y = -this.g;
        // At level 0: 2·(1.5 − 1.25 − 0.03) / 9.3195 = 0.0472, so t_faqiuHeight is about 0.217 s.
        this.t_faqiuHeight = Mathf.Sqrt(2f * (this.H_faqiu_hight - tableTopY - ballRadius) / this.g);
        // At level 0: 2·0.42 / 9.3195 gives about 0.300 s. At level 2: 2·0.57 / 17.658 gives about
        // 0.254 s.
        this.t_jiqiuHeight = Mathf.Sqrt(2f * (this.H_ji_highest - tableTopY - ballRadius) / this.g);
        this.h = 0f;
        this.t = 0f;
        this.Sx = 0f;
        this.Sz = 0f;
        this.Vx_spin = 0f;
        this.t_Total = 0f;
    }

    /// <summary>
    /// Challenge difficulty grows linearly with playerScore and caps at 50 points.
    /// </summary>
    private void _challengResetValue()
    {
        MyLogUtils.log_stack("called  ====   BallController._challengResetValue");
        // At score 25 the factor is 0.5, giving g 13.489, apex 1.775, Z_enemy 1.16 and Z_player
        // 0.05. At 50 or more these reach the level 2 values of 17.658, 1.85, 1.22 and -0.05.
        this.g = 9.32f + Mathf.Clamp01(this.gameCtrl.playerScore * 0.02f) * 8.338f;
        this.H_ji_highest = 1.7f + Mathf.Clamp01(this.gameCtrl.playerScore * 0.02f) * 0.15f;
        this.Z_enemy = 1.1f + Mathf.Clamp01(this.gameCtrl.playerScore * 0.02f) * 0.12f;
        this.Z_player = 0.15f - Mathf.Clamp01(this.gameCtrl.playerScore * 0.02f) * 0.2f;
        this.spin.x = 0f;
        this.spin.y = -this.g;
        this.t_faqiuHeight = Mathf.Sqrt(2f * (this.H_faqiu_hight - tableTopY - ballRadius) / this.g);
        this.t_jiqiuHeight = Mathf.Sqrt(2f * (this.H_ji_highest - tableTopY - ballRadius) / this.g);
        this.h = 0f;
        this.t = 0f;
        this.Sx = 0f;
        this.Sz = 0f;
        this.Vx_spin = 0f;
        this.t_Total = 0f;
        // minBase moves from -0.6 to -0.7 at 0.002 per point, so it reaches -0.7 at score 50.
        this.minBase = -0.6f - Mathf.Clamp(this.gameCtrl.playerScore * 0.002f, 0f, 0.1f);
    }

    private void KickBallFaqiu_Player(Vector3 desPos)
    {
        MyLogUtils.log_stack("called  ====   BallController.KickBallFaqiu_Player");
        // The look target is at the ball's own height, so LookAt only turns the ball about y. Its
        // forward then points along the ground track that the enter*Side methods extend.
        this.myTransform.LookAt(this._lookTarget.SetTargetPos(desPos.x, this.myTransform.position.y, desPos.z));
        this.h = this.myTransform.position.y - tableTopY;
        // The ball is dropped with no vertical speed. From y 1.45, h is 0.2 and t is about 0.207
        // s, so a ball 0.8 behind z = 0 needs Vz of about 3.86.
        this.t = Mathf.Sqrt(2f * this.h / this.g);
        this.Sx = desPos.x - this.myTransform.position.x;
        this.Vx = this.Sx / this.t;
        this.Sz = desPos.z - this.myTransform.position.z;
        this.Vz = this.Sz / this.t;
        this.rig.velocity = this.velocity.SetVel(this.Vx, 0f, this.Vz);
    }

    /// <summary>
    /// Second arc of the player's Faqiu, after its first bounce. It keeps Vx from the drop, rises
    /// to the Faqiu apex and lands at z = Z_enemy_faqiu.
    /// </summary>
    private void KickBallToDes_stage01_Player(Vector3 desPos, float highestY)
    {
        MyLogUtils.log_stack("called  ====   BallController.KickBallToDes_stage01_Player");
        this.myTransform.LookAt(this._lookTarget.SetTargetPos(desPos.x, this.myTransform.position.y, desPos.z));
        // Scales the segment from the ball to desPos so that its z ends at 1.2. From z 0 toward a
        // point at z 2, the factor is 0.6, and x is scaled by the same factor.
        this.reTargetDes = (Z_enemy_faqiu - this.myTransform.position.z) / (desPos.z - this.myTransform.position.z);
        desPos = this.myTransform.position + this.reTargetDes * (desPos - this.myTransform.position);
        this.Sz = desPos.z - this.myTransform.position.z;
        // The rise and fall take the same time, so the flight lasts 2·t_faqiuHeight. With Sz 1.2
        // that gives Vz of about 2.76, and Vy of about 2.03 rises 0.22.
        this.Vz = this.Sz / (2f * this.t_faqiuHeight);
        this.Vy = this.g * this.t_faqiuHeight;
        this.rig.velocity = this.velocity.SetVel(this.Vx, this.Vy, this.Vz);
        // Predicts the x where the ball crosses z = 2, assuming constant Vx; for example, from z 0
        // that is x + 0.724·Vx.
        this.enemyCtrl.setDes(this.myTransform.position.x + this.Vx * (2f - this.myTransform.position.z) / this.Vz);
    }

    private void KickBallToDes_stage02_Player(Vector3 desPos, float highestY)
    {
        MyLogUtils.log_stack("called  ====   BallController.KickBallToDes_stage02_Player");
        this.myTransform.LookAt(this._lookTarget.SetTargetPos(desPos.x, this.myTransform.position.y, desPos.z));
        // Reapplies the stored Vx, Vy and Vz exactly as earlier kicks left them; nothing is
        // recomputed here.
        this.rig.velocity = this.velocity.SetVel(this.Vx, this.Vy, this.Vz);
    }

    private void KickBallJiqiu_Player(Vector3 desPos, float highestY)
    {
        MyLogUtils.log_stack("called  ====   BallController.KickBallJiqiu_Player");
        this.myTransform.LookAt(this._lookTarget.SetTargetPos(desPos.x, this.myTransform.position.y, desPos.z));
        // When the ball is below the hit apex, it is thrown up to the apex in time t and then
        // falls for t_jiqiuHeight. Otherwise it is dropped from its current height with zero
        // vertical speed.
        this.h = highestY - this.myTransform.position.y;
        if (this.h > 0f)
        {
            this.t = Mathf.Sqrt(2f * this.h / this.g);
            this.Sx = desPos.x - this.myTransform.position.x;
            this.Sz = desPos.z - this.myTransform.position.z;
            // From y 1.3 at level 0: t is 0.293 and the total is 0.593 s, so Sz 1.0 gives Vz of
            // about 1.69 and Vy = g·t of about 2.73.
            this.Vx = this.Sx / (this.t + this.t_jiqiuHeight);
            this.Vz = this.Sz / (this.t + this.t_jiqiuHeight);
            this.rig.velocity = this.velocity.SetVel(this.Vx, this.g * this.t, this.Vz);
        }
        else
        {
            this.t = Mathf.Sqrt(2f * (this.myTransform.position.y - tableTopY) / this.g);
            this.Sx = desPos.x - this.myTransform.position.x;
            this.Sz = desPos.z - this.myTransform.position.z;
            this.Vx = this.Sx / this.t;
            this.Vz = this.Sz / this.t;
            this.rig.velocity = this.velocity.SetVel(this.Vx, 0f, this.Vz);
        }
        // Time to reach z = 2, used to tell the enemy controller where to move.
        this.t_Total = (2f - this.myTransform.position.z) / this.Vz;
        this.enemyCtrl.setDes(this.myTransform.position.x + this.Vx * this.t_Total);
    }

    /// <summary>
    /// Spin hit: the ball leaves with zero x speed, and the sideways offset comes from the constant
    /// acceleration spin.x that FixedUpdate applies. From s = a·T²/2, a = 2·Sx/T².
    /// </summary>
    private void KickBallJiqiu_Spin_Player(Vector3 desPos, float highestY)
    {
        MyLogUtils.log_stack("called  ====   BallController.KickBallJiqiu_Spin_Player");
        this.h = highestY - this.myTransform.position.y;
        if (this.h > 0f)
        {
            this.t = Mathf.Sqrt(2f * this.h / this.g);
            this.Sx = desPos.x - this.myTransform.position.x;
            this.Vx = this.Sx / (this.t + this.t_jiqiuHeight);
            // With Sx 0.3 and T 0.593, spin.x is about 1.71 and Vx_spin is about 1.01.
            this.spin.x = 2f * this.Sx / Mathf.Pow(this.t + this.t_jiqiuHeight, 2f);
            // Magnitudes are forced into the 1 to 4.5 range. Sx = 0 falls in the non-negative
            // branch, so spin.x becomes 1 and the ball still curves.
            if (this.spin.x >= 0f)
            {
                this.spin.x = Mathf.Clamp(this.spin.x, 1f, 4.5f);
            }
            else
            {
                this.spin.x = Mathf.Clamp(this.spin.x, -4.5f, -1f);
            }
            this.Vx_spin = this.spin.x * (this.t + this.t_jiqiuHeight);
            this.Sz = desPos.z - this.myTransform.position.z;
            this.Vz = this.Sz / (this.t + this.t_jiqiuHeight);
            this.rig.velocity = this.velocity.SetVel(0f, this.g * this.t, this.Vz);
        }
        else
        {
            this.t = Mathf.Sqrt(2f * (this.myTransform.position.y - tableTopY) / this.g);
            this.Sx = desPos.x - this.myTransform.position.x;
            this.spin.x = 2f * this.Sx / Mathf.Pow(this.t, 2f);
            if (this.spin.x >= 0f)
            {
                this.spin.x = Mathf.Clamp(this.spin.x, 1f, 4.5f);
            }
            else
            {
                this.spin.x = Mathf.Clamp(this.spin.x, -4.5f, -1f);
            }
            this.Vx_spin = this.spin.x * this.t;
            this.Sz = desPos.z - this.myTransform.position.z;
            this.Vz = this.Sz / this.t;
            this.rig.velocity = this.velocity.SetVel(0f, 0f, this.Vz);
        }
        this.myTransform.LookAt(this._lookTarget.SetTargetPos(this.Vx, this.myTransform.position.y, this.Vz));
        this.t_Total = (2f - this.myTransform.position.z) / this.Vz;
        // The enemy's predicted x uses only the spin displacement spin.x·t²/2 at the time of
        // reaching z = 2.
        this.enemyCtrl.setDes(this.myTransform.position.x + this.spin.x * this.t_Total * this.t_Total / 2f);
    }

    private void KickBallToDes_spin_Player(Vector3 desPos, float highestY)
    {
        MyLogUtils.log_stack("called  ====   BallController.KickBallToDes_spin_Player");
        this.myTransform.LookAt(this._lookTarget.SetTargetPos(desPos.x, this.myTransform.position.y, desPos.z));
        // Bounces on with the sideways speed reached by the curve, the Faqiu apex rise and the
        // stored Vz.
        this.rig.velocity = this.velocity.SetVel(this.Vx_spin, this.g * this.t_faqiuHeight, this.Vz);
    }

    /// <summary>
    /// Same drop solution as KickBallFaqiu_Player, aimed at the enemy's first-bounce point.
    /// </summary>
    private void KickBallFaqiu_Enemy(Vector3 desPos)
    {
        MyLogUtils.log_stack("called  ====   BallController.KickBallFaqiu_Enemy");
        this.myTransform.LookAt(this._lookTarget.SetTargetPos(desPos.x, this.myTransform.position.y, desPos.z));
        this.h = this.myTransform.position.y - tableTopY;
        this.t = Mathf.Sqrt(2f * this.h / this.g);
        this.Sx = desPos.x - this.myTransform.position.x;
        this.Vx = this.Sx / this.t;
        this.Sz = desPos.z - this.myTransform.position.z;
        this.Vz = this.Sz / this.t;
        this.rig.velocity = this.velocity.SetVel(this.Vx, 0f, this.Vz);
    }

    /// <summary>
    /// Second arc of the enemy's Faqiu. It is rescaled to end at z = 0 on the player's half and
    /// uses the same rise and fall timing as the player's version, with no enemy prediction.
    /// </summary>
    private void KickBallToDes_stage01_Enemy(Vector3 desPos, float highestY)
    {
        MyLogUtils.log_stack("called  ====   BallController.KickBallToDes_stage01_Enemy");
        this.myTransform.LookAt(this._lookTarget.SetTargetPos(desPos.x, this.myTransform.position.y, desPos.z));
        this.reTargetDes = (Z_player_faqiu - this.myTransform.position.z) / (desPos.z - this.myTransform.position.z);
        desPos = this.myTransform.position + this.reTargetDes * (desPos - this.myTransform.position);
        this.Sz = desPos.z - this.myTransform.position.z;
        this.Vz = this.Sz / (2f * this.t_faqiuHeight);
        this.Vy = this.g * this.t_faqiuHeight;
        this.rig.velocity = this.velocity.SetVel(this.Vx, this.Vy, this.Vz);
    }

    private void KickBallToDes_stage02_Enemy(Vector3 desPos, float highestY)
    {
        MyLogUtils.log_stack("called  ====   BallController.KickBallToDes_stage02_Enemy");
        this.myTransform.LookAt(this._lookTarget.SetTargetPos(desPos.x, this.myTransform.position.y, desPos.z));
        this.rig.velocity = this.velocity.SetVel(this.Vx, this.Vy, this.Vz);
    }

    /// <summary>
    /// Same ballistic solution as KickBallJiqiu_Player, without the z = 2 prediction.
    /// </summary>
    private void KickBallJiqiu_Enemy(Vector3 desPos, float highestY)
    {
        MyLogUtils.log_stack("called  ====   BallController.KickBallJiqiu_Enemy");
        this.myTransform.LookAt(this._lookTarget.SetTargetPos(desPos.x, this.myTransform.position.y, desPos.z));
        this.h = highestY - this.myTransform.position.y;
        if (this.h > 0f)
        {
            this.t = Mathf.Sqrt(2f * this.h / this.g);
            this.Sx = desPos.x - this.myTransform.position.x;
            this.Sz = desPos.z - this.myTransform.position.z;
            this.Vx = this.Sx / (this.t + this.t_jiqiuHeight);
            this.Vz = this.Sz / (this.t + this.t_jiqiuHeight);
            this.rig.velocity = this.velocity.SetVel(this.Vx, this.g * this.t, this.Vz);
        }
        else
        {
            this.t = Mathf.Sqrt(2f * (this.myTransform.position.y - tableTopY) / this.g);
            this.Sx = desPos.x - this.myTransform.position.x;
            this.Sz = desPos.z - this.myTransform.position.z;
            this.Vx = this.Sx / this.t;
            this.Vz = this.Sz / this.t;
            this.rig.velocity = this.velocity.SetVel(this.Vx, 0f, this.Vz);
        }
    }

    /// <summary>
    /// Unlike the player spin shot, this one launches with Vx and uses spin.x to bend the ball back
    /// against it.
    /// </summary>
    private void KickBallJiqiu_Spin_Enemy(Vector3 desPos, float highestY)
    {
        MyLogUtils.log_stack("called  ====   BallController.KickBallJiqiu_Spin_Enemy");
        this.h = highestY - this.myTransform.position.y;
        if (this.h > 0f)
        {
            this.t = Mathf.Sqrt(2f * this.h / this.g);
            this.Sx = desPos.x - this.myTransform.position.x;
            this.Vx = this.Sx / (this.t + this.t_jiqiuHeight);
            this.t_Total = this.t + this.t_jiqiuHeight;
            // Unclamped, spin.x = -2·Vx/T makes the sideways travel Vx·T + spin.x·T²/2 equal zero
            // at time T, and Vx_spin equals -Vx.
            this.spin.x = -(this.Vx / (this.t_Total * 0.5f));
            float absSpinX = Mathf.Abs(this.spin.x);
            // Both checks use the magnitude from before clamping. With Vx 0.6 and T 0.6, spin.x is
            // -2, which is raised to -2.5, so Vx_spin is 0.6 − 1.5 = -0.9. When Vx is zero,
            // Mathf.Sign gives +1, so spin.x becomes 2.5.
            if (absSpinX <= 2.5f)
            {
                this.spin.x = Mathf.Sign(this.spin.x) * 2.5f;
            }
            if (absSpinX >= 4.5f)
            {
                this.spin.x = Mathf.Sign(this.spin.x) * 4.5f;
            }
            this.Vx_spin = this.Vx + this.spin.x * this.t_Total;
            this.Sz = desPos.z - this.myTransform.position.z;
            this.Vz = this.Sz / (this.t + this.t_jiqiuHeight);
            this.rig.velocity = this.velocity.SetVel(this.Vx, this.g * this.t, this.Vz);
        }
        else
        {
            this.t = Mathf.Sqrt(2f * (this.myTransform.position.y - tableTopY) / this.g);
            this.Sx = desPos.x - this.myTransform.position.x;
            this.Vx = this.Sx / this.t;
            this.t_Total = this.t;
            this.spin.x = -(this.Vx / (this.t_Total * 0.5f));
            float absSpinX = Mathf.Abs(this.spin.x);
            if (absSpinX <= 2.5f)
            {
                this.spin.x = Mathf.Sign(this.spin.x) * 2.5f;
            }
            if (absSpinX >= 4.5f)
            {
                this.spin.x = Mathf.Sign(this.spin.x) * 4.5f;
            }
            this.Vx_spin = this.Vx + this.spin.x * this.t_Total;
            this.Sz = desPos.z - this.myTransform.position.z;
            this.Vz = this.Sz / this.t;
            this.rig.velocity = this.velocity.SetVel(this.Vx, 0f, this.Vz);
        }
        this.myTransform.LookAt(this._lookTarget.SetTargetPos(this.Vx, this.myTransform.position.y, this.Vz));
    }

    private void KickBallToDes_spin_Enemy(Vector3 desPos, float highestY)
    {
        MyLogUtils.log_stack("called  ====   BallController.KickBallToDes_spin_Enemy");
        this.myTransform.LookAt(this._lookTarget.SetTargetPos(desPos.x, this.myTransform.position.y, desPos.z));
        // Bounces on with the sideways speed at the bounce, the Faqiu apex rise and the stored Vz.
        this.rig.velocity = this.velocity.SetVel(this.Vx_spin, this.g * this.t_faqiuHeight, this.Vz);
    }
}
