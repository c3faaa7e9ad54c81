// Stand-in for the Unity engine's runtime classes that the scripts call: Application, Screen, Time,
// Input, GUI, Debug, Gizmos, PlayerPrefs, Resources, Physics and the built-in components. Output that
// the device would show (sound, animation, gizmos) is printed. The engine and renderer are not rebuilt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
public enum SystemLanguage { English, Japanese }
public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
public enum KeyCode { Escape = 27 }
public enum MeshTopology { Triangles, Quads, Lines, LineStrip, Points }

public static class Application {
    // The device's storage: the folder named by STUB_DEVICE, else stub-device in the temp folder.
    static readonly string root = Environment.GetEnvironmentVariable("STUB_DEVICE") ?? Path.Combine(Path.GetTempPath(), "stub-device");
    internal static string Folder(string name) { return Directory.CreateDirectory(Path.Combine(root, name)).FullName; }
    public static string persistentDataPath { get { return Folder("files"); } }
    public static string temporaryCachePath { get { return Folder("cache"); } }
    public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
    public static SystemLanguage systemLanguage {
        get { return (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("ja") ? SystemLanguage.Japanese : SystemLanguage.English; }
    }
    public static int loadedLevel { get; internal set; }
    public static void LoadLevel(int index) { Engine.pendingLevel = index; }
    public static void LoadLevel(string name) { Engine.pendingLevel = name; }
    public static void Quit() {
        Console.WriteLine("Application.Quit");
        Engine.quit = true;
    }
}

public static class Screen {
    public static int width = 640, height = 1136;
    public static ScreenOrientation orientation = ScreenOrientation.Portrait;
    public static bool autorotateToPortrait, autorotateToLandscapeLeft, autorotateToLandscapeRight, autorotateToPortraitUpsideDown;
}

public static class Time {
    public static float time { get; internal set; }
}

public struct Touch {
    public Vector2 position;
    public TouchPhase phase;
}
public class Gyroscope { }
public class LocationService { }
public class Compass { }

// Touches and keys are set by the host for one frame.
public static class Input {
    internal static Touch[] touches = new Touch[0];
    internal static KeyCode? key;
    internal static void Clear() { touches = new Touch[0]; key = null; }
    public static int touchCount { get { return touches.Length; } }
    public static Touch GetTouch(int index) { return touches[index]; }
    public static bool GetKeyDown(KeyCode k) { return key == k; }
    public static Gyroscope gyro { get; } = new Gyroscope();
    public static LocationService location { get; } = new LocationService();
    public static Compass compass { get; } = new Compass();
}

public class GUIStyleState { public Texture2D background; }
public class GUIStyle { public GUIStyleState normal = new GUIStyleState(); }
public class GUISkin : ScriptableObject {
    readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();
    public GUIStyle GetStyle(string styleName) {
        if (!styles.ContainsKey(styleName)) styles[styleName] = new GUIStyle();
        return styles[styleName];
    }
}

public static class GUI {
    internal static List<string> labels = new List<string>();
    // True when the frame's touch (GUI coordinates: y from the top) lies in the rect.
    public static bool Button(Rect position, string text, GUIStyle style) {
        // Unity's GUI.Button reports a click once, when the press is released inside the rect.
        // Here any touch inside the rect, in any phase, makes the call true for that frame, and
        // text and style are ignored.
        return Input.touchCount > 0 && position.Contains(new Vector2(Input.GetTouch(0).position.x, Screen.height - Input.GetTouch(0).position.y));
    }
    public static void Label(Rect position, string text) { labels.Add(text); }
}

public static class Debug {
    public static void Log(object message) { Console.WriteLine(message); }
    public static void LogError(object message) { Console.WriteLine("error: " + message); }
}

public static class Gizmos {
    public static Color color;
    public static void DrawLine(Vector3 from, Vector3 to) { Console.WriteLine("gizmo " + color + ": " + from + " -> " + to); }
}

// Saved to a file in persistentDataPath and read back at the next start.
public static class PlayerPrefs {
    internal static Dictionary<string, string> prefs;
    static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
    static Dictionary<string, string> Prefs {
        get {
            return prefs ??= File.Exists(FilePath)
                ? File.ReadAllLines(FilePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => p[1])
                : new Dictionary<string, string>();
        }
    }
    public static int GetInt(string key, int defaultValue) { return Prefs.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue; }
    public static void SetInt(string key, int value) { Prefs[key] = value.ToString(); }
    /// <summary>
    /// Only Save writes the file in this stub. Unity also writes changed preferences when the
    /// application quits, so values set without Save are lost here at exit.
    /// </summary>
    public static void Save() { File.WriteAllLines(FilePath, Prefs.Select(p => p.Key + "=" + p.Value)); }
}

public static class Resources {
    public static T Load<T>(string path) where T : Object { return Engine.resources.TryGetValue(path, out Object o) ? o as T : null; }
    /// <summary>
    /// Empty here, while Unity unloads assets that nothing references anymore.
    /// </summary>
    public static void UnloadUnusedAssets() { }
}

public static class Physics {
    // Enabled colliders on active objects whose layer is in the mask: a box of the collider's size at its position.
    public static bool Raycast(Ray ray, float distance, int layerMask) {
        return Object.FindObjectsOfType<Collider>().Any(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && Hits(ray, distance, c));
    }
    static bool Hits(Ray ray, float distance, Collider c) {
        float near = 0, far = distance;
        Vector3 centre = c.transform.position;
        for (int i = 0; i < 3; i++) {
            float o = ray.origin[i], d = ray.direction[i], low = centre[i] - c.size[i] / 2, high = centre[i] + c.size[i] / 2;
            if (d == 0) {
                if (o < low || o > high) return false;
                continue;
            }
            float t1 = (low - o) / d, t2 = (high - o) / d;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
        }
        return near <= far;
    }
}

public class Camera : Behaviour {
    public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera"); } }
    // A ray from the screen point at the camera's depth, along +z.
    public Ray ScreenPointToRay(Vector3 position) { return new Ray(new Vector3(position.x, position.y, transform.position.z), Vector3.forward); }
}
public class Renderer : Behaviour { }
public class Collider : Behaviour { public Vector3 size = Vector3.one; }
public class Canvas : Behaviour { }
public class Animator : Behaviour {
    public void SetTrigger(string name) { Console.WriteLine("animator " + gameObject.name + ": " + name); }
}
public class AudioClip : Object { }
public class AudioSource : Behaviour {
    public AudioClip clip;
    public void PlayOneShot(AudioClip clip) { Console.WriteLine("sound: " + clip.name); }
}
public class Sprite : Object { }

public class Mesh : Object {
    readonly Dictionary<int, int[]> indices = new Dictionary<int, int[]>();
    readonly Dictionary<int, MeshTopology> topologies = new Dictionary<int, MeshTopology>();
    public int[] GetIndices(int submesh) { return (int[])indices[submesh].Clone(); }
    public MeshTopology GetTopology(int submesh) { return topologies[submesh]; }
    public void SetIndices(int[] indices, MeshTopology topology, int submesh) {
        this.indices[submesh] = indices;
        topologies[submesh] = topology;
    }
}
public class MeshFilter : Component { public Mesh mesh = new Mesh(); }
}
