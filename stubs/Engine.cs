// Stand-in for the Unity player: its loop (Start, Update, coroutines, Invoke, OnGUI, end of frame, level
// loads), its scene loader (levels, prefabs, resources and the serialized fields that scenes set) and the
// device input. The host (example/ and tests/) drives it; the engine itself is not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public static class Engine {
    internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    internal static List<GameObject> all = new List<GameObject>();
    internal static List<Coroutine> routines = new List<Coroutine>();
    internal static List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
    internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
    static List<Tuple<string, Action>> levels = new List<Tuple<string, Action>>();
    internal static object pendingLevel;
    internal static bool loading;
    public static int frameCount { get; private set; }
    public static bool quit { get; internal set; }

    // ---- the host's side ----
    public static void AddLevel(string name, Action build) { levels.Add(Tuple.Create(name, build)); }
    public static void AddResource(string path, Object asset) { resources[path] = asset; }
    // Keeps the object out of the scene, as a prefab is: Instantiate makes the copy that is in it.
    public static GameObject Prefab(GameObject go) { go.prefab = true; return go; }
    public static void Touch(float x, float y) { Input.touches = new[] { new Touch { position = new Vector2(x, y), phase = TouchPhase.Began } }; }
    public static void Key(KeyCode key) { Input.key = key; }
    public static IEnumerable<GameObject> Objects() { return all.Where(g => g.InScene).ToArray(); }
    public static string[] Labels() { return GUI.labels.ToArray(); }

    // Sets a serialized field, as the scene file does; enum values may be given by name.
    public static T Set<T>(this T target, string field, object value) {
        for (Type t = target.GetType(); t != null; t = t.BaseType) {
            FieldInfo f = t.GetField(field, Members | BindingFlags.DeclaredOnly);
            if (f == null) continue;
            f.SetValue(target, value is string s && f.FieldType.IsEnum ? Enum.Parse(f.FieldType, s) : value);
            return target;
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    // Forgets every object, level, resource and setting in memory: a new start of the app.
    public static void Reset() {
        foreach (GameObject g in all.ToArray()) Object.Destroy(g);
        routines.Clear(); invokes.Clear(); resources.Clear(); levels.Clear(); GUI.labels.Clear();
        pendingLevel = null; quit = false; frameCount = 0; Time.time = 0;
        Input.Clear();
        PlayerPrefs.prefs = null;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Screen.width = 640; Screen.height = 1136;
    }

    public static void Frame() {
        frameCount++;
        Time.time += 1f / 60f;
        foreach (MonoBehaviour b in Behaviours().Where(b => !b.started)) {
            if (!Running(b)) continue;
            b.started = true;
            if (Call(b, "Start", null, out object result) && result is IEnumerator e) b.StartCoroutine(e);
        }
        foreach (MonoBehaviour b in Behaviours()) if (b.started && Running(b)) Call(b, "Update");
        Resume(false);
        foreach (var i in invokes.ToArray().Where(i => Time.time >= i.Item3)) {
            invokes.Remove(i);
            if (i.Item1) Call(i.Item1, i.Item2);
        }
        GUI.labels.Clear();
        foreach (MonoBehaviour b in Behaviours()) if (Running(b)) { Call(b, "OnGUI"); Call(b, "OnDrawGizmos"); }
        Resume(true);
        Input.Clear();
        if (pendingLevel != null) LoadLevel();
    }

    // ---- inside the engine ----
    internal static IEnumerable<Component> Components() {
        return Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToArray();
    }
    static IEnumerable<MonoBehaviour> Behaviours() { return Components().OfType<MonoBehaviour>().Where(b => b.enabled).ToArray(); }
    static bool Running(Behaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy && b.gameObject.InScene; }

    // Awake for the components of an active object in the level, once, when it is added or becomes active.
    internal static void Awake(GameObject go) {
        if (loading || !go.InScene || !go.activeInHierarchy) return;
        foreach (Component c in go.GetComponentsInChildren<Component>().Where(c => !c.awoken)) {
            c.awoken = true;
            if (c is MonoBehaviour b) Call(b, "Awake");
        }
    }

    internal static bool Call(MonoBehaviour target, string method, object arg = null) { return Call(target, method, arg, out _); }

    // Calls a message by name at any access level, base classes included; false when there is none.
    static bool Call(MonoBehaviour target, string method, object arg, out object result) {
        result = null;
        MethodInfo m = null;
        for (Type t = target.GetType(); m == null && t != null; t = t.BaseType)
            m = t.GetMethods(Members | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == method);
        if (m == null) return false;
        ParameterInfo[] ps = m.GetParameters();
        object[] args = ps.Length == 0 ? null : new[] { arg is string s && ps[0].ParameterType != typeof(string) ? Convert.ChangeType(s, ps[0].ParameterType) : arg };
        try {
            result = m.Invoke(target, args);
        } catch (TargetInvocationException e) {
            Debug.LogError(e.InnerException);
        }
        return true;
    }

    internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body) {
        var c = new Coroutine { owner = owner, body = body };
        routines.Add(c);
        Step(c);
        return c;
    }

    static void Step(Coroutine c) {
        try {
            c.done = !c.body.MoveNext();
        } catch (Exception e) {
            Debug.LogError(e);
            c.done = true;
        }
        if (c.done) { routines.Remove(c); return; }
        c.wait = c.body.Current;
        c.frame = frameCount;
        c.until = Time.time + (c.wait is WaitForSeconds w ? w.seconds : 0);
    }

    static void Resume(bool endOfFrame) {
        foreach (Coroutine c in routines.ToArray()) {
            if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; routines.Remove(c); continue; }
            bool ready;
            if (c.wait is WaitForEndOfFrame) ready = endOfFrame;
            else if (endOfFrame) ready = false;
            else if (c.wait is WWW www) ready = www.isDone;
            else if (c.wait is Coroutine other) ready = other.done;
            else ready = frameCount > c.frame && Time.time >= c.until;
            if (ready) Step(c);
        }
    }

    static void LoadLevel() {
        object level = pendingLevel;
        pendingLevel = null;
        int index = level is int i ? i : levels.FindIndex(l => l.Item1 == (string)level);
        if (index < 0 || index >= levels.Count) { Debug.LogError("Level " + level + " couldn't be loaded"); return; }
        foreach (GameObject g in Objects().Where(g => g.transform.parent == null && !g.keep)) Object.Destroy(g);
        Application.loadedLevel = index;
        loading = true;
        levels[index].Item2();
        loading = false;
        foreach (GameObject g in Objects()) Awake(g);
    }
}
}
