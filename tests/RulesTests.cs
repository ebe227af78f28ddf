/*
 * Checks the match rules by running the host's classic scene and testing the live game and ball
 * singletons inside it. Each test hands InScene a check. The check runs once the scene setup lines
 * have been consumed. Judge and Desk set scores, state and private landing flags directly, so
 * every assertion depends only on the values set just before it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rules the match rests on, run in the host's classic scene.
public class RulesTests
{
    /// <summary>
    /// The iterator is lazy, so check runs only when the host asks for the line after the last
    /// setup line. An after line is then handed to the host once the check has finished.
    /// </summary>
    static void InScene(System.Action<GameController, BallController> check, string after = null)
    {
        IEnumerable<string> Script()
        {
            foreach (string line in Match.ToClassic()) yield return line;
            check(GameController.instance, BallController.instance);
            if (after != null) yield return after;
        }
        new HostRun().Run("-nolog", Script());
    }

    /// <summary>
    /// State is reset to inGame on every call, so the returned state comes only from
    /// whetherInitBall seeing these scores.
    /// </summary>
    static GameState.State Judge(GameController gc, int player, int enemy)
    {
        gc.playerScore = player;
        gc.enemyScore = enemy;
        GameState.state = GameState.State.inGame;
        gc.whetherInitBall();
        return GameState.state;
    }

    [Fact]
    public void ElevenWithATwoPointLeadEndsTheGame()
    {
        InScene((gc, ball) =>
        {
            Assert.Equal(GameState.State.nextLevel, Judge(gc, 11, 9));
            // A two-point lead is required: 11-10 stays in play, while 12-10 ends it.
            Assert.Equal(GameState.State.inGame, Judge(gc, 11, 10));
            Assert.Equal(GameState.State.nextLevel, Judge(gc, 12, 10));
            Assert.Equal(GameState.State.gameOver, Judge(gc, 9, 11));
            Assert.Equal(GameState.State.inGame, Judge(gc, 10, 11));
            Assert.Equal(GameState.State.gameOver, Judge(gc, 10, 12));
        });
    }

    [Fact]
    public void ServeChangesEveryTwoPointsAndEveryPointFromTenAll()
    {
        InScene((gc, ball) =>
        {
            // The player serves at 0-0 and keeps the serve after one point.
            Assert.True(gc.player_order);
            Judge(gc, 1, 0);
            Assert.True(gc.player_order);
            // After two points in all (1-1), serve passes to the enemy and the ball is moved to
            // the enemy's init point.
            Judge(gc, 1, 1);
            Assert.True(gc.enemy_order && !gc.player_order);
            Assert.Equal(GameObject.Find("Init_point_Enemy").transform.position, Match.Ball);
            Judge(gc, 2, 1);
            Assert.True(gc.enemy_order);
            Judge(gc, 3, 1);
            Assert.True(gc.player_order && !gc.enemy_order);
            // From 10-10, serve flips on every point: 11-10 differs from 10-10, and 11-11 flips
            // back.
            Judge(gc, 10, 10);
            bool first = gc.player_order;
            Judge(gc, 11, 10);
            Assert.NotEqual(first, gc.player_order);
            Judge(gc, 11, 11);
            Assert.Equal(first, gc.player_order);
        });
    }

    [Fact]
    public void GamePointMessageShows()
    {
        Image point = null;
        InScene((gc, ball) =>
        {
            Judge(gc, 10, 4);
            point = MonoSingleton<GameUIManager>.Instance.msgPanel.Find("GamePointImg").GetComponent<Image>();
            // Right after 10-4 the image is still fully transparent.
            Assert.Equal(0, point.color.a);
        }, "wait 0.3");
        // This runs after Run returns, once the "wait 0.3" line has passed, so the message has
        // faded in by then.
        Assert.True(point.color.a > 0.5f);
    }

    /// <summary>
    /// Sets the two private landing flags that AddScore and JudgeIllegal read.
    /// </summary>
    static void Desk(BallController ball, bool enemySide, bool playerSide)
    {
        Match.SetField(ball, "Desk_CollisionEnter_Enemy", enemySide);
        Match.SetField(ball, "Desk_CollisionEnter_Player", playerSide);
    }

    [Fact]
    public void AddScoreGivesThePointToTheRightSide()
    {
        InScene((gc, ball) =>
        {
            // A landing on the enemy side gives the player the point.
            Desk(ball, true, false);
            ball.AddScore();
            Assert.Equal((1, 0), (gc.playerScore, gc.enemyScore));
            Desk(ball, false, true);
            ball.AddScore();
            Assert.Equal((1, 1), (gc.playerScore, gc.enemyScore));
            // While flag_AddScore is set, AddScore adds nothing.
            ball.flag_AddScore = true;
            Desk(ball, false, true);
            ball.AddScore();
            Assert.Equal((1, 1), (gc.playerScore, gc.enemyScore));
            ball.flag_AddScore = false;
            Desk(ball, false, false);
            // With no landing, an illegal shot gives the point to the other side.
            gc.IllegalShot_Player = true;
            ball.AddScore();
            Assert.Equal((1, 2), (gc.playerScore, gc.enemyScore));
            Desk(ball, false, false);
            gc.IllegalShot_Enemy = true;
            ball.AddScore();
            Assert.Equal((2, 2), (gc.playerScore, gc.enemyScore));
            gc.playerScore = gc.enemyScore = 10;
            Desk(ball, false, false);
            gc.IllegalShot_Player = true;
            ball.AddScore();
            Assert.Equal((10, 11), (gc.playerScore, gc.enemyScore));
        });
    }

    [Fact]
    public void JudgeIllegalBlamesTheSideThatHitTheBallOut()
    {
        InScene((gc, ball) =>
        {
            Rigidbody rig = (Rigidbody)Match.Field(ball, "rig");
            // Clears both blame flags and flag_IllegalJudge so each case stands alone. It then
            // confirms that the judgement marked itself done.
            void Case(bool enemySide, bool playerSide, float vz, bool blamePlayer, bool blameEnemy)
            {
                Desk(ball, enemySide, playerSide);
                gc.IllegalShot_Player = gc.IllegalShot_Enemy = false;
                ball.flag_IllegalJudge = false;
                rig.velocity = new Vector3(0, 0, vz);
                ball.JudgeIllegal();
                Assert.Equal((blamePlayer, blameEnemy), (gc.IllegalShot_Player, gc.IllegalShot_Enemy));
                Assert.True(ball.flag_IllegalJudge);
            }
            // With no landing, the sign of z velocity picks the blamed side: +2 blames the player
            // and -2 blames the enemy.
            Case(false, false, 2, true, false);
            Case(false, false, -2, false, true);
            Case(true, false, -2, false, true);
            Case(true, false, 2, false, false);
            Case(false, true, 2, true, false);
            Case(false, true, -2, false, false);
            // flag_IllegalJudge is still set from the last case, so this call blames no one, even
            // though a fresh call would blame the player.
            Desk(ball, false, false);
            rig.velocity = new Vector3(0, 0, 2);
            ball.JudgeIllegal();
            Assert.False(gc.IllegalShot_Player);
        });
    }
}
