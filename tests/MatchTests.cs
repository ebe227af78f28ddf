using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 5-8: classic set-up, match play, match end, pause; and the rules the match rests on.
public class MatchTests
{
    static bool Shown(string output, string path) => MenuTests.Shown(output, path);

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
        string[] o = new HostRun().Run("-nolog", "wait 3.2",
            "send Canvas/MainPanel onStartBtnClk\nsend Canvas/LevelPanel onNormalBtnClk\nsend Canvas/PlayerCountryPanel onCountryBtnClk 4\nwait 0.4\nshow Canvas\nprefs",
            "key Escape\nwait 0.4\nshow Canvas",
            "send Canvas/PlayerCountryPanel onCountryBtnClk 4\nsend Canvas/EnemyCountryPanel onCountryBtnClk 2\nwait 0.1\nshow Canvas\nprefs",
            "send Canvas/EnemyCountryPanel onCountryBtnClk 1\nwait 0.1\nshow Canvas/GamePanel\nprefs");
        Assert.True(Shown(o[1], "Canvas/EnemyCountryPanel") && !Shown(o[1], "Canvas/PlayerCountryPanel") && !Shown(o[1], "Canvas/TitleImg"));
        Assert.Contains("Canvas/EnemyCountryPanel/Country2 (0.00, 0.00) fill=1.00 alpha=1.00 grey=0.52", o[1]);
        Assert.True(Shown(o[1], "Canvas/EnemyCountryPanel/Country2/Lock"));
        Assert.Contains("PingPong_gameLevel=1\nPingPong_ownCountry=4", o[1]);
        Assert.True(Shown(o[2], "Canvas/PlayerCountryPanel") && !Shown(o[2], "Canvas/EnemyCountryPanel"));
        Assert.True(Shown(o[3], "Canvas/EnemyCountryPanel") && !Shown(o[3], "Canvas/LoadPanel"));
        Assert.DoesNotContain("oppCountry", o[3]);
        Assert.Contains("scene SCENE_CLASSIC_EN", o[4]);
        Assert.Contains("PlayerCountry (-100.00, 0.00) fill=1.00 alpha=1.00 sprite=flag4", o[4]);
        Assert.Contains("EnemyCountry (-100.00, 0.00) fill=1.00 alpha=1.00 sprite=flag1", o[4]);
        Assert.Contains("PingPong_oppCountry=1", o[4]);
    }

    [Fact]
    public void RallyAgainstTheAi()
    {
        int aiScoreAfterMiss = -1;
        bool bobbing = false, paddleMoved = false, served = false, playerReturned = false, serviceChanged = false, aiServed = false;
        float enemyXAtHit = 0, playerSpin = 0, enemySpin = 0;
        IEnumerable<string> Script()
        {
            foreach (string line in Match.ToClassic()) yield return line;
            GameController gc = GameController.instance;
            Vector3 b0 = Match.Ball;
            yield return "wait 0.1";
            bobbing = b0.y != Match.Ball.y && Mathf.Abs(Match.Ball.z + 0.6f) < 0.01f;
            yield return Match.Touch(0.3f, -0.74f);
            paddleMoved = Mathf.Abs(Match.Player.x - 0.3f) < 0.05f;
            yield return "wait 1.5";
            yield return "release";
            yield return Match.Touch(0.3f, -0.3f);
            served = BallController.Move_dir_forward;
            yield return "release";
            foreach (string l in Match.WaitUntil(() => BallController.Move_dir_back)) yield return l;
            enemyXAtHit = Match.Enemy.x;
            yield return "wait 0.1";
            Transform panel = MonoSingleton<GameUIManager>.Instance.gamePanel;
            playerSpin = panel.Find("PlayerInfoBG/PlayerSpin").GetComponent<Image>().fillAmount;
            enemySpin = panel.Find("EnemyInfoBG/EnemySpin").GetComponent<Image>().fillAmount;
            foreach (string l in Match.WaitUntil(() => gc.enemyScore + gc.playerScore == 1)) yield return l;
            aiScoreAfterMiss = gc.enemyScore;

            yield return "wait 1";
            foreach (string l in Serve(0)) yield return l;
            foreach (string l in Match.WaitUntil(() => BallController.Move_dir_back)) yield return l;
            foreach (string l in Match.Follow(() => BallController.Move_dir_forward)) yield return l;
            playerReturned = BallController.Move_dir_forward;
            yield return "release";
            foreach (string l in Match.WaitUntil(() => gc.enemyScore + gc.playerScore == 2)) yield return l;
            serviceChanged = gc.enemy_order && !gc.player_order;
            foreach (string l in Match.WaitUntil(() => BallController.Move_dir_back, 300)) yield return l;
            aiServed = BallController.Move_dir_back;
        }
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
}
