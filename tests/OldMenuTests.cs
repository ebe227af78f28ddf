/*
 * Drives the older menu, started from Scene_Loading, and checks its panels through printed local
 * positions: a shown element prints at the origin and a hidden one at y 3000, which Shown and
 * Hidden match as exact strings. Iterator scripts read live objects between commands to see which
 * opponent locks and selection lists are up. Further tests check that entering animator states
 * clears their bools, that the hide message hides its object, and that Btn_start writes to the
 * log.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Jobs 11-13: the old menu (Scene_UI), ParametersReset, UI_hideSelf and UI_Scene.
public class OldMenuTests
{
    /// <summary>
    /// 3.9 s, the same as the 3.5 s and 0.4 s waits in the first test, reaches the Scene_UI menu.
    /// </summary>
    const string ToUI = "wait 3.9";

    /// <summary>
    /// Exact strings: the element must sit at local (0, 0, 0) to count as shown and at (0, 3000, 0)
    /// to count as hidden.
    /// </summary>
    static bool Shown(string output, string path) => output.Contains(path + " (0.00, 0.00, 0.00)");
    static bool Hidden(string output, string path) => output.Contains(path + " (0.00, 3000.00, 0.00)");
    /// <summary>
    /// True when lock n under SelectOpponentOffset is active, since Find skips inactive objects.
    /// </summary>
    static bool Lock(int n) => GameObject.Find("SelectOpponentOffset/No2_Lock" + n) != null;
    /// <summary>
    /// True only when the local position is exactly zero.
    /// </summary>
    static bool Up(string name) => GameObject.Find(name).transform.localPosition == Vector3.zero;

    [Fact]
    public void LoadingReachesTheMenuWhosePlayPathSavesTheChoicesAndAsksForTheGame()
    {
        // The static lock arrays are set before the run: novice all locked, intermediate with only
        // slot 0 open, hard all open (new bool[9] is all false). The asserts expect Lock(n) to
        // follow slot n-2: hard shows neither Lock2 nor Lock10, intermediate shows Lock3 and
        // Lock10 but not Lock2, novice shows Lock2 and Lock10.
        GameData.IsEN = true;
        GameData.locksNovice = new[] { true, true, true, true, true, true, true, true, true };
        GameData.locksIntermediate = new[] { false, true, true, true, true, true, true, true, true };
        GameData.locksHard = new bool[9];
        bool[] locks = new bool[3];
        bool[] panels = new bool[3];
        IEnumerable<string> Script()
        {
            yield return "wait 3.5";
            yield return "wait 0.4";
            yield return "send PlayBtn OnClick";
            yield return "send NoviceBtn OnClick";
            // The level-choice panel is shown right after Novice, and prefs are printed before any
            // game level is saved.
            yield return "show UIRoot/Panel_LevelChoose/LevelChoose2/GameObject";
            yield return "prefs";
            yield return "wait 0.6";
            yield return "send HardBtn OnClick";
            locks[0] = !Lock(2) && !Lock(10);
            yield return "wait 0.6";
            yield return "send SelectBackBtn OnClick";
            yield return "wait 0.6";
            yield return "send IntermediateBtn OnClick";
            locks[1] = !Lock(2) && Lock(3) && Lock(10);
            yield return "wait 0.6";
            yield return "key Escape";
            yield return "wait 0.6";
            yield return "send NoviceBtn OnClick";
            locks[2] = Lock(2) && Lock(10);
            // Before an own country is picked, the country list is up and the opponent list is
            // not; No1_Item4 swaps them and SelectBackBtn swaps them back.
            panels[0] = Up("SelectCountOffset") && !Up("SelectOpponentOffset");
            yield return "wait 0.6";
            yield return "send No1_Item4 OnClick";
            panels[1] = !Up("SelectCountOffset") && Up("SelectOpponentOffset");
            yield return "wait 0.6";
            yield return "send SelectBackBtn OnClick";
            panels[2] = Up("SelectCountOffset") && !Up("SelectOpponentOffset");
            yield return "wait 0.6";
            // The final picks are own country 5 and opponent 3, so the saved ownCountry is 5 even
            // though 4 was picked first.
            yield return "send No1_Item5 OnClick";
            yield return "wait 0.6";
            yield return "send No2_Item3 OnClick";
            yield return "show UIRoot/Panel";
            yield return "prefs";
            yield return "wait 1";
        }
        string o = new HostRun().Run(OldFirst, Script());
        // Scene_UI lines are dropped first, so the output must open with the loading scene and
        // then the level panel's line.
        Assert.StartsWith("scene Scene_Loading\nUIRoot/Panel_LevelChoose/LevelChoose2/GameObject (0.00, 0.00, 0.00)", o.Replace("scene Scene_UI\n", ""));
        // No gameLevel key appears before the last panel show, so the level is saved only at the
        // final opponent pick.
        Assert.DoesNotContain("PingPong_gameLevel", o.Substring(0, o.IndexOf("UIRoot/Panel/")));
        Assert.Equal(new[] { true, true, true }, locks);
        Assert.Equal(new[] { true, true, true }, panels);
        Assert.Contains("UIRoot/Panel/Texture (0.00, 0.00, -11.00)", o);
        Assert.Contains("PingPong_gameLevel=0\nPingPong_oppCountry=3\nPingPong_ownCountry=5", o);
        Assert.EndsWith("scene Scene_Game_English\n", o);

        // A separate run checks that the challenge button loads the English challenge scene.
        string[] c = new HostRun().Run(OldFirst, ToUI, "send ChallengeBtn OnClick\nwait 1");
        Assert.Contains("scene Scene_UI", c[0]);
        Assert.Equal("scene SCENE_CHALLENGE_EN\n", c[1]);
    }

    /// <summary>
    /// The first argument names the scene the host starts in.
    /// </summary>
    const string OldFirst = "Scene_Loading -nolog";

    [Fact]
    public void SettingsHelpEscapeAndQuit()
    {
        // All three settings are off in memory, so the panel opens with Off buttons; pressing them
        // shows the On buttons and saves followCamera and vibrate as 1 with sound 0, and pressing
        // the On buttons saves the reverse.
        GameData.soundOn = GameData.vibrateOn = GameData.followCameraOn = false;
        const string set = "show UIRoot/Panel_Set/SettingScene2/GameObject";
        string[] o = new HostRun().Run(OldFirst, ToUI,
            "send SetBtn OnClick\nwait 0.6\n" + set,
            "send SoundOffBtn OnClick\nsend VibrateOffBtn OnClick\nsend FollowCameraOffBtn OnClick\n" + set + "\nprefs",
            "send SoundOnBtn OnClick\nsend VibrateOnBtn OnClick\nsend FollowCameraOnBtn OnClick\nprefs",
            "send SetBackBtn OnClick\nwait 0.6\nshow UIRoot/Panel_Main/MainScene2",
            "send HelpBtn OnClick\nwait 0.6\nshow UIRoot/Panel_Help",
            "send ClickBtn OnClick\nshow UIRoot/Panel_Help",
            "send ClickBtn OnClick\nwait 0.6\nshow UIRoot/Panel_Help/Help\nshow UIRoot/Panel_Main/MainScene2",
            "send SetBtn OnClick\nwait 0.6\nkey Escape\nwait 0.6\nshow UIRoot/Panel_Set/SettingScene2\nshow UIRoot/Panel_Main/MainScene2",
            "key Escape\nwait 0.6\nshow UIRoot/Panel_Quit",
            "send CancelBtn OnClick\nwait 0.6\nshow UIRoot/Panel_Quit",
            "key Escape\nwait 0.6\nkey Escape\nwait 0.6\nshow UIRoot/Panel_Quit\nsend ConfirmBtn OnClick\nwait 1");
        Assert.True(Shown(o[1], "SettingScene2/GameObject") && Shown(o[1], "GameObject/SoundOffBtn") && !o[1].Contains("SoundOnBtn"));
        Assert.True(Shown(o[2], "GameObject/SoundOnBtn") && Shown(o[2], "GameObject/VibrateOnBtn") && Shown(o[2], "GameObject/FollowCameraOnBtn"));
        Assert.DoesNotContain("OffBtn", o[2]);
        Assert.Contains("PingPong_followCamera=1\nPingPong_sound=0\nPingPong_vibrate=1", o[2]);
        Assert.Contains("PingPong_followCamera=0\nPingPong_sound=1\nPingPong_vibrate=0", o[3]);
        Assert.True(Shown(o[4], "MainScene2/GameObject"));
        // Each help click swaps Label1 for Label2; the second click hides Help at y 3000 and shows
        // the main scene.
        Assert.True(Shown(o[5], "Help/GameObject/Label1") && !o[5].Contains("Label2"));
        Assert.True(Shown(o[6], "Help/GameObject/Label2") && !o[6].Contains("Label1"));
        Assert.True(Hidden(o[7], "Help/GameObject") && Shown(o[7], "MainScene2/GameObject"));
        // Escape hides the settings panel and shows the main scene; Escape on the main menu then
        // brings up the quit panel with its black layer.
        Assert.True(Hidden(o[8], "SettingScene2/GameObject") && Shown(o[8], "MainScene2/GameObject"));
        Assert.Contains("QuitScene/black", o[9]);
        // Neither Cancel's output nor the last chunk's holds black, and the last chunk ends with
        // quit.
        Assert.DoesNotContain("black", o[10] + o[11]);
        Assert.EndsWith("quit\n", o[11]);
    }

    [Fact]
    public void ParametersResetClearsTheBoolOfTheStateEntered()
    {
        // Each of the five menu animators gets both bools set and plays its show state: the show
        // bool must be cleared and the hide bool kept, then the hide state must clear the hide
        // bool. The camera does the same with its move states, so 5 × 2 + 2 = 12 cleared names are
        // expected.
        List<string> cleared = new List<string>();
        IEnumerable<string> Script()
        {
            yield return ToUI;
            // The camera object comes from a field of UI_Playing.instance read by reflection.
            GameObject cam = (GameObject)Match.Field(UI_Playing.instance, "selectCamObj");
            (string, string, string)[] animators = { ("Main_Parent", "MainScene_Show", "MainScene_Hide"), ("Set_Parent", "SetScene_Show", "SetScene_Hide"),
                ("Help_Parent", "HelpScene_Show", "HelpScene_Hide"), ("LevelChoose_Parent", "LevelChooseScene_Show", "LevelChooseScene_Hide"),
                ("Quit_Parent", "QuitScene_Show", "QuitScene_Hide") };
            foreach ((string name, string show, string hide) in animators)
            {
                Animator a = GameObject.Find(name).GetComponent<Animator>();
                a.SetBool(show, true);
                a.SetBool(hide, true);
                a.Play("ScaleToShow");
                // The bools are read right after Play, with no wait between.
                if (!a.GetBool(show) && a.GetBool(hide)) cleared.Add(show);
                a.Play("ScaleToHide");
                if (!a.GetBool(hide)) cleared.Add(hide);
            }
            Animator c = cam.GetComponent<Animator>();
            c.SetBool("Cam_moveForard", true);
            c.SetBool("Cam_moveBack", true);
            c.Play("CamMoveForard");
            if (!c.GetBool("Cam_moveForard") && c.GetBool("Cam_moveBack")) cleared.Add("Cam_moveForard");
            c.Play("ScaleToShow");
            c.Play("CamMoveBack");
            if (!c.GetBool("Cam_moveBack")) cleared.Add("Cam_moveBack");
        }
        new HostRun().Run(OldFirst, Script());
        Assert.Equal(12, cleared.Count);
    }

    [Fact]
    public void HideSelfHidesItsObjectAndBtnStartLogs()
    {
        HostRun host = new HostRun();
        // Without -nolog the log is written. Escape opens the quit panel with its black layer;
        // after hide is sent, showing black prints nothing, and Btn_start sent to UIRoot adds its
        // line to the log but nothing to the output, so o[1] is empty.
        string[] o = host.Run("Scene_Loading", ToUI + "\nkey Escape\nshow UIRoot/Panel_Quit/QuitScene/black",
            "send UIRoot/Panel_Quit/QuitScene/black hide\nshow UIRoot/Panel_Quit/QuitScene/black\nsend UIRoot Btn_start");
        Assert.Contains("QuitScene/black", o[0]);
        Assert.Equal("", o[1]);
        Assert.Contains("\nBtn_start\n", host.Log);
    }
}
