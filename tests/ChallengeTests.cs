/*
 * Drives the challenge mode and the ads bridge through HostRun scripts. Each script is a C#
 * iterator yielding command lines such as waits, messages sent to objects and touches from Match,
 * so the code between yields runs only when the host pulls the next line, at that moment of the
 * simulated game, and stores what it sees in captured locals that are asserted after Run returns.
 * The ads test instead calls Advertisement directly, advances frames with EngineHost.Step and
 * compares the AndroidJavaObject.Call lines of the host log.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 9 and 10: challenge mode with its revive, and the ads bridge.
public class ChallengeTests
{
    /// <summary>
    /// Find in the stub returns an object only while it is active in the hierarchy, so a hidden
    /// panel reads as false.
    /// </summary>
    static bool Active(string path) => GameObject.Find(path) != null;

    static IEnumerable<string> ToChallenge()
    {
        yield return "wait 3.2";
        yield return "send Canvas/MainPanel onChallengeBtnClk";
        yield return "wait 1.2";
    }

    static IEnumerable<string> Serve()
    {
        yield return Match.Touch(0, -0.74f);
        yield return "release";
        yield return Match.Touch(0, -0.3f);
        yield return Match.Touch(1.3f, -0.74f);
        yield return "release";
    }

    /// <summary>
    /// Throws if the object at path is not active, since Find then gives null.
    /// </summary>
    static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;

    [Fact]
    public void ReturnsScoreTheBestIsSavedAndTheRewardedVideoRevivesOnce()
    {
        HostRun host = new HostRun();
        EngineHost.Boot(host.Folder, false);
        // Stored before the scene runs, so the best label starts at 3 and a score of 6 beats it.
        PlayerPrefs.SetInt("BEST", 3);
        string bestAtStart = null, score = null, best = null;
        bool faster = false, revive = false, hidden = false, back = false, over = false;
        IEnumerable<string> Script()
        {
            foreach (string l in ToChallenge()) yield return l;
            GameController gc = GameController.instance;
            bestAtStart = Text("Canvas/GamePanel/BestBG/BestScore");
            // Read before the serve, so faster can compare the ball's g after the point.
            float g = (float)Match.Field(BallController.instance, "g");
            // Starting from 5, one point gives the 6 awaited below.
            gc.playerScore = 5;
            foreach (string l in Serve()) yield return l;
            foreach (string l in Match.WaitUntil(() => gc.playerScore == 6)) yield return l;
            score = Text("Canvas/GamePanel/BestBG/CurrentScore");
            best = Text("Canvas/GamePanel/BestBG/BestScore");
            faster = (float)Match.Field(BallController.instance, "g") > g;
            foreach (string l in Match.WaitUntil(() => Active("Canvas/RevivePanel"))) yield return l;
            revive = gc.playerScore == 6;
            hidden = Match.Player.y < -1000;
            yield return "send Canvas/RevivePanel onYesBtnClk";
            yield return "wait 0.5";
            // Plays the ads bridge reporting a finished rewarded video back to the game.
            yield return "send Advertisement UpdateReward finish";
            back = !Active("Canvas/RevivePanel") && Match.Player.y > 1 && gc.playerScore == 6 && GameState.state == GameState.State.inGame;
            yield return "wait 1";
            foreach (string l in Serve()) yield return l;
            foreach (string l in Match.WaitUntil(() => Active("Canvas/OverPanel"))) yield return l;
            over = !Active("Canvas/RevivePanel");
        }
        string output = host.Run("", Script());
        Assert.Contains("scene SCENE_CHALLENGE_EN", output);
        Assert.Equal("3", bestAtStart);
        Assert.Equal("6", score);
        Assert.Equal("6", best);
        Assert.True(faster);
        Assert.True(revive);
        Assert.True(hidden);
        Assert.Contains("AndroidJavaObject.Call ShowRewardedVideo()", host.Log);
        Assert.True(back);
        Assert.True(over);
        Assert.Contains("BEST=7", host.Run("-nolog", "prefs")[0]);
    }

    [Fact]
    public void TheCountdownEndsInTheOverPanelAndAMissUnderFiveEndsAtOnce()
    {
        // The first script scores from 5 so the revive panel appears, then samples the X button
        // 1.5 s and 2.3 s after it shows and the panels 3 s later; the second script never sets a
        // score before its serve.
        bool xHidden = false, xShown = false, countedOut = false, overAtOnce = false;
        IEnumerable<string> Script()
        {
            foreach (string l in ToChallenge()) yield return l;
            GameController gc = GameController.instance;
            gc.playerScore = 5;
            foreach (string l in Serve()) yield return l;
            foreach (string l in Match.WaitUntil(() => Active("Canvas/RevivePanel"))) yield return l;
            yield return "wait 1.5";
            xHidden = !Active("Canvas/RevivePanel/ReviveBG/XBtn");
            yield return "wait 0.8";
            xShown = Active("Canvas/RevivePanel/ReviveBG/XBtn");
            yield return "wait 3";
            countedOut = Active("Canvas/OverPanel") && !Active("Canvas/RevivePanel");
        }
        new HostRun().Run("-nolog", Script());
        IEnumerable<string> Under()
        {
            foreach (string l in ToChallenge()) yield return l;
            foreach (string l in Serve()) yield return l;
            // Waits for either panel, so the next line tells which of the two came.
            foreach (string l in Match.WaitUntil(() => Active("Canvas/OverPanel") || Active("Canvas/RevivePanel"))) yield return l;
            overAtOnce = Active("Canvas/OverPanel");
        }
        new HostRun().Run("-nolog", Under());
        Assert.True(xHidden);
        Assert.True(xShown);
        Assert.True(countedOut);
        Assert.True(overAtOnce);
    }

    [Fact]
    public void EachAdCallReachesTheActivityAndInterstitialsComeAtMostOnceInFiftySeconds()
    {
        HostRun host = new HostRun();
        EngineHost.Boot(host.Folder, true);
        Advertisement ad = Advertisement.Instance;
        ad.ShowAdmobBar();
        ad.HideAdmobBar();
        ad.ShowInterstitial();
        ad.ShowRewardedVideo();
        ad.ShowRateApp();
        ad.FlurryLogEvent(3);
        ad.InitAdsInGame();
        // Of the four ShowInterstitialInDuration calls, with 51 * 60 steps before the third and
        // again before the fourth, the expected log holds only two ShowInterstitial lines beyond
        // the direct call.
        ad.ShowInterstitialInDuration();
        ad.ShowInterstitialInDuration();
        for (int i = 0; i < 51 * 60; i++) EngineHost.Step();
        ad.UpdateReward("finish");
        ad.ShowInterstitialInDuration();
        int rewards = 0;
        // Set only after the first finish report, so just the second one is counted and rewards
        // ends at 1.
        ad.rewardedDelegate = message => rewards++;
        for (int i = 0; i < 51 * 60; i++) EngineHost.Step();
        ad.UpdateReward("finish");
        ad.ShowInterstitialInDuration();
        EngineHost.CloseLog();
        // Keeps only the bridge calls, so other log lines do not disturb the ordered comparison.
        string calls = string.Join("\n", System.Array.FindAll(host.Log.Split('\n'), l => l.StartsWith("AndroidJavaObject.Call")));
        Assert.Equal(string.Join("\n", "AndroidJavaObject.Call ShowAdmobBar()", "AndroidJavaObject.Call HideAdmobBar()",
            "AndroidJavaObject.Call ShowInterstitial()", "AndroidJavaObject.Call ShowRewardedVideo()", "AndroidJavaObject.Call ShowRateApp()",
            "AndroidJavaObject.Call FlurryLogEvent(3)", "AndroidJavaObject.Call InitAdsInGame()",
            "AndroidJavaObject.Call ShowInterstitial()", "AndroidJavaObject.Call ShowInterstitial()"), calls);
        Assert.Equal(1, rewards);
    }
}
