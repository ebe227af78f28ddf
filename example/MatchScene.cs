// The match scenes (classic, the old front end's game scenes, challenge): table top at y 1.25,
// net at z 0.58, the player's paddle at z -0.74 and the AI's at z 2.0, as the scripts say.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Each language pair builds the same scene: the classic and old front-end names call
    /// MatchScene(false), and the challenge names call MatchScene(true).
    /// </summary>
    public static void RegisterMatch()
    {
        EngineHost.RegisterScene(GameData.SCENE_CLASSIC_EN, () => MatchScene(false));
        EngineHost.RegisterScene(GameData.SCENE_CLASSIC_CN, () => MatchScene(false));
        // The old front end's game scenes: no start scene before them, so they hold the fade-in overlay.
        foreach (string name in new[] { "Scene_Game_English", "Scene_Game_Chinese" })
            EngineHost.RegisterScene(name, () =>
            {
                // Serialize puts the blank texture into SceneFadeIn's non-public _fadeIn field, as
                // a saved scene would.
                Serialize(Obj("SceneFadeIn").AddComponent<SceneFadeIn>(), "_fadeIn", Blank<Texture>("fadeIn"));
                MatchScene(false);
            });
        EngineHost.RegisterScene(GameData.SCENE_CHALLENGE_EN, () => MatchScene(true));
        EngineHost.RegisterScene(GameData.SCENE_CHALLENGE_CN, () => MatchScene(true));
    }

    /// <summary>
    /// The center is a world position, set after parenting; trigger boxes report overlaps instead
    /// of blocking bodies.
    /// </summary>
    static GameObject Box(string name, Vector3 center, Vector3 size, bool trigger, Transform parent = null)
    {
        GameObject go = Obj(name, parent);
        go.transform.position = center;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return go;
    }

    /// <summary>
    /// MatchScene gives index_01 to the four out zones and index_02 to the floor.
    /// </summary>
    static void Zone(string name, Vector3 center, Vector3 size, Index index) =>
        Box(name, center, size, true).AddComponent<PlaneController>().index = index;

    static Material[] Materials(string name, int n)
    {
        Material[] m = new Material[n];
        for (int i = 0; i < n; i++) m[i] = Blank<Material>(name + i);
        return m;
    }

    /// <summary>
    /// Building order: audio, camera, scenery, the solid table and trigger zones, paddles, the ball
    /// kept as the pool's prefab, GameController, then the canvas, whose challenge extras follow
    /// the flag.
    /// </summary>
    static void MatchScene(bool challenge)
    {
        Audio();

        GameObject cam = Obj("Main Camera");
        cam.tag = "MainCamera";
        // The camera sits 1.81 behind the player's paddle (z -2.55 against -0.74) and 1.4 above
        // the table top, tilted 25 degrees down.
        cam.transform.position = new Vector3(0, 2.65f, -2.55f);
        cam.transform.rotation = Quaternion.Euler(25, 0, 0);
        cam.AddComponent<Camera>().fieldOfView = 60;
        cam.AddComponent<CameraController>();

        GameObject model = Obj("Model");
        Obj("Plane", model.transform).AddComponent<MeshRenderer>();
        GameObject stand = Obj("Stand");
        foreach (string part in new[] { "Wall", "Seats" })
        {
            GameObject p = Obj(part, stand.transform);
            p.AddComponent<MeshFilter>().mesh = Blank<Mesh>(part);
            p.AddComponent<MeshRenderer>().sharedMaterial = Blank<Material>(part);
        }
        stand.AddComponent<ComBineModel>();
        GameObject table = Obj("Table");
        foreach (string part in new[] { "TableTop", "Net", "Legs" })
        {
            GameObject p = Obj(part, table.transform);
            p.AddComponent<MeshFilter>().mesh = Blank<Mesh>(part);
            p.AddComponent<MeshRenderer>().sharedMaterial = Blank<Material>(part);
        }
        table.AddComponent<CombineMeshRender>();

        // A centre y of 1.2 plus half of the 0.1 height puts the top face at 1.25; the desk spans
        // x -0.85 to 0.85 and z -0.5 to 1.66 around the net line.
        Box("Desk", new Vector3(0, 1.2f, 0.58f), new Vector3(1.7f, 0.1f, 2.16f), false).AddComponent<PlaneController>();
        // Out zones span y 0.2 to 1.2, under the table top; the side zones cover x -2.35 to -0.85
        // and 0.85 to 2.35, OutNear z -3.5 to -0.5 and OutFar z 1.66 to 4.66, so each meets a desk
        // edge.
        Zone("OutLeft", new Vector3(-1.6f, 0.7f, 0.58f), new Vector3(1.5f, 1f, 8f), Index.index_01);
        Zone("OutRight", new Vector3(1.6f, 0.7f, 0.58f), new Vector3(1.5f, 1f, 8f), Index.index_01);
        Zone("OutNear", new Vector3(0, 0.7f, -2f), new Vector3(1.7f, 1f, 3f), Index.index_01);
        Zone("OutFar", new Vector3(0, 0.7f, 3.16f), new Vector3(1.7f, 1f, 3f), Index.index_01);
        Zone("Floor", new Vector3(0, 0.2f, 0.58f), new Vector3(20f, 0.2f, 20f), Index.index_02);
        // A solid 8 by 8 sheet at the paddles' height of 1.55, on layer 11.
        Box("TouchPlane", new Vector3(0, 1.55f, 0), new Vector3(8f, 0.02f, 8f), false).layer = 11;

        // Both paddles are trigger boxes 0.4 wide, 0.5 high and 0.1 deep at height 1.55.
        GameObject player = Box("Player", new Vector3(0, 1.55f, -0.74f), new Vector3(0.4f, 0.5f, 0.1f), true);
        player.tag = "Player";
        player.AddComponent<PlayerPosChangeController>();
        player.AddComponent<PlayerMoveController>();
        GameObject enemy = Box("Enemy", new Vector3(0, 1.55f, 2f), new Vector3(0.4f, 0.5f, 0.1f), true);
        enemy.tag = "Enemy";
        enemy.AddComponent<EnemyController>();
        // Position-only markers: the start points sit 0.1 below the paddles, and DesPoint lies on
        // the table top at z 1.2, past the net on the AI's side.
        Obj("Init_point_Player").transform.position = new Vector3(0, 1.45f, -0.6f);
        Obj("Init_point_Enemy").transform.position = new Vector3(0, 1.45f, 1.9f);
        Obj("DesPoint").transform.position = new Vector3(0, 1.25f, 1.2f);
        Obj("Shadow").AddComponent<ShadowFollowBall>();

        // A solid box 0.06 across with a Rigidbody, built at the origin; it gets its Projector
        // child before BallController, then is marked as a prefab and given to ObjectPool as
        // ballPrefab.
        GameObject ball = Box("pingpong", Vector3.zero, new Vector3(0.06f, 0.06f, 0.06f), false);
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<MeshRenderer>();
        ball.AddComponent<TrailRenderer>();
        ball.AddComponent<ParticleSystem>();
        GameObject projector = Obj("Projector", ball.transform);
        projector.AddComponent<Projector>();
        projector.AddComponent<ProjectorCheck>();
        ball.AddComponent<BallController>();
        EngineHost.MarkPrefab(ball);
        Obj("ObjectPool").AddComponent<ObjectPool>().ballPrefab = ball;

        GameController game = Obj("GameController").AddComponent<GameController>();
        // Ten floor materials floor0 to floor9 and three desk materials desk0 to desk2.
        game.color = Materials("floor", 10);
        game.color_zhuomian = Materials("desk", 3);

        GameCanvas(challenge);
    }

    /// <summary>
    /// Every panel starts inactive; RevivePanel exists only in challenge scenes, and GameUIManager
    /// is added last, once each panel it is handed exists.
    /// </summary>
    static void GameCanvas(bool challenge)
    {
        GameObject canvas = Canvas();
        Transform c = canvas.transform;
        canvas.AddComponent<GraphicRaycaster>();
        Obj("EventSystem", c).AddComponent<EventSystem>();

        GameObject game = UI("GamePanel", c, active: false);
        // The current and best score box is active only in challenge scenes.
        Transform best = UI("BestBG", game.transform, 0, 320, active: challenge).transform;
        Label("ScoreLab", best);
        Label("CurrentScore", best);
        Label("BestLab", best);
        Label("BestScore", best);
        foreach (string side in new[] { "Player", "Enemy" })
        {
            // Player bar at y 300 and enemy bar at y 250, each 300 by 40, holding a score, a spin
            // bar and a country image.
            Transform info = UI(side + "InfoBG", game.transform, 0, side == "Player" ? 300 : 250, 300, 40).transform;
            Label(side + "Score", info);
            Image spin = Img(side + "Spin", info, 100, 0, 100, 20);
            // Spin bars start empty, each with an inactive SpinFlag child.
            spin.fillAmount = 0;
            Img("SpinFlag", spin.transform, 0, 0, 40, 20, false);
            Img(side + "Country", info, -100, 0, 60, 40);
        }
        Img("PauseBtn", game.transform, 580, 300, 80, 80);
        Sprite[] flags = new Sprite[10];
        for (int i = 0; i < 10; i++) flags[i] = Blank<Sprite>("flag" + (i + 1));
        // Sprites flag1 to flag10 go, in that order, into GamePanelCtrl's non-public _flagArr.
        Serialize(game.AddComponent<GamePanelCtrl>(), "_flagArr", flags);

        GameObject msg = UI("MsgPanel", c, active: false);
        foreach (string name in new[] { "GameStartImg", "ChangeServiceImg", "GamePointImg", "GameContinueImg", "UnLockAllImg", "UnLockNextImg" })
        {
            Image img = Img(name, msg.transform, 0, 0, 400, 100);
            // These images are transparent and are not raycast targets, so the GraphicRaycaster
            // leaves them out of its hits.
            img.color = new Color(1, 1, 1, 0);
            img.raycastTarget = false;
        }
        msg.AddComponent<MsgPanelCtrl>();

        GameObject pause = UI("PausePanel", c, active: false);
        pause.AddComponent<PausePanelCtrl>();
        GameObject over = UI("OverPanel", c, active: false);
        over.AddComponent<OverPanelCtrl>();
        GameObject pass = UI("PassPanel", c, active: false);
        foreach (string name in new[] { "HomeBtn", "RetryBtn", "NextBtn" }) Img(name, pass.transform);
        pass.AddComponent<PassPanelCtrl>();
        // Stays null outside challenge, which leaves ui.revivePanel null through the
        // null-conditional below.
        GameObject revive = null;
        if (challenge)
        {
            revive = UI("RevivePanel", c, active: false);
            Transform bg = UI("ReviveBG", revive.transform).transform;
            Img("XBtn", bg, 150, 100, 60, 60);
            Img("ReviveBtn", bg, 0, 0, 200, 200);
            revive.AddComponent<RevivePanelCtrl>();
        }

        GameUIManager ui = canvas.AddComponent<GameUIManager>();
        ui.gamePanel = game.transform;
        ui.pausePanel = pause.transform;
        ui.msgPanel = msg.transform;
        ui.overPanel = over.transform;
        ui.passPanel = pass.transform;
        ui.revivePanel = revive?.transform;
    }
}
