// The example host: does Unity's part. Loads a scene (its views and settings from Resources "Scenes/<scene>/",
// then its start object), runs frames, and reads typed commands from standard input, one a line.
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;

public static class Program
{
    static int Main(string[] args)
    {
        string root = Path.GetDirectoryName(Path.GetDirectoryName(SourcePath()));
        EngineHost.ResourceRoots.Add(Path.Combine(root, "Resources"));
        EngineHost.SceneLoader = LoadScene;
        if (Environment.GetEnvironmentVariable("GAME_ONLINE") == "1")   // the device has a connection (only file:// and loopback answer)
            EngineHost.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        EngineHost.LoadLevelNow(args.Length > 0 ? args[0] : "menu");
        EngineHost.Frame();

        string line;
        while (!EngineHost.HasQuit && (line = Console.ReadLine()) != null)   // the game may quit itself (back on the main menu)
        {
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            if (words[0] == "quit") break;
            try { Run(words[0], words.Length > 1 ? words[1] : ""); }
            catch (Exception e) { Console.WriteLine("! " + e.Message); }
        }
        if (!EngineHost.HasQuit) Application.Quit();
        return 0;
    }

    static string SourcePath([CallerFilePath] string path = "") => path;

    // Unity's part of loading a scene: the scene's objects, then its start object, which starts the framework.
    public static void LoadScene(string scene)
    {
        foreach (GameObject prefab in Resources.LoadAll("Scenes/" + scene).OfType<GameObject>().OrderBy(p => p.name))
            UnityEngine.Object.Instantiate(prefab).name = prefab.name;
        string start = scene == "menu" ? "WakeUp" : scene == "Race" ? "WakeUpInGame" : scene;
        Type type = Types.GetType(start, "Assembly-CSharp");
        if (type != null && UnityEngine.Object.FindObjectOfType(type) == null)
            new GameObject(start).AddComponent(type);
    }

    // PATH is a GameObject.Find path ("2D GUI/Interactive/MainMenu/StartButton") or an object's name; it may hold
    // spaces: the shortest run of words that names an active object is taken, the rest of the line is returned.
    // "PARENT/NAME#K" is the K-th active child called NAME (grid items share one name).
    static GameObject Find(string text, out string rest)
    {
        string[] w = text.Split(' ');
        for (int n = 1; n <= w.Length; n++)
        {
            GameObject go = FindPath(string.Join(" ", w.Take(n)));
            if (go != null) { rest = string.Join(" ", w.Skip(n)); return go; }
        }
        throw new ArgumentException("no active object " + text);
    }
    static GameObject Find(string text) => Find(text, out _);

    static GameObject FindPath(string path)
    {
        int hash = path.LastIndexOf('#'), slash = path.LastIndexOf('/'), k;
        if (hash < slash || !int.TryParse(path.Substring(hash + 1), out k)) return GameObject.Find(path);
        GameObject parent = GameObject.Find(path.Substring(0, Math.Max(slash, 0)));
        string name = path.Substring(slash + 1, hash - slash - 1);
        return parent?.transform.Cast<Transform>().Where(c => c.name == name && c.gameObject.activeInHierarchy).Skip(k - 1).FirstOrDefault()?.gameObject;
    }

    static void Run(string command, string args)
    {
        string rest;
        switch (command)
        {
            case "click": if (!UICamera.Click(Find(args))) Console.WriteLine("! cannot be pressed: " + args); break;
            case "drag": UICamera.Drag(Find(args, out rest), Find(rest)); break;
            case "press": if (!UICamera.Press(Find(args))) Console.WriteLine("! cannot be pressed: " + args); break;   // hold: press, wait, release
            case "release": UICamera.Release(); EngineHost.Frame(); break;
            case "tap":
                EngineHost.SetMousePosition(Camera.main.WorldToScreenPoint(Find(args).transform.position));
                EngineHost.PressMouse(); EngineHost.Frame();
                EngineHost.ReleaseMouse(); EngineHost.Frame();
                break;
            case "type": Find(args, out rest).GetComponent<UIInput>().value = rest; EngineHost.Frame(); break;
            case "back": EngineHost.PressKey(KeyCode.Escape); EngineHost.RunFrames(2); break;
            case "wait": EngineHost.RunSeconds(float.Parse(args, System.Globalization.CultureInfo.InvariantCulture)); break;
            case "show": Show(); break;
            default: Console.WriteLine("! commands: click PATH, tap PATH, drag PATH TO, press PATH, release, type PATH TEXT, back, wait SECONDS, show, quit"); break;
        }
    }

    // Prints the active GUI objects with their label texts, sprite names and colours other than white, and the 3D texts (the answers on fences).
    static void Show()
    {
        foreach (GameObject go in EngineHost.AllObjects.Where(g => g.activeInHierarchy && (g.GetComponent<UIWidget>() is UIWidget w && w.enabled || g.GetComponent<UIButton>() != null || g.GetComponent<UIButtonMessage>() != null || g.GetComponent<TextMesh>() != null)))
        {
            var s = new StringBuilder(PathOf(go.transform));
            UILabel label = go.GetComponent<UILabel>();
            UISprite sprite = go.GetComponent<UISprite>();
            if (label != null) s.Append("  \"" + label.text + "\"");
            if (go.GetComponent<TextMesh>() is TextMesh mesh) s.Append("  \"" + mesh.text + "\"");
            if (Mathf.RoundToInt(go.transform.localEulerAngles.z) % 360 != 0) s.Append("  (turned " + Mathf.RoundToInt(go.transform.localEulerAngles.z) + " deg)");
            if (sprite != null) s.Append("  [" + sprite.spriteName + "]");
            if (go.GetComponent<UIWidget>() is UIWidget widget && widget.color != Color.white) s.Append("  " + widget.color);
            if (go.GetComponent<UIButton>() != null || go.GetComponent<UIButtonMessage>() != null) s.Append("  (button)");
            Console.WriteLine(s);
        }
    }

    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
}
