// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour. Only what the scripts call; the engine itself is not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine {

public class Object {
    public string name;
    internal bool destroyed;

    // As in Unity, a destroyed object compares equal to null.
    public static bool operator ==(Object a, Object b) {
        bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
        return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
    }
    public static bool operator !=(Object a, Object b) { return !(a == b); }
    public static implicit operator bool(Object o) { return o != null; }
    public override bool Equals(object o) { return o is Object obj ? this == obj : o == null && destroyed; }
    public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

    public static void Destroy(Object obj) {
        // Destruction here is immediate: the object reads as null at once, and a GameObject leaves
        // its parent and the scene list. Unity delays it until the end of the current frame.
        if (obj) obj.OnDestroy();
    }
    internal virtual void OnDestroy() { destroyed = true; }

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
        Object copy = Instantiate(original);
        Transform t = GameObjectOf(copy).transform;
        t.position = position;
        t.localRotation = rotation;
        return copy;
    }

    // Clones the GameObject tree and its components' fields; references inside the tree point at the clones.
    public static Object Instantiate(Object original) {
        if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
        GameObject source = GameObjectOf(original);
        var map = new Dictionary<Object, Object>();
        bool loading = Engine.loading;
        Engine.loading = true;
        GameObject copy = Clone(source, map);
        copy.name = source.name + "(Clone)";
        foreach (var pair in map.Where(p => !(p.Key is Transform || p.Key is GameObject)))
            CopyFields(pair.Key, pair.Value, typeof(Component), map);
        Engine.loading = loading;
        Engine.Awake(copy);
        return map[original];
    }

    static GameObject Clone(GameObject source, Dictionary<Object, Object> map) {
        var go = new GameObject(source.name) { layer = source.layer, tag = source.tag, active = source.active };
        map[source] = go;
        map[source.transform] = go.transform;
        go.transform.localPosition = source.transform.localPosition;
        go.transform.localRotation = source.transform.localRotation;
        go.transform.localScale = source.transform.localScale;
        foreach (Component c in source.components.Where(c => !(c is Transform))) {
            var clone = (Component)Activator.CreateInstance(c.GetType(), true);
            clone.gameObject = go;
            go.components.Add(clone);
            map[c] = clone;
        }
        foreach (Transform child in source.transform.children)
            Clone(child.gameObject, map).transform.SetParent(go.transform, false);
        return go;
    }

    static void CopyFields(object source, object target, Type stop, Dictionary<Object, Object> map) {
        for (Type t = source.GetType(); t != stop && t != typeof(object); t = t.BaseType)
            foreach (var f in t.GetFields(Engine.Members | System.Reflection.BindingFlags.DeclaredOnly))
                f.SetValue(target, CopyValue(f.GetValue(source), map));
    }

    static object CopyValue(object value, Dictionary<Object, Object> map) {
        if (value is Object o) return map.TryGetValue(o, out Object clone) ? clone : o;
        if (value is Array array) {
            var copy = (Array)array.Clone();
            for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
            return copy;
        }
        Type t = value?.GetType();
        if (value is IList list && t.IsGenericType) {
            var copy = (IList)Activator.CreateInstance(t);
            foreach (object item in list) copy.Add(CopyValue(item, map));
            return copy;
        }
        // Serializable classes of the scripts are copied by value, as the engine does.
        if (t != null && t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly) {
            object copy = RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(value, copy, typeof(object), map);
            return copy;
        }
        return value;
    }

    static GameObject GameObjectOf(Object o) { return o as GameObject ?? ((Component)o).gameObject; }

    public static Object FindObjectOfType(Type type) {
        return Engine.Components().FirstOrDefault(type.IsInstanceOfType);
    }
    public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
    public static T[] FindObjectsOfType<T>() where T : Object { return Engine.Components().OfType<T>().ToArray(); }

    public static void DontDestroyOnLoad(Object target) {
        // Unity only keeps root objects and warns for a child, whereas this stub climbs to the
        // root and keeps that whole tree.
        Transform t = GameObjectOf(target).transform;
        while (t.parent != null) t = t.parent;
        t.gameObject.keep = true;
    }
}

public class GameObject : Object {
    internal List<Component> components = new List<Component>();
    internal bool active = true, prefab, keep;
    public int layer;
    public string tag = "Untagged";
    public Transform transform { get; private set; }

    public GameObject(string name) {
        this.name = name;
        transform = new Transform { gameObject = this };
        components.Add(transform);
        Engine.all.Add(this);
    }

    public bool activeSelf { get { return active; } }
    public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
    // In the loaded level: not destroyed and not under a prefab.
    internal bool InScene { get { return !destroyed && (transform.parent == null ? !prefab : transform.parent.gameObject.InScene); } }

    public void SetActive(bool value) {
        active = value;
        // Deactivating only clears the flag, while Unity also sends OnDisable to the object's
        // enabled scripts.
        if (value) Engine.Awake(this);
    }

    public T AddComponent<T>() where T : Component {
        var c = (T)Activator.CreateInstance(typeof(T), true);
        c.gameObject = this;
        components.Add(c);
        Engine.Awake(this);
        return c;
    }

    public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
    public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
        var found = new List<T>();
        Collect(found, includeInactive);
        return found.ToArray();
    }
    void Collect<T>(List<T> found, bool includeInactive) {
        if (!includeInactive && !activeInHierarchy) return;
        found.AddRange(components.OfType<T>());
        foreach (Transform child in transform.children) child.gameObject.Collect(found, includeInactive);
    }

    public void SendMessage(string methodName, object value = null) {
        bool received = false;
        foreach (var b in components.OfType<MonoBehaviour>().ToArray())
            received |= Engine.Call(b, methodName, value);
        if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
    }

    internal override void OnDestroy() {
        base.OnDestroy();
        foreach (Component c in components) c.destroyed = true;
        foreach (Transform child in transform.children.ToArray()) child.gameObject.OnDestroy();
        transform.parent?.children.Remove(transform);
        Engine.all.Remove(this);
    }
}

public class Component : Object {
    public GameObject gameObject { get; internal set; }
    internal bool awoken, started;
    public Transform transform { get { return gameObject.transform; } }
    public Camera camera { get { return GetComponent<Camera>(); } }
    public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }

    internal override void OnDestroy() {
        base.OnDestroy();
        gameObject.components.Remove(this);
    }
}

public class Transform : Component {
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;
    internal List<Transform> children = new List<Transform>();
    public Transform parent { get; private set; }
    public int childCount { get { return children.Count; } }
    public Transform GetChild(int index) { return children[index]; }

    public Vector3 position {
        // Parent scale is left out here, while Unity scales the local position by it. With a
        // parent localScale of 2, a child at local (1,0,0) lies 2 units out in Unity but 1 unit
        // out here.
        get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
        set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
    }
    public Quaternion rotation { get { return parent == null ? localRotation : parent.rotation * localRotation; } }
    public Vector3 forward { get { return rotation * Vector3.forward; } }
    public Vector3 up { get { return rotation * Vector3.up; } }
    public Vector3 right { get { return rotation * Vector3.right; } }

    public void SetParent(Transform newParent, bool worldPositionStays = true) {
        Vector3 world = position;
        parent?.children.Remove(this);
        parent = newParent;
        newParent?.children.Add(this);
        // Only world position is kept here. Unity also keeps world rotation and scale, while this
        // stub leaves localRotation and localScale unchanged.
        if (worldPositionStays) position = world;
        Engine.Awake(gameObject);
    }
}

public class Behaviour : Component {
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
    public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
    public void Invoke(string methodName, float time) { Engine.invokes.Add(Tuple.Create(this, methodName, Time.time + time)); }
}

public class ScriptableObject : Object { }

public class YieldInstruction { }
public sealed class WaitForEndOfFrame : YieldInstruction { }
public sealed class WaitForSeconds : YieldInstruction {
    internal float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}
public sealed class Coroutine : YieldInstruction {
    internal MonoBehaviour owner;
    internal IEnumerator body;
    internal object wait;
    internal int frame;
    internal float until;
    internal bool done;
}

[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
[AttributeUsage(AttributeTargets.Field)] public sealed class MultilineAttribute : Attribute { }
[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}
