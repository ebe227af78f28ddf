/*
 * Checks start-up, main-menu navigation, settings, help and DeviceInfo by running the host with
 * chunked commands and reading each chunk's show and prefs output. Panels count as visible through
 * Shown's line-prefix match. Tests that need saved settings or a device model set them on a booted
 * engine before the run, and put changed process-wide values back afterwards.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 1-4 and 14: start-up, main menu, settings, help, DeviceInfo.
public class MenuTests
{
    /// <summary>
    /// 3.2 s is the same wait Match.ToClassic uses to reach the main panel.
    /// </summary>
    const string ToMain = "wait 3.2";

    /// <summary>
    /// True when a line starts with the path plus a space: "Canvas/MainPanel (0.00, ...)" counts
    /// for Canvas/MainPanel, while a line for one of its children does not.
    /// </summary>
    public static bool Shown(string output, string path) =>
        output.Split('\n').Any(line => line.StartsWith(path + " "));

    [Theory]
    [InlineData("en_US.UTF-8", "EN")]
    [InlineData("zh_CN.UTF-8", "CN")]
    public void StartUpReadsTheSettingsPicksTheLanguageAndLoadsTheMainScene(string lang, string suffix)
    {
        // The saved values (sound off, level 2) are the opposite of the in-memory ones set next,
        // so the final asserts prove start-up read the saved settings back.
        HostRun host = new HostRun();
        EngineHost.Boot(host.Folder, false);
        GameData.saveSound(false);
        GameData.saveGameLevel(2);
        GameData.soundOn = true;
        GameData.gameLevel = 0;
        string other = suffix == "EN" ? "CN" : "EN";
        // LANG is process-wide, so the old value is put back in finally for the other tests.
        string was = Environment.GetEnvironmentVariable("LANG");
        Environment.SetEnvironmentVariable("LANG", lang);
        try
        {
            // o[0], right at start, shows only the language's load image and the fade; o[1], after
            // 0.5 s, has no fade; o[2], 2.4 s later, has no main scene yet; o[3], 0.2 s on, has
            // the language's main scene and the fade again.
            string[] o = host.Run("-nolog", "show", "wait 0.5\nshow SceneFadeIn", "wait 2.4", "wait 0.2\nshow SceneFadeIn");
            Assert.True(Shown(o[0], "LoadManager/Load" + suffix));
            Assert.False(Shown(o[0], "LoadManager/Load" + other));
            Assert.True(Shown(o[0], "SceneFadeIn"));
            Assert.False(Shown(o[1], "SceneFadeIn"));
            Assert.DoesNotContain("scene SCENE_MAIN", o[2]);
            Assert.Contains("scene SCENE_MAIN_" + suffix, o[3]);
            Assert.True(Shown(o[3], "SceneFadeIn"));
            Assert.False(GameData.soundOn);
            Assert.Equal(2, GameData.gameLevel);
        }
        finally
        {
            Environment.SetEnvironmentVariable("LANG", was);
        }
    }

    [Fact]
    public void MainMenuOpensEachPanelAndEscapeComesBack()
    {
        // Each chunk after the first does one step and shows the canvas: Start, Escape, Settings,
        // Escape, Help, Escape back, Escape on the main panel opens Quit, No closes it, and Escape
        // then Yes prints only quit.
        string[] o = new HostRun().Run("-nolog", ToMain,
            "send Canvas/MainPanel onStartBtnClk\nwait 0.4\nshow Canvas",
            "key Escape\nwait 0.4\nshow Canvas",
            "send Canvas/MainPanel onSetBtnClk\nwait 0.4\nshow Canvas",
            "key Escape\nwait 0.4\nshow Canvas",
            "send Canvas/MainPanel onHelpBtnClk\nwait 0.1\nshow Canvas",
            "key Escape\nshow Canvas",
            "key Escape\nshow Canvas",
            "send Canvas/QuitPanel onNoBtnClk\nshow Canvas",
            "key Escape\nsend Canvas/QuitPanel onYesBtnClk\nwait 1");
        Assert.True(Shown(o[1], "Canvas/LevelPanel") && !Shown(o[1], "Canvas/MainPanel"));
        Assert.True(Shown(o[2], "Canvas/MainPanel") && !Shown(o[2], "Canvas/LevelPanel"));
        Assert.True(Shown(o[3], "Canvas/SetPanel") && !Shown(o[3], "Canvas/MainPanel"));
        Assert.True(Shown(o[4], "Canvas/MainPanel") && !Shown(o[4], "Canvas/SetPanel"));
        Assert.True(Shown(o[5], "Canvas/HelpPanel") && !Shown(o[5], "Canvas/MainPanel") && !Shown(o[5], "Canvas/TitleImg"));
        Assert.True(Shown(o[6], "Canvas/MainPanel") && Shown(o[6], "Canvas/TitleImg") && !Shown(o[6], "Canvas/HelpPanel"));
        Assert.True(Shown(o[7], "Canvas/QuitPanel") && !Shown(o[7], "Canvas/MainPanel") && !Shown(o[7], "Canvas/TitleImg"));
        Assert.True(Shown(o[8], "Canvas/MainPanel") && Shown(o[8], "Canvas/TitleImg") && !Shown(o[8], "Canvas/QuitPanel"));
        Assert.Equal("quit\n", o[9]);
    }

    [Fact]
    public void ChallengeShowsTheLoadPanelAndChartboostComesHalfASecondAfterTheMainPanel()
    {
        // Runs without -nolog so the log is written; a first run of 3.45 s must not log the line,
        // and a second run on the same folder must, after its 3.6 s wait.
        HostRun host = new HostRun();
        host.Run("", "wait 3.45");
        Assert.DoesNotContain("显示Chartboost", host.Log);
        string[] o = host.Run("", "wait 3.6", "send Canvas/MainPanel onChallengeBtnClk\nshow Canvas", "wait 0.1");
        Assert.Contains("显示Chartboost", host.Log);
        // The challenge button hides the main panel and title for LoadPanel, and 0.1 s later only
        // the challenge scene line is printed.
        Assert.True(Shown(o[1], "Canvas/LoadPanel") && !Shown(o[1], "Canvas/MainPanel") && !Shown(o[1], "Canvas/TitleImg"));
        Assert.Equal("scene SCENE_CHALLENGE_EN\n", o[2]);
    }

    [Fact]
    public void SettingsFlipSaveAndAreShownAgainAfterLeavingAndOnANewStart()
    {
        HostRun host = new HostRun();
        const string panel = "show Canvas/SetPanel\nprefs";
        // o[1] flips all three settings, o[2] flips them back, o[3] flips them again, and o[4]
        // leaves with Escape and reopens the panel, which must still show the flipped state.
        string[] o = host.Run("-nolog", ToMain + "\nsend Canvas/MainPanel onSetBtnClk\nwait 0.4",
            "send Canvas/SetPanel onSoundOnBtnClk\nsend Canvas/SetPanel onVibrateOffBtnClk\nsend Canvas/SetPanel onFollowCameraOffBtnClk\n" + panel,
            "send Canvas/SetPanel onSoundOffBtnClk\nsend Canvas/SetPanel onVibrateOnBtnClk\nsend Canvas/SetPanel onFollowCameraOnBtnClk\n" + panel,
            "send Canvas/SetPanel onSoundOnBtnClk\nsend Canvas/SetPanel onVibrateOffBtnClk\nsend Canvas/SetPanel onFollowCameraOffBtnClk",
            "key Escape\nwait 0.4\nsend Canvas/MainPanel onSetBtnClk\nwait 0.4\n" + panel);
        string[] flipped = { "Canvas/SetPanel/SoundOffBtn", "Canvas/SetPanel/VirOnBtn", "Canvas/SetPanel/FollowOnBtn" };
        string[] back = { "Canvas/SetPanel/SoundOnBtn", "Canvas/SetPanel/VirOffBtn", "Canvas/SetPanel/FollowOffBtn" };
        Assert.All(flipped, p => Assert.True(Shown(o[1], p)));
        Assert.All(back, p => Assert.False(Shown(o[1], p)));
        // The flipped buttons go with all three prefs at 1, the others with all three at 0.
        Assert.Contains("PingPong_followCamera=1\nPingPong_sound=1\nPingPong_vibrate=1", o[1]);
        Assert.All(back, p => Assert.True(Shown(o[2], p)));
        Assert.All(flipped, p => Assert.False(Shown(o[2], p)));
        Assert.Contains("PingPong_followCamera=0\nPingPong_sound=0\nPingPong_vibrate=0", o[2]);
        Assert.All(flipped, p => Assert.True(Shown(o[4], p)));
        Assert.All(back, p => Assert.False(Shown(o[4], p)));

        // In-memory values are set to the unflipped state before a second run on the same folder,
        // so seeing the flipped buttons again means the saved prefs were read.
        GameData.soundOn = true;
        GameData.vibrateOn = GameData.followCameraOn = false;
        o = host.Run("-nolog", ToMain + "\nsend Canvas/MainPanel onSetBtnClk\nwait 0.4\n" + panel);
        Assert.All(flipped, p => Assert.True(Shown(o[0], p)));
        Assert.All(back, p => Assert.False(Shown(o[0], p)));
    }

    [Fact]
    public void HelpShowsPageTwoThenReturnsToTheMainPanel()
    {
        string[] o = new HostRun().Run("-nolog", ToMain + "\nsend Canvas/MainPanel onHelpBtnClk\nwait 0.1\nshow Canvas",
            "send Canvas/HelpPanel onHelpPanelClk\nshow Canvas",
            "send Canvas/HelpPanel onHelpPanelClk\nwait 0.1\nshow Canvas");
        // The first click goes from page 1 to page 2; the second returns to MainPanel with the
        // title.
        Assert.True(Shown(o[0], "Canvas/HelpPanel/HelpBG/HelpContentImg1") && !Shown(o[0], "Canvas/HelpPanel/HelpBG/HelpContentImg2"));
        Assert.True(Shown(o[1], "Canvas/HelpPanel/HelpBG/HelpContentImg2") && !Shown(o[1], "Canvas/HelpPanel/HelpBG/HelpContentImg1"));
        Assert.True(Shown(o[2], "Canvas/MainPanel") && Shown(o[2], "Canvas/TitleImg") && !Shown(o[2], "Canvas/HelpPanel"));
    }

    [Fact]
    public void DeviceInfoGivesTheScreenRatioAndFindsNotchModels()
    {
        // A 2340×1080 full-screen resolution must give a ratio of 46; EngineHost.DeviceModel is
        // static, so it is restored in finally.
        EngineHost.Boot(new HostRun().Folder, false);
        Screen.SetResolution(2340, 1080, true);
        Assert.Equal(46, DeviceInfo.CurrentScreenRatio());
        string was = EngineHost.DeviceModel;
        try
        {
            // The first model string must count as a notch screen, the second must not.
            EngineHost.DeviceModel = "iPhone10,3";
            Assert.True(DeviceInfo.Flag_ExternScreen());
            EngineHost.DeviceModel = "iPhone9,1";
            Assert.False(DeviceInfo.Flag_ExternScreen());
        }
        finally
        {
            EngineHost.DeviceModel = was;
        }
    }
}
