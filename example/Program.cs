// The start: plays the host's part. Starts the download server stand-in and points the proxy setting
// at it, loads the top scene, then reads commands, one a line, and runs frames.
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
    public static void Main(string[] args) {
        // Every HttpClient that sets no proxy of its own now sends its requests to the address
        // DownloadServer.Start returns. This comes before Scenes.Start, so requests made while the
        // top scene loads already go there.
        HttpClient.DefaultProxy = new WebProxy(DownloadServer.Start());
        // The stub Application starts as ReachableViaLocalAreaNetwork. This override has to come
        // before Scenes.Start, because the first frame runs inside it.
        if (args.Contains("--offline")) Application.internetReachability = NetworkReachability.NotReachable;
        Scenes.Start();
        // Reading stops at end of input (ReadLine gives null), at a line that trims to quit, or
        // once Engine.quit is set, which Application.Quit does.
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit") Run(line);
    }

    // Does what the device or the user would; each event is followed by one frame.
    public static void Run(string line) {
        // Runs of spaces collapse, and a blank line returns before any frame runs.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        switch (w[0]) {
            case "frames":
                // Sleeps 16 ms after each frame, so frames 60 waits about a second, and it stops
                // early once quit is set. It returns, so no extra frame follows.
                for (int i = int.Parse(w[1]); i > 0 && !Engine.quit; i--) {
                    Engine.Frame();
                    Thread.Sleep(16);
                }
                return;
            case "tap": Engine.Touch(float.Parse(w[1]), float.Parse(w[2])); break;
            case "key": Engine.Key(Enum.Parse<KeyCode>(w[1])); break;
            // Words after METHOD are joined with single spaces into one argument, so click A B
            // hello world passes hello world. With no fourth word, null is sent.
            case "click": Click(w[1], w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null); break;
            case "found":
            case "lost":
                TrackableBehaviour target = UnityEngine.Object.FindObjectsOfType<TrackableBehaviour>().FirstOrDefault(t => t.TrackableName == w[1]);
                if (target == null) Console.WriteLine("no target " + w[1]);
                else target.OnTrackerUpdate(w[0] == "found" ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NOT_FOUND);
                break;
            case "show":
                foreach (GameObject go in Engine.Objects().Where(g => g.transform.parent == null)) Show(go.transform, "");
                foreach (string label in Engine.Labels()) Console.WriteLine("label: " + label);
                return;
            default: Console.WriteLine("commands: frames N, tap X Y, key Escape, click OBJECT METHOD [ARG], found NAME, lost NAME, show, quit"); return;
        }
        // Each event above is followed by exactly one frame, in which the scripts can react to it.
        Engine.Frame();
    }

    static void Click(string name, string method, string arg) {
        // An object that is inactive, or sits under an inactive parent, is skipped even when its
        // name matches.
        GameObject go = Engine.Objects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        if (go == null) Console.WriteLine("no active object " + name);
        else if (Locked(go)) Console.WriteLine(name + " is locked");
        else go.SendMessage(method, arg);
    }

    // A UI button that the web view has made not interactable.
    static bool Locked(GameObject go) { return go.GetComponent<Selectable>() is Selectable s && !s.interactable; }

    static void Show(Transform t, string indent) {
        GameObject go = t.gameObject;
        // Each level of depth adds two spaces of indent, and a line reads like Tag layer 8,
        // renderer on.
        string line = indent + go.name + (go.activeSelf ? "" : " (inactive)") + (go.layer != 0 ? " layer " + go.layer : "");
        if (go.GetComponent<Renderer>() is Renderer renderer) line += ", renderer " + (renderer.enabled ? "on" : "off");
        if (go.GetComponent<Image>() is Image image) line += ", fill " + image.fillAmount;
        if (go.GetComponent<Text>() is Text text) line += ", text \"" + text.text.Replace("\n", " ") + "\"";
        if (Locked(go)) line += ", locked";
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), indent + "  ");
    }
}
