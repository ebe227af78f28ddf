/*
 * Drives the classic match through HostRun and checks what the game does at each step. Tests
 * either pass fixed chunks and check each chunk's printed output, or pass a lazy iterator: the
 * host pulls one line at a time, so code between two yields runs after the previous command and
 * can read live objects such as GameController.instance or the BallController flags. Results found
 * inside an iterator go into captured locals, which are asserted only after Run returns. Serve,
 * PlayUntil and WinFromTen build point play on the Match helpers. Some tests boot the engine on
 * the run's folder first so that settings saved there are read by the run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 5-8: classic set-up, match play, match end, pause; and the rules the match rests on.
public class MatchTests
{
    /// <summary>
    /// Reuses the menu tests' check: a path counts only when some output line starts with that
    /// exact path and a space, so a child's line such as "Canvas/GamePanel/PlayerInfoBG ..." does
    /// not make "Canvas/GamePanel" count as shown.
    /// </summary>
    static bool Shown(string output, string path) => MenuTests.Shown(output, path);

    /// <summary>
    /// Serves from paddle x: touch at the paddle row z -0.74, hold 1.5 s, lift, touch forward at z
    /// -0.3, lift. RallyAgainstTheAi runs the same steps and finds the ball moving forward right
    /// after that second touch, before its release.
    /// </summary>
    static IEnumerable<string> Serve(float x)
    {
        yield return Match.Touch(x, -0.74f);
        yield return "wait 1.5";
        yield return "release";
        yield return Match.Touch(x, -0.3f);
        yield return "release";
    }

    [Fact]
    public void ClassicSetUpSavesTheChoicesRefusesALockedOpponentAndLoadsTheMatch()
    {
        // Five chunks give five outputs: o[0] the start-up wait, o[1] Normal level and own country
        // 4, o[2] Escape back to the own-country panel, o[3] own country 4 again and the locked
        // opponent 2, o[4] the unlocked opponent 1.
        string[] o = new HostRun().Run("-nolog", "wait 3.2",
            "send Canvas/MainPanel onStartBtnClk\nsend Canvas/LevelPanel onNormalBtnClk\nsend Canvas/PlayerCountryPanel onCountryBtnClk 4\nwait 0.4\nshow Canvas\nprefs",
            "key Escape\nwait 0.4\nshow Canvas",
            "send Canvas/PlayerCountryPanel onCountryBtnClk 4\nsend Canvas/EnemyCountryPanel onCountryBtnClk 2\nwait 0.1\nshow Canvas\nprefs",
            "send Canvas/EnemyCountryPanel onCountryBtnClk 1\nwait 0.1\nshow Canvas/GamePanel\nprefs");
        Assert.True(Shown(o[1], "Canvas/EnemyCountryPanel") && !Shown(o[1], "Canvas/PlayerCountryPanel") && !Shown(o[1], "Canvas/TitleImg"));
        // Opponent 2 already shows greyed, with its Lock child, on the first visit; the grey value
        // is compared as printed.
        Assert.Contains("Canvas/EnemyCountryPanel/Country2 (0.00, 0.00) fill=1.00 alpha=1.00 grey=0.52", o[1]);
        Assert.True(Shown(o[1], "Canvas/EnemyCountryPanel/Country2/Lock"));
        // Normal is index 1 of the level buttons, so gameLevel is 1, and ownCountry is saved as
        // soon as it is clicked, before any opponent is chosen.
        Assert.Contains("PingPong_gameLevel=1\nPingPong_ownCountry=4", o[1]);
        Assert.True(Shown(o[2], "Canvas/PlayerCountryPanel") && !Shown(o[2], "Canvas/EnemyCountryPanel"));
        // Clicking the locked opponent 2 leaves the enemy panel up with no load panel, and writes
        // no oppCountry key.
        Assert.True(Shown(o[3], "Canvas/EnemyCountryPanel") && !Shown(o[3], "Canvas/LoadPanel"));
        Assert.DoesNotContain("oppCountry", o[3]);
        // Only the unlocked opponent 1 saves oppCountry and loads the English classic scene, whose
        // two flags use sprites flag4 and flag1 from the two choices.
        Assert.Contains("scene SCENE_CLASSIC_EN", o[4]);
        Assert.Contains("PlayerCountry (-100.00, 0.00) fill=1.00 alpha=1.00 sprite=flag4", o[4]);
        Assert.Contains("EnemyCountry (-100.00, 0.00) fill=1.00 alpha=1.00 sprite=flag1", o[4]);
        Assert.Contains("PingPong_oppCountry=1", o[4]);
        // With the host's default screen PlayerInfoBG sits at x 0; the next test gives a 2340×1080
        // screen and expects x 50.
        Assert.Contains("Canvas/GamePanel/PlayerInfoBG (0.00, 300.00)", o[4]);
    }

    [Fact]
    public void TheGamePanelLaysOutForTheScreenGivenToTheHost()
    {
        // Set-up and show are joined into one chunk, so o[0] holds everything printed.
        string[] o = new HostRun().Run("-nolog -screen-width 2340 -screen-height 1080", string.Join("\n", Match.ToClassic()) + "\nshow Canvas/GamePanel");
        Assert.Contains("Canvas/GamePanel/PlayerInfoBG (50.00, 300.00)", o[0]);
    }

    [Fact]
    public void RallyAgainstTheAi()
    {
        // Captured by Script, filled in between yields and asserted after the run; a read placed
        // after a yield sees the state left by the command yielded just before it.
        int aiScoreAfterMiss = -1;
        bool bobbing = false, paddleMoved = false, served = false, playerReturned = false, serviceChanged = false, aiServed = false;
        float enemyXAtHit = 0, playerSpin = 0, enemySpin = 0;
        IEnumerable<string> Script()
        {
            foreach (string line in Match.ToClassic()) yield return line;
            GameController gc = GameController.instance;
            Vector3 b0 = Match.Ball;
            yield return "wait 0.1";
            // Bobbing: the height changed within 0.1 s while z stayed within 0.01 of -0.6, so the
            // ball moves up and down in place before the serve.
            bobbing = b0.y != Match.Ball.y && Mathf.Abs(Match.Ball.z + 0.6f) < 0.01f;
            yield return Match.Touch(0.3f, -0.74f);
            // Read once the touch line has been consumed: the paddle's x must be within 0.05 of
            // the touched 0.3.
            paddleMoved = Mathf.Abs(Match.Player.x - 0.3f) < 0.05f;
            yield return "wait 1.5";
            yield return "release";
            yield return Match.Touch(0.3f, -0.3f);
            // Read before the release line, right after the forward touch.
            served = BallController.Move_dir_forward;
            yield return "release";
            // Waits, at most 1200 frames of 0.0167 s, for the AI's return; since the serve came
            // from x 0.3, an AI paddle past x 0.15 at that moment shows it moved toward the ball.
            foreach (string l in Match.WaitUntil(() => BallController.Move_dir_back)) yield return l;
            enemyXAtHit = Match.Enemy.x;
            yield return "wait 0.1";
            // Both spin bars are read 0.1 s after the AI's hit and must each be above zero.
            Transform panel = MonoSingleton<GameUIManager>.Instance.gamePanel;
            playerSpin = panel.Find("PlayerInfoBG/PlayerSpin").GetComponent<Image>().fillAmount;
            enemySpin = panel.Find("EnemyInfoBG/EnemySpin").GetComponent<Image>().fillAmount;
            // The player makes no return, so the first point must go to the AI, giving enemyScore
            // 1.
            foreach (string l in Match.WaitUntil(() => gc.enemyScore + gc.playerScore == 1)) yield return l;
            aiScoreAfterMiss = gc.enemyScore;

            // Second point: serve from the centre, wait for the AI's return, then keep the paddle
            // in the ball's path until the ball heads forward again.
            yield return "wait 1";
            foreach (string l in Serve(0)) yield return l;
            foreach (string l in Match.WaitUntil(() => BallController.Move_dir_back)) yield return l;
            foreach (string l in Match.Follow(() => BallController.Move_dir_forward)) yield return l;
            playerReturned = BallController.Move_dir_forward;
            yield return "release";
            // After two points the serve passes to the AI (enemy_order set, player_order clear),
            // and the AI must send the ball back within 300 frames.
            foreach (string l in Match.WaitUntil(() => gc.enemyScore + gc.playerScore == 2)) yield return l;
            serviceChanged = gc.enemy_order && !gc.player_order;
            foreach (string l in Match.WaitUntil(() => BallController.Move_dir_back, 300)) yield return l;
            aiServed = BallController.Move_dir_back;
        }
        // Only the flags matter here, so the printed output is dropped.
        new HostRun().Run("-nolog", Script());
        Assert.True(bobbing);
        Assert.True(paddleMoved);
        Assert.True(served);
        Assert.True(enemyXAtHit > 0.15f, "the AI paddle moves to the ball");
        Assert.True(playerSpin > 0 && enemySpin > 0);
        Assert.Equal(1, aiScoreAfterMiss);
        Assert.True(playerReturned);
        Assert.True(serviceChanged);
        Assert.True(aiServed);
    }

    [Fact]
    public void ASwipeForwardFromBehindTheBallServes()
    {
        // before starts true and served false, so each assertion also fails if the script ends
        // before its read.
        bool before = true, served = false;
        IEnumerable<string> Script()
        {
            foreach (string line in Match.ToClassic()) yield return line;
            // Touch at the paddle row, drag slightly forward and right with trailing value 0.3,
            // then drag far forward with 0.1; the ball must not be moving forward after the first
            // drag and must be moving, in DuringMove, after the second.
            yield return Match.Touch(0, -0.74f);
            yield return Match.Touch(0.05f, -0.7f).Replace("touch", "drag") + " 0.3";
            before = BallController.Move_dir_forward;
            yield return Match.Touch(0.05f, -0.3f).Replace("touch", "drag") + " 0.1";
            served = BallController.Move_dir_forward && BallController.instance.state == BallState.DuringMove;
        }
        new HostRun().Run("-nolog", Script());
        Assert.False(before);
        Assert.True(served);
    }

    [Fact]
    public void SpinFollowCameraShadowAndCombinedTable()
    {
        // Boots the engine on the run's own folder first so that saveFollowCamera writes where the
        // run reads, and the match starts with the camera following.
        HostRun host = new HostRun();
        EngineHost.Boot(host.Folder, false);
        GameData.saveFollowCamera(true);
        bool combined = false, shadowFollows = false, cameraFollows = false, spinOn = false, flagShown = false;
        IEnumerable<string> Script()
        {
            foreach (string line in Match.ToClassic()) yield return line;
            GameObject table = GameObject.Find("Table");
            // The table counts as combined when its TableTop child is gone and its renderer holds
            // three materials; both combiner components must also pass CombinesInPlace.
            combined = table.transform.Find("TableTop") == null && table.GetComponent<MeshRenderer>().sharedMaterials.Length == 3;
            combined &= CombinesInPlace(go => go.AddComponent<ComBineModel>()) && CombinesInPlace(go => go.AddComponent<CombineMeshRender>().CombineMesh());
            GameController gc = GameController.instance;
            GameUIManager ui = MonoSingleton<GameUIManager>.Instance;
            // Up to six points, until the player's spin bar is full; each waits for the bobbing
            // ball on the player's serve, serves from x 0.4 and samples shadow and camera 0.4 s
            // later, so one point meeting each check is enough (|=).
            for (int point = 0; point < 6 && !ui.isPlayerSpin; point++)
            {
                foreach (string l in Match.WaitUntil(() => BallController.Is_MoveUpDown && gc.player_order)) yield return l;
                yield return "wait 1";
                foreach (string l in Serve(0.4f)) yield return l;
                yield return "wait 0.4";
                Vector3 ball = Match.Ball, shadow = GameObject.Find("Shadow").transform.position;
                // The shadow must share the ball's x exactly and sit at height 1.25; the camera
                // must have moved past x 0.05 toward the off-centre serve.
                shadowFollows |= shadow.x == ball.x && shadow.y == 1.25f;
                cameraFollows |= Camera.main.transform.position.x > 0.05f;
                int points = gc.playerScore + gc.enemyScore;
                // Keeps returning until the spin bar fills or a point is scored, at most 900
                // frames.
                foreach (string l in Match.Follow(() => ui.isPlayerSpin || gc.playerScore + gc.enemyScore > points, 900)) yield return l;
            }
            // With the spin bar full: lift, tap at the paddle row, lift and touch again; after
            // that second touch spin mode must be on and SpinFlag active.
            yield return "release";
            yield return Match.Touch(0, -0.74f);
            yield return "release";
            yield return Match.Touch(0, -0.74f);
            spinOn = gc.Player_SpinMode_On;
            flagShown = ui.gamePanel.Find("PlayerInfoBG/PlayerSpin/SpinFlag").gameObject.activeSelf;
        }
        host.Run("-nolog", Script());
        Assert.True(combined);
        Assert.True(shadowFollows);
        Assert.True(cameraFollows);
        Assert.True(spinOn);
        Assert.True(flagShown);
    }

    // An object away from the origin with a mesh of its own keeps it, and its child's mesh lands where the child stood.
    static bool CombinesInPlace(System.Action<GameObject> combine)
    {
        // Root at (1, 2, 3) and child at (1, 2, 4): the child is one unit along z from the root,
        // which is the offset its combined entry must carry.
        GameObject root = new GameObject("Combined"), child = new GameObject("Part");
        root.transform.position = new Vector3(1, 2, 3);
        child.transform.parent = root.transform;
        child.transform.position = new Vector3(1, 2, 4);
        root.AddComponent<MeshFilter>().mesh = new Mesh();
        Mesh part = child.AddComponent<MeshFilter>().mesh = new Mesh();
        combine(root);
        // The root must survive (Unity's bool test), the child must be destroyed (it compares
        // equal to null), and the root mesh's combined field, read by reflection, must hold the
        // child's mesh with transform position Vector3.forward, i.e. (0, 0, 1).
        return root && child == null && System.Array.Exists((CombineInstance[])Match.Field(root.GetComponent<MeshFilter>().mesh, "combined"),
            i => i.mesh == part && i.transform.position == Vector3.forward);
    }

    // Plays the points until the condition holds, serving on the player's turns without returning.
    static IEnumerable<string> PlayUntil(System.Func<bool> done)
    {
        GameController gc = GameController.instance;
        // At most 1500 steps: it serves only when the ball bobs on the player's turn with no
        // warning up and the state inGame, otherwise it waits 0.05 s. It never returns a ball, so
        // points fall to the AI unless the AI's collider is off.
        for (int i = 0; i < 1500 && !done(); i++)
        {
            if (BallController.Is_MoveUpDown && gc.player_order && !MonoSingleton<GameUIManager>.Instance.isShowWarning && GameState.state == GameState.State.inGame)
                foreach (string l in Serve(0)) yield return l;
            else yield return "wait 0.05";
        }
    }

    /// <summary>
    /// GameObject.Find skips inactive objects, so this is true only for an active object.
    /// </summary>
    static bool Active(string path) => GameObject.Find(path) != null;

    [Fact]
    public void LosingShowsTheOverPanel()
    {
        bool over = false, paddlesAway = false;
        IEnumerable<string> Script()
        {
            foreach (string line in Match.ToClassic()) yield return line;
            // Setting enemyScore to 10 leaves one lost point to end the match at 11, with the
            // state back to empty.
            GameController.instance.enemyScore = 10;
            foreach (string l in PlayUntil(() => Active("Canvas/OverPanel"))) yield return l;
            over = GameState.state == GameState.State.empty && GameController.instance.enemyScore == 11;
            // Both paddles must end up above y 1000.
            paddlesAway = Match.Player.y > 1000 && Match.Enemy.y > 1000;
        }
        HostRun host = new HostRun();
        // Empty arguments (no -nolog) let Player.log be written; the checks read only the part
        // after the last OverPanelCtrl.OnEnable line, and if that line is absent LastIndexOf gives
        // -1 and Substring throws.
        host.Run("", Script());
        Assert.True(over);
        Assert.True(paddlesAway);
        string log = host.Log;
        string afterOver = log.Substring(log.LastIndexOf("called  ====   OverPanelCtrl.OnEnable"));
        // After the over panel the log must show the boo sound and the interstitial and banner
        // calls.
        Assert.Contains("AudioSource.Play boo", afterOver);
        Assert.Contains("AndroidJavaObject.Call ShowInterstitial()", afterOver);
        Assert.Contains("AndroidJavaObject.Call ShowAdmobBar()", afterOver);
    }

    // The AI can't return: its paddle's box is off.
    static IEnumerable<string> WinFromTen()
    {
        // Waits until a match is in play with no warning, so the score and collider changes land
        // on the match now running, including one started by Next.
        foreach (string l in Match.WaitUntil(() => GameState.state == GameState.State.inGame && !MonoSingleton<GameUIManager>.Instance.isShowWarning)) yield return l;
        GameController.instance.playerScore = 10;
        GameObject.Find("Enemy").GetComponent<BoxCollider>().enabled = false;
        foreach (string l in PlayUntil(() => Active("Canvas/PassPanel"))) yield return l;
    }

    [Fact]
    public void WinningUnlocksTheNextOpponentAndThePassPanelGoesOn()
    {
        bool unlocked = false, next = false, retried = false;
        IEnumerable<string> Script()
        {
            foreach (string line in Match.ToClassic()) yield return line;
            foreach (string l in WinFromTen()) yield return l;
            // First win: readLockNovice()[0] is now false while locksNovice[1] stays true, so the
            // next slot opened and the one after stays locked, and Next is offered.
            unlocked = !GameData.readLockNovice()[0] && GameData.locksNovice[1] && Active("Canvas/PassPanel/NextBtn");
            yield return "send Canvas/PassPanel onNextBtnClk";
            yield return "wait 0.1";
            // Next must move to opponent 2 and reset playerScore to 0.
            next = GameData.readoppCountry() == 2 && GameController.instance.playerScore == 0;
            foreach (string l in WinFromTen()) yield return l;
            // Retry after the second win keeps opponent 2 and returns to the game panel; pause
            // then home leave for the main scene.
            yield return "send Canvas/PassPanel onRetryBtnClk";
            yield return "wait 0.1";
            retried = GameData.oppCountry == 2 && Active("Canvas/GamePanel") && !Active("Canvas/PassPanel");
            yield return "send Canvas/GamePanel onPauseBtnClk";
            yield return "send Canvas/PausePanel onHomeBtnClk";
            yield return "wait 0.1";
        }
        HostRun host = new HostRun();
        string output = host.Run("", Script());
        Assert.True(unlocked);
        Assert.True(next);
        Assert.True(retried);
        // The log must hold the event call with argument 2.
        Assert.Contains("AndroidJavaObject.Call FlurryLogEvent(2)", host.Log);
        // The last three scene lines: the match, the match again, then the main scene.
        Assert.EndsWith("scene SCENE_CLASSIC_EN\nscene SCENE_CLASSIC_EN\nscene SCENE_MAIN_EN\n", output);
    }

    [Fact]
    public void AfterTheTenthOpponentThereIsNoNext()
    {
        HostRun host = new HostRun();
        // Booting on the run's folder and unlocking novice slots 1 to 9 lets opponent 10 be
        // picked; after the win the pass panel must have HomeBtn but no NextBtn.
        EngineHost.Boot(host.Folder, false);
        for (int i = 1; i <= 9; i++) GameData.unlockLockNovice(i);
        bool noNext = false;
        IEnumerable<string> Script()
        {
            foreach (string line in Match.ToClassic(opp: 10)) yield return line;
            foreach (string l in WinFromTen()) yield return l;
            noNext = !Active("Canvas/PassPanel/NextBtn") && Active("Canvas/PassPanel/HomeBtn");
        }
        host.Run("-nolog", Script());
        Assert.True(noNext);
    }

    [Fact]
    public void PauseStopsGameTimeUntilResumed()
    {
        bool paused = false, frozen = false, resumed = false, escPaused = false, escResumed = false, menuRuns = false;
        IEnumerable<string> Script()
        {
            foreach (string line in Match.ToClassic()) yield return line;
            foreach (string l in Serve(0)) yield return l;
            yield return "send Canvas/GamePanel onPauseBtnClk";
            // Pausing mid-rally gives timeScale 0 and an active PausePanel; a second later the
            // ball must be at the same position.
            paused = Time.timeScale == 0 && Active("Canvas/PausePanel");
            Vector3 ball = Match.Ball;
            yield return "wait 1";
            frozen = Match.Ball == ball;
            yield return "send Canvas/PausePanel onResumeBtnClk";
            yield return "wait 0.1";
            // Resume restores timeScale 1, and the ball must have moved within 0.1 s.
            resumed = Time.timeScale == 1 && !Active("Canvas/PausePanel") && Match.Ball != ball;
            // Escape toggles pause both ways; the third Escape pauses again, so Retry is sent to a
            // shown PausePanel.
            yield return "key Escape";
            escPaused = Time.timeScale == 0 && Active("Canvas/PausePanel");
            yield return "key Escape";
            escResumed = Time.timeScale == 1 && !Active("Canvas/PausePanel");
            yield return "key Escape";
            yield return "send Canvas/PausePanel onRetryBtnClk";
            yield return "wait 0.1";
            yield return "send Canvas/GamePanel onPauseBtnClk";
            yield return "send Canvas/PausePanel onHomeBtnClk";
            yield return "wait 2";
            // After leaving for home from a paused game, the main menu must still answer: Start
            // hides MainPanel and shows LevelPanel.
            yield return "send Canvas/MainPanel onStartBtnClk";
            yield return "wait 1";
            menuRuns = !Active("Canvas/MainPanel") && Active("Canvas/LevelPanel");
        }
        string output = new HostRun().Run("-nolog", Script());
        Assert.True(paused);
        Assert.True(frozen);
        Assert.True(resumed);
        Assert.True(escPaused);
        Assert.True(escResumed);
        Assert.True(menuRuns);
        // Retry reloads the classic scene and home loads the main scene, so these are the last
        // three scene lines.
        Assert.EndsWith("scene SCENE_CLASSIC_EN\nscene SCENE_CLASSIC_EN\nscene SCENE_MAIN_EN\n", output);
    }
}
