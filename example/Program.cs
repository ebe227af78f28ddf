// The host program: the Unity player's part. It loads the first scene, runs frames of 1/60 s and
// passes the commands read from standard input on to the game, one a line.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public const string FirstScene = "SCENE_LOAD";

    static Vector2 finger;

    /// <summary>
    /// Runs against the console with a data folder named PingPong under the user's local
    /// application data, and returns Run's exit code.
    /// </summary>
    public static int Main(string[] args)
    {
        string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "PingPong");
        return Run(args, Console.In, Console.Out, data);
    }

    // args: [first scene] [-nolog] [-screen-width W] [-screen-height H]
    public static int Run(string[] args, TextReader input, TextWriter output, string dataFolder)
    {
        // Any argument that is not a flag names the first scene, and a later one wins;
        // -screen-width and -screen-height consume the next argument, which must parse as an
        // integer.
        string first = FirstScene;
        bool log = true;
        int width = 1280, height = 720;
        // finger is static, so each Run starts the touch point again at (0, 0).
        finger = Vector2.zero;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "-nolog") log = false;
            else if (args[i] == "-screen-width") width = int.Parse(args[++i]);
            else if (args[i] == "-screen-height") height = int.Parse(args[++i]);
            else first = args[i];
        }
        EngineHost.Boot(dataFolder, log);
        Screen.SetResolution(width, height, true);
        Scenes.Register();
        // Set before the first LoadScene so that this scene's load is reported too.
        EngineHost.SceneLoaded = name => output.WriteLine("scene " + name);
        EngineHost.LoadScene(first);
        string line;
        // Reading stops at end of input or once the game asks to quit; "quit" is printed only in
        // the second case.
        while (!EngineHost.QuitRequested && (line = input.ReadLine()) != null)
        {
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines, and lines whose first word starts with #, are skipped.
            if (w.Length == 0 || w[0].StartsWith("#")) continue;
            if (!Execute(w, output)) output.WriteLine("unknown command: " + line);
        }
        if (EngineHost.QuitRequested) output.WriteLine("quit");
        EngineHost.CloseLog();
        return 0;
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same under any locale.
    /// </summary>
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Frames(float seconds)
    {
        // Rounds seconds to whole 1/60 s frames: 0.5 runs 30 Steps and 0.005 runs none; it stops
        // early if a quit is requested.
        for (int i = (int)Math.Round(seconds * 60); i > 0 && !EngineHost.QuitRequested; i--) EngineHost.Step();
    }

    static bool Execute(string[] w, TextWriter output)
    {
        switch (w[0])
        {
            case "wait":
                Frames(F(w[1]));
                return true;
            case "send":
                GameObject go = GameObject.Find(w[1]);
                if (go == null) output.WriteLine("not found: " + w[1]);
                else if (w.Length < 4) go.SendMessage(w[2]);
                else
                {
                    // The words after the method name are joined with spaces and passed as an int
                    // when they parse as one, else as a string: "send X M 3" passes 3, and "send X
                    // M a b" passes "a b".
                    string arg = string.Join(" ", w, 3, w.Length - 3);
                    go.SendMessage(w[2], int.TryParse(arg, out int n) ? n : arg);
                }
                return true;
            case "key":
                EngineHost.PressKey(Enum.Parse<KeyCode>(w[1]));
                EngineHost.Step();
                EngineHost.Step();
                return true;
            case "touch":
                finger = new Vector2(F(w[1]), F(w[2]));
                EngineHost.SetTouch(finger);
                EngineHost.Step();
                return true;
            case "drag":
                // Moves the finger in a straight line from where it last was, over at least one
                // frame; from (0, 0), "drag 100 200 0.5" runs 30 frames, reaching (50, 100) on
                // frame 15 and exactly (100, 200) on the last.
                Vector2 from = finger, to = new Vector2(F(w[1]), F(w[2]));
                int frames = Math.Max(1, (int)Math.Round(F(w[3]) * 60));
                for (int i = 1; i <= frames && !EngineHost.QuitRequested; i++)
                {
                    finger = from + (to - from) * (i / (float)frames);
                    EngineHost.SetTouch(finger);
                    EngineHost.Step();
                }
                return true;
            case "release":
                // finger is kept, so a later drag starts from the last touch point.
                EngineHost.ReleaseTouch();
                EngineHost.Step();
                return true;
            case "show":
                Show(w.Length > 1 ? w[1] : null, output);
                return true;
            case "prefs":
                foreach (var kv in EngineHost.Prefs) output.WriteLine(kv.Key + "=" + kv.Value);
                return true;
        }
        return false;
    }

    /// <summary>
    /// Names joined by slashes from the root down, such as Canvas/GamePanel/PauseBtn.
    /// </summary>
    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    // Active objects with their position, Text and Image fill/alpha.
    static void Show(string path, TextWriter output)
    {
        foreach (GameObject go in EngineHost.ActiveObjects())
        {
            string p = PathOf(go.transform);
            // A path keeps the object itself and its descendants; matching on the path plus "/"
            // keeps Canvas/Game from also taking Canvas/GamePanel.
            if (path != null && p != path && !p.StartsWith(path + "/")) continue;
            StringBuilder sb = new StringBuilder(p);
            // UI objects print their anchored position, and others their world position.
            if (go.transform is RectTransform rt) sb.Append(" ").Append(rt.anchoredPosition);
            else sb.Append(" ").Append(go.transform.position);
            Text text = go.GetComponent<Text>();
            if (text != null) sb.Append(" text=\"").Append(text.text).Append('"');
            Image img = go.GetComponent<Image>();
            if (img != null) sb.Append(FormattableString.Invariant($" fill={img.fillAmount:F2} alpha={img.color.a:F2}"));
            // grey appears only when the Image colour's red part is below 1.
            if (img != null && img.color.r < 1) sb.Append(FormattableString.Invariant($" grey={img.color.r:F2}"));
            if (img != null && img.sprite != null) sb.Append(" sprite=").Append(img.sprite.name);
            output.WriteLine(sb.ToString());
        }
    }
}
