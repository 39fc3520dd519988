// Stand-in for the Unity player (host program): starts the scene's start object, runs frames, and takes a person's commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

static class Program
{
    const int QuietFrames = 150;  // a command's effects are settled after this many frames (5 s of game time) with no request in flight
    const int MaxSettleFrames = 9000;
    const string Usage = "commands: show | click PATH | click gui:TEXT | type PATH TEXT (\\n: Enter) | type gui:N TEXT | wait SECONDS | key K | quit";

    static Type basePanelType;

    static int Main(string[] args)
    {
        string startName = "GameMain", scriptPath = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--script" && i + 1 < args.Length) scriptPath = args[++i];
            else startName = args[i];
        }

        Assembly game = Assembly.Load("Assembly-CSharp");
        Type startType = game.GetType(startName);
        if (startType == null)
            foreach (Type t in game.GetTypes())
                if (t.Name == startName) { startType = t; break; }
        if (startType == null || !typeof(Component).IsAssignableFrom(startType))
        {
            Console.WriteLine("player: start object '" + startName + "' is not in the build yet");
            return 2;
        }
        foreach (Type t in game.GetTypes())
            if (t.Name == "UIBasePanel") { basePanelType = t; break; }

        Console.OutputEncoding = Encoding.UTF8;
        new GameObject(startName).AddComponent(startType);

        TextReader input = scriptPath != null ? new StreamReader(scriptPath, Encoding.UTF8) : Console.In;
        while (true)
        {
            Settle();
            if (PlayerLoop.QuitRequested) { Console.WriteLine("player: the game quit"); return 0; }
            if (scriptPath == null) Console.Write("> ");
            string line = input.ReadLine();
            if (line == null) return 0;
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            if (scriptPath != null) Console.WriteLine("> " + line);
            if (!Run(line)) return 0;
        }
    }

    // Runs frames until no request is in flight and QuietFrames frames in a row have passed, capped.
    static void Settle()
    {
        int quiet = 0;
        for (int i = 0; i < MaxSettleFrames && quiet < QuietFrames && !PlayerLoop.QuitRequested; i++)
        {
            Frame();
            quiet = Pending() ? 0 : quiet + 1;
        }
    }

    static List<string> shownPanels = new List<string>();

    // One frame; panels that opened or closed in it are logged.
    static void Frame()
    {
        PlayerLoop.Step();
        List<GameObject> panels = Panels();
        var now = panels.ConvertAll(p => p.name);
        foreach (GameObject panel in panels)
        {
            if (shownPanels.Contains(panel.name)) continue;
            Console.WriteLine("player: panel opened: " + panel.name);
            // A message that goes by itself (the toast) is shown as it opens.
            if (basePanelType != null && panel.GetComponent(basePanelType) == null) ShowChildren(panel.transform, "");
        }
        foreach (string name in shownPanels) if (!now.Contains(name)) Console.WriteLine("player: panel closed: " + name);
        shownPanels = now;
    }

    static bool Pending()
    {
        return WWW.pending;
    }

    // Returns false when the player should stop.
    static bool Run(string line)
    {
        string[] parts = line.Split(new[] { ' ' }, 2);
        string cmd = parts[0], rest = parts.Length > 1 ? parts[1].Trim() : "";
        switch (cmd)
        {
            case "quit":
                return false;
            case "show":
                Show();
                return true;
            case "wait":
                float seconds;
                if (!float.TryParse(rest, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds) || seconds < 0f) break;
                int frames = (int)Math.Round(seconds / PlayerLoop.FrameTime);
                for (int i = 0; i < frames && !PlayerLoop.QuitRequested; i++) Frame();
                Console.WriteLine("waited " + rest + " s");
                return true;
            case "key":
                // The key is held down for one frame (GetKey and GetKeyDown answer it), then let go.
                KeyCode key;
                if (!Enum.TryParse(rest, out key)) break;
                Input.pressed = key;
                Frame();
                Input.pressed = null;
                Console.WriteLine("pressed " + rest);
                return true;
            case "click":
                if (rest.Length == 0) break;
                if (rest.StartsWith("gui:"))
                {
                    string text = rest.Substring(4);
                    if (!GUI.drawn.Contains("Button: " + text)) { Console.WriteLine("no such object: " + rest); return true; }
                    GUI.Click(text);
                    Frame();
                    Console.WriteLine("clicked " + rest);
                    return true;
                }
                GameObject target = FindByPath(rest);
                if (target == null) Console.WriteLine("no such object: " + rest);
                else if (!UICamera.Click(target)) Console.WriteLine("not clickable (no active UICamera or collider off): " + rest);
                else Console.WriteLine("clicked " + rest);
                return true;
            case "type":
                int space = rest.IndexOf(' ');
                if (space <= 0) break;
                // "\n" in TEXT is a new line (the Enter key of a text field).
                string path = rest.Substring(0, space), value = rest.Substring(space + 1).Replace("\\n", "\n");
                // An OnGUI text field, by its number as `show` lists it.
                if (path.StartsWith("gui:"))
                {
                    int number;
                    if (!int.TryParse(path.Substring(4), out number) || !GUI.drawn.Exists(d => d.StartsWith("TextField " + number + ": "))) { Console.WriteLine("no such object: " + path); return true; }
                    GUI.Type(number, value);
                    Frame();
                    Console.WriteLine("typed");
                    return true;
                }
                GameObject field = FindByPath(path);
                if (field == null) Console.WriteLine("no such object: " + path);
                else if (!UICamera.Type(field, value)) Console.WriteLine("not an input that takes text: " + path);
                else Console.WriteLine("typed");
                return true;
        }
        Console.WriteLine(Usage);
        return true;
    }

    // The open panels: active objects holding a UIBasePanel (or, before UIBasePanel exists, an NGUI UIPanel), outermost only.
    static List<GameObject> Panels()
    {
        var panels = new List<GameObject>();
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            if (!IsPanel(t.gameObject)) continue;
            bool nested = false;
            for (Transform p = t.parent; p != null && !nested; p = p.parent) nested = IsPanel(p.gameObject);
            if (!nested) panels.Add(t.gameObject);
        }
        return panels;
    }

    static bool IsPanel(GameObject go)
    {
        if (!go.activeInHierarchy) return false;
        if (basePanelType == null) return go.GetComponent<UIPanel>() != null;
        // A panel of the game's, or another UIPanel on its own (the toast message).
        return go.GetComponent(basePanelType) != null || go.GetComponent<UIPanel>() != null;
    }

    static GameObject FindByPath(string path)
    {
        foreach (GameObject panel in Panels())
        {
            // A panel's name may hold slashes itself (a view in a folder: "Shop/ShopPanel").
            if (path == panel.name) return panel;
            if (!path.StartsWith(panel.name + "/")) continue;
            Transform t = FindActive(panel.transform, path.Substring(panel.name.Length + 1).Split('/'), 0);
            if (t != null) return t.gameObject;
        }
        return null;
    }

    // The first active object at the path; of rows with one name (a list's copies) the first whose rest of the path is
    // active, or with NAME#N (as `show` prints them) the N-th active row of that name.
    static Transform FindActive(Transform parent, string[] names, int index)
    {
        if (index == names.Length) return parent;
        string name = names[index];
        int nth = 0, hash = name.LastIndexOf('#');
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), out nth)) name = name.Substring(0, hash);
        int seen = 0;
        foreach (Transform child in parent)
        {
            if (child.name != name || !child.gameObject.activeInHierarchy) continue;
            if (nth > 0 && ++seen != nth) continue;
            Transform found = FindActive(child, names, index + 1);
            if (found != null || nth > 0) return found;
        }
        return null;
    }

    static void Show()
    {
        List<GameObject> panels = Panels();
        if (panels.Count == 0) Console.WriteLine("no open panels");
        foreach (GameObject panel in panels)
        {
            Console.WriteLine("panel " + panel.name);
            ShowChildren(panel.transform, "");
        }
        if (GUI.drawn.Count > 0)
        {
            Console.WriteLine("OnGUI (click gui:TEXT)");
            foreach (string drawn in GUI.drawn) Console.WriteLine("  " + Flat(drawn));
        }
    }

    static void ShowChildren(Transform parent, string prefix)
    {
        Dictionary<string, int> rows = new Dictionary<string, int>();
        foreach (Transform child in parent)
            if (child.gameObject.activeInHierarchy) rows[child.name] = rows.GetValueOrDefault(child.name) + 1;
        Dictionary<string, int> seen = new Dictionary<string, int>();
        foreach (Transform child in parent)
        {
            GameObject go = child.gameObject;
            if (!go.activeInHierarchy) continue;
            // Rows of one name are numbered (NAME#N), so `click` can reach each.
            seen[go.name] = seen.GetValueOrDefault(go.name) + 1;
            string path = prefix + go.name + (rows[go.name] > 1 ? "#" + seen[go.name] : "");
            UILabel label = go.GetComponent<UILabel>();
            if (label != null && label.enabled) Console.WriteLine("  label  " + path + ": \"" + Flat(label.text) + "\"");
            UIInput field = go.GetComponent<UIInput>();
            if (field != null && field.enabled) Console.WriteLine("  input  " + path + ": \"" + Flat(field.value) + "\"");
            UIButton button = go.GetComponent<UIButton>();
            UIEventListener listener = go.GetComponent<UIEventListener>();
            if (button != null && !button.isEnabled) Console.WriteLine("  button " + path + " (disabled)");
            else if (button != null || go.GetComponent<UIToggle>() != null || (listener != null && listener.onClick != null))
                Console.WriteLine("  button " + path);
            ShowChildren(child, path + "/");
        }
    }

    static string Flat(string s)
    {
        return (s ?? "").Replace("\r", "").Replace("\n", "\\n");
    }
}
