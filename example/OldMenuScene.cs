// The older front end: LoadingController's scene and Scene_UI, whose NGUI-style buttons call
// UI_Playing from OnClick. A panel is shown at y 0 and hidden at y 3000, as UI_Playing moves them.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Key under which RegisterOldMenu files the loading builder; the menu scene is filed under the
    /// literal Scene_UI.
    /// </summary>
    public const string OldFirstScene = "Scene_Loading";

    /// <summary>
    /// Hands EngineHost one builder per scene name: the loading scene gets only an object named
    /// LoadingController carrying that component, while Scene_UI runs OldMenuScene to build the
    /// whole menu tree.
    /// </summary>
    public static void RegisterOldMenu()
    {
        EngineHost.RegisterScene(OldFirstScene, () => Obj("LoadingController").AddComponent<LoadingController>());
        EngineHost.RegisterScene("Scene_UI", OldMenuScene);
    }

    static readonly Vector3 Hidden = new Vector3(0, 3000, 0);

    /// <summary>
    /// Walks the slash-separated path from root, reusing a child found by name or creating it with
    /// Obj, so paths sharing a prefix share objects: after Panel_Main/MainScene2/GameObject, the
    /// path Panel_Main/MainScene1/GameObject finds Panel_Main and creates only the last two. Only
    /// the final node is moved, to y 0 or to Hidden, and that node is returned.
    /// </summary>
    static GameObject Panel(Transform root, string path, bool shown)
    {
        Transform t = root;
        foreach (string name in path.Split('/')) t = t.Find(name) ?? Obj(name, t).transform;
        t.localPosition = shown ? Vector3.zero : Hidden;
        return t.gameObject;
    }

    static void Button<T>(string name, Transform parent) where T : Component => Obj(name, parent).AddComponent<T>();

    /// <summary>
    /// Gives go an Animator and, through EngineHost, a ParametersReset state machine behaviour on
    /// it.
    /// </summary>
    static void States(GameObject go)
    {
        Animator animator = go.AddComponent<Animator>();
        EngineHost.AddStateMachineBehaviour(animator, new ParametersReset());
    }

    static void OldMenuScene()
    {
        Transform root = Obj("UIRoot").transform;
        Transform main = Panel(root, "Panel_Main/MainScene2/GameObject", true).transform;
        Panel(root, "Panel_Main/MainScene1/GameObject", true);
        Button<main_PlayBtn>("PlayBtn", main);
        Button<main_ChallengeBtn>("ChallengeBtn", main);
        Button<main_SetBtn>("SetBtn", main);
        Button<main_HelpBtn>("HelpBtn", main);

        Button<set_backBtn>("SetBackBtn", Panel(root, "Panel_Set/SettingScene1/GameObject", false).transform);
        Transform set = Panel(root, "Panel_Set/SettingScene2/GameObject", false).transform;
        Button<set_soundOnBtn>("SoundOnBtn", set);
        Button<set_soundOffBtn>("SoundOffBtn", set);
        Button<set_vibrateOnBtn>("VibrateOnBtn", set);
        Button<set_vibrateOffBtn>("VibrateOffBtn", set);
        Button<set_followCameraOnBtn>("FollowCameraOnBtn", set);
        Button<set_followCameraOffBtn>("FollowCameraOffBtn", set);

        Transform help = Panel(root, "Panel_Help/Help/GameObject", false).transform;
        Obj("Label1", help);
        Obj("Label2", help);
        Button<ClickBtn>("ClickBtn", help);

        Button<LevelChoose_backBtn>("LevelBackBtn", Panel(root, "Panel_LevelChoose/LevelChoose1/GameObject", false).transform);
        Transform level = Panel(root, "Panel_LevelChoose/LevelChoose2/GameObject", false).transform;
        Button<NoviceBtn>("NoviceBtn", level);
        Button<IntermediateBtn>("IntermediateBtn", level);
        Button<HardBtn>("HardBtn", level);

        // This path has no GameObject level, so QuitScene itself is the shown node and the quit
        // buttons hang from it directly.
        Transform quit = Panel(root, "Panel_Quit/QuitScene", true).transform;
        Obj("black", quit, false).AddComponent<UI_hideSelf>();
        Button<ConfirmBtn>("ConfirmBtn", quit);
        Button<CancelBtn>("CancelBtn", quit);

        Button<Select_backBtn>("SelectBackBtn", Panel(root, "Panel_SelectCountry/SeletCountry/GameObject", false).transform);
        Panel(root, "Panel/Texture", false);
        Panel(root, "Panel/Bg", false);

        // These run after every Panel call, so root.Find resolves the top-level panel objects
        // Panel already made; each Parent object is made under its panel.
        States(Obj("Main_Parent", root.Find("Panel_Main")));
        States(Obj("Set_Parent", root.Find("Panel_Set")));
        States(Obj("Help_Parent", root.Find("Panel_Help")));
        States(Obj("LevelChoose_Parent", root.Find("Panel_LevelChoose")));
        States(Obj("Quit_Parent", root.Find("Panel_Quit")));
        States(Obj("Camera_viewUI"));

        // Both offsets start hidden; the loop makes ten items in each, No1_Item1 to No1_Item10 and
        // No2_Item1 to No2_Item10, and nine lock objects, No2_Lock2 to No2_Lock10, only on the
        // opponent side, so item 1 there has none.
        Transform own = Obj("SelectCountOffset").transform, opp = Obj("SelectOpponentOffset").transform;
        own.localPosition = opp.localPosition = Hidden;
        for (int i = 1; i <= 10; i++)
        {
            Button<ItemBtn>("No1_Item" + i, own);
            Button<ItemBtn>("No2_Item" + i, opp);
            if (i > 1) Obj("No2_Lock" + i, opp);
        }

        // Added once every panel and button exists under root.
        root.gameObject.AddComponent<UI_Playing>();
        root.gameObject.AddComponent<UI_Scene>().clips = new AudioClip[0];
    }
}
