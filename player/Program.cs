// The example host: does Unity's part. Loads a scene (its views and settings from Resources "Scenes/<scene>/",
// then its start object), runs frames, and reads typed commands from standard input, one a line.
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;

static class Program
{
    static int Main(string[] args)
    {
        string root = Path.GetDirectoryName(Path.GetDirectoryName(SourcePath()));
        EngineHost.ResourceRoots.Add(Path.Combine(root, "001_part", "Resources"));
        EngineHost.ResourceRoots.Add(Path.Combine(root, "002_part", "Resources"));
        EngineHost.SceneLoader = LoadScene;
        EngineHost.LoadLevelNow(args.Length > 0 ? args[0] : "menu");
        EngineHost.Frame();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            if (words[0] == "quit") break;
            try { Run(words); }
            catch (Exception e) { Console.WriteLine("! " + e.Message); }
        }
        EngineHost.Quit();
        return 0;
    }

    static string SourcePath([CallerFilePath] string path = "") => path;

    // Unity's part of loading a scene: the scene's objects, then its start object, which starts the framework.
    static void LoadScene(string scene)
    {
        foreach (GameObject prefab in Resources.LoadAll("Scenes/" + scene).OfType<GameObject>().OrderBy(p => p.name))
            UnityEngine.Object.Instantiate(prefab).name = prefab.name;
        string start = scene == "menu" ? "WakeUp" : scene == "Race" ? "WakeUpInGame" : scene;
        Type type = Types.GetType(start, "Assembly-CSharp");
        if (type != null && UnityEngine.Object.FindObjectOfType(type) == null)
            new GameObject(start).AddComponent(type);
    }

    // PATH is a GameObject.Find path ("2D GUI/Interactive/MainMenu/StartButton") or an object's name.
    static GameObject Find(string path)
    {
        GameObject go = GameObject.Find(path);
        if (go == null) throw new ArgumentException("no active object " + path);
        return go;
    }

    static void Run(string[] w)
    {
        switch (w[0])
        {
            case "click": if (!UICamera.Click(Find(w[1]))) Console.WriteLine("! cannot be pressed: " + w[1]); break;
            case "drag": UICamera.Drag(Find(w[1]), Find(w[2])); break;
            case "tap":
                EngineHost.SetMousePosition(Camera.main.WorldToScreenPoint(Find(w[1]).transform.position));
                EngineHost.PressMouse(); EngineHost.Frame();
                EngineHost.ReleaseMouse(); EngineHost.Frame();
                break;
            case "type": Find(w[1]).GetComponent<UIInput>().value = w.Length > 2 ? w[2] : ""; EngineHost.Frame(); break;
            case "back": EngineHost.PressKey(KeyCode.Escape); EngineHost.RunFrames(2); break;
            case "wait": EngineHost.RunSeconds(float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture)); break;
            case "show": Show(); break;
            default: Console.WriteLine("! commands: click PATH, tap PATH, drag PATH TO, type PATH TEXT, back, wait SECONDS, show, quit"); break;
        }
    }

    // Prints the active GUI objects with their label texts and sprite names.
    static void Show()
    {
        foreach (GameObject go in EngineHost.AllObjects.Where(g => g.activeInHierarchy && g.GetComponent<UIWidget>() != null || g.GetComponent<UIButton>() != null))
        {
            if (!go.activeInHierarchy) continue;
            var s = new StringBuilder(PathOf(go.transform));
            UILabel label = go.GetComponent<UILabel>();
            UISprite sprite = go.GetComponent<UISprite>();
            if (label != null) s.Append("  \"" + label.text + "\"");
            if (sprite != null) s.Append("  [" + sprite.spriteName + "]");
            if (go.GetComponent<UIButton>() != null) s.Append("  (button)");
            Console.WriteLine(s);
        }
    }

    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
}
