// The host's scene builders: each makes only the objects, components, tags, layers, boxes and
// serialized fields that the scripts of that scene look up. Art and sound are blank placeholders.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Must run before the first LoadScene; both main-scene names share one builder, and the match
    /// and old-menu scenes come from their own registration methods.
    /// </summary>
    public static void Register()
    {
        EngineHost.RegisterScene(Program.FirstScene, LoadScene);
        EngineHost.RegisterScene(GameData.SCENE_MAIN_EN, MainScene);
        EngineHost.RegisterScene(GameData.SCENE_MAIN_CN, MainScene);
        RegisterMatch();
        RegisterOldMenu();
    }

    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        // worldPositionStays false keeps the child's local defaults under its parent; the active
        // flag is set after parenting, so an object can be created already inactive.
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Adds a RectTransform placed at anchored (x, y) with size w by h; the defaults give 100 by 40
    /// at the origin.
    /// </summary>
    static GameObject UI(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 40, bool active = true)
    {
        GameObject go = Obj(name, parent, active);
        RectTransform rt = go.AddComponent<RectTransform>();
        rt.anchoredPosition = new Vector2(x, y);
        rt.sizeDelta = new Vector2(w, h);
        return go;
    }

    static Image Img(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 40, bool active = true) =>
        UI(name, parent, x, y, w, h, active).AddComponent<Image>();

    static Text Label(string name, Transform parent) => UI(name, parent).AddComponent<Text>();

    // What Unity's serializer does for a [SerializeField] or public field.
    static void Serialize(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// A placeholder asset with only its name set.
    /// </summary>
    static T Blank<T>(string name) where T : Object, new() => new T { name = name };

    static GameObject Canvas()
    {
        // A full-screen root centred on the screen: at 1280 by 720 it sits at (640, 360) with size
        // 1280 by 720, so Screen must already be sized, as Program does before loading.
        GameObject canvas = UI("Canvas", null, Screen.width / 2f, Screen.height / 2f, Screen.width, Screen.height);
        canvas.AddComponent<CanvasScaler>().uiScaleMode = CanvasScaler.ScaleMode.ConstantPixelSize;
        return canvas;
    }

    static void Audio()
    {
        GameObject audio = Obj("AudioController");
        // Six child AudioSources, each named after its blank clip, exist before AudioController is
        // added to their parent.
        foreach (string name in new[] { "ball_paddle", "ball_table", "big_applause", "boo", "small_applause", "button" })
            Obj(name, audio.transform).AddComponent<AudioSource>().clip = Blank<AudioClip>(name);
        audio.AddComponent<AudioController>();
    }

    // LoadManager's first scene: the loading art and the fade-in overlay.
    static void LoadScene()
    {
        Serialize(Obj("SceneFadeIn").AddComponent<SceneFadeIn>(), "_fadeIn", Blank<Texture>("fadeIn"));
        GameObject load = UI("LoadManager", null, Screen.width / 2f, Screen.height / 2f, Screen.width, Screen.height);
        // Both language versions of the loading art fill the screen, and LoadManager is added
        // after them.
        Img("LoadCN", load.transform, 0, 0, Screen.width, Screen.height);
        Img("LoadEN", load.transform, 0, 0, Screen.width, Screen.height);
        load.AddComponent<LoadManager>();
    }

    /// <summary>
    /// Every panel and the title start inactive; MainUIManager goes on the canvas last and gets
    /// each panel's transform.
    /// </summary>
    static void MainScene()
    {
        Audio();
        Transform c = Canvas().transform;
        GameObject title = Img("TitleImg", c, 0, 150, 400, 100, false).gameObject;

        GameObject main = UI("MainPanel", c, active: false);
        foreach (string name in new[] { "StartBtn", "ChallengeBtn", "SetBtn", "HelpBtn" }) Img(name, main.transform);
        main.AddComponent<MainPanelCtrl>();

        GameObject set = UI("SetPanel", c, active: false);
        foreach (string name in new[] { "BackBtn", "SoundOnBtn", "SoundOffBtn", "VirOnBtn", "VirOffBtn", "FollowOnBtn", "FollowOffBtn" })
            Img(name, set.transform);
        set.AddComponent<SetPanelCtrl>();

        GameObject help = UI("HelpPanel", c, active: false);
        Transform helpBG = UI("HelpBG", help.transform).transform;
        Img("HelpContentImg1", helpBG);
        Img("HelpContentImg2", helpBG);
        help.AddComponent<HelpPanelCtrl>();

        GameObject level = UI("LevelPanel", c, active: false);
        Img("BackBtn", level.transform);
        level.AddComponent<LevelPanelCtrl>();

        GameObject player = UI("PlayerCountryPanel", c, active: false);
        Img("BackBtn", player.transform);
        player.AddComponent<PlayerCountryCtrl>();

        GameObject enemy = UI("EnemyCountryPanel", c, active: false);
        Img("BackBtn", enemy.transform);
        List<Transform> locks = new List<Transform>(), countries = new List<Transform>();
        // Country2 to Country10 make nine entries, each with its own Lock child, and both lists
        // grow together, so index i in each refers to Country(i + 2).
        for (int i = 2; i <= 10; i++)
        {
            Transform country = Img("Country" + i, enemy.transform).transform;
            countries.Add(country);
            locks.Add(Img("Lock", country).transform);
        }
        EnemyCountryCtrl enemyCtrl = enemy.AddComponent<EnemyCountryCtrl>();
        // Both lists go into EnemyCountryCtrl's non-public fields, as a saved scene would fill
        // them.
        Serialize(enemyCtrl, "_lockList", locks);
        Serialize(enemyCtrl, "_countryList", countries);

        // LoadPanel is a full-screen Image that starts inactive.
        GameObject loadPanel = Img("LoadPanel", c, 0, 0, Screen.width, Screen.height, false).gameObject;
        GameObject quit = UI("QuitPanel", c, active: false);
        quit.AddComponent<QuitPanelCtrl>();

        MainUIManager ui = c.gameObject.AddComponent<MainUIManager>();
        ui.titleImg = title.transform;
        ui.mainPanel = main.transform;
        ui.setPanel = set.transform;
        ui.helpPanel = help.transform;
        ui.levelPanel = level.transform;
        ui.playerCountryPanel = player.transform;
        ui.enemyCountryPanel = enemy.transform;
        ui.loadPanel = loadPanel.transform;
        ui.quitPanel = quit.transform;
    }
}
