// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal bool destroyed, destroyQueued;
    private string objName = "";
    private static int lastId;
    private readonly int id = ++lastId;

    public virtual string name { get => objName; set => objName = value ?? ""; }
    public int GetInstanceID() => id;
    public override string ToString() => $"{name} ({GetType().FullName})";

    static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
    public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => !IsNull(o);
    public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
    public override int GetHashCode() => id;

    /// <summary>Removes the object at the end of the current frame (or of the next one when called outside a frame).</summary>
    public static void Destroy(Object obj)
    {
        if (IsNull(obj) || obj.destroyQueued) return;
        obj.destroyQueued = true;
        Engine.destroyQueue.Add(obj);
    }
    public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }

    public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, null, null);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Instantiate(original, position, rotation, null);
    public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Instantiate(original, null, null, parent);

    /// <summary>Live scene objects (not prefabs) of that type, in creation order; active ones only unless asked.</summary>
    public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
    {
        var list = new List<T>();
        foreach (var go in Engine.gameObjects.ToArray())
        {
            if (go.destroyed || go.IsPrefab || !includeInactive && !go.activeInHierarchy) continue;
            if (go is T g) list.Add(g);
            foreach (var c in go.components) if (c is T t && !c.destroyed) list.Add(t);
        }
        return list.ToArray();
    }
    public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
}

public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
    public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
}

public sealed class GameObject : Object
{
    internal readonly List<Component> components = new();
    internal bool active = true, prefabFlag;

    public GameObject() : this("New Game Object") { }
    public GameObject(string name)
    {
        this.name = name;
        // Every object made here gets a RectTransform as its first component, so components[0] is
        // always the transform; a new GameObject in Unity gets a plain Transform.
        Attach(new RectTransform());
        Engine.gameObjects.Add(this);
        Engine.Refresh(this);
    }

    internal void Attach(Component c) { c.go = this; components.Add(c); }
    internal bool IsPrefab => prefabFlag || (transform.parentT != null && transform.parentT.gameObject.IsPrefab);

    public Transform transform => (Transform)components[0];
    public GameObject gameObject => this;
    public bool activeSelf => active;
    public bool activeInHierarchy => active && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy);
    public void SetActive(bool value)
    {
        if (active == value || destroyed) return;
        active = value;
        Engine.Refresh(this);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public Component AddComponent(Type type)
    {
        var c = (Component)Activator.CreateInstance(type, true);
        Attach(c);
        Engine.Refresh(this);
        return c;
    }

    public T GetComponent<T>() { foreach (var c in components) if (c is T t) return t; return default; }
    public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
    public T[] GetComponents<T>() => components.OfType<T>().ToArray();
    public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        var list = new List<T>();
        Collect(this, list, includeInactive);
        return list.ToArray();
    }
    static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
    {
        if (!includeInactive && !go.activeInHierarchy) return;
        list.AddRange(go.components.OfType<T>());
        foreach (var child in go.transform.children) Collect(child.gameObject, list, includeInactive);
    }
}

public class Component : Object
{
    internal GameObject go;
    internal bool awoken;
    public GameObject gameObject => go;
    public Transform transform => go?.transform;
    public override string name { get => go?.name ?? ""; set { if (go != null) go.name = value; } }
    public T GetComponent<T>() => go.GetComponent<T>();
    public Component GetComponent(Type type) => go.GetComponent(type);
    public T[] GetComponents<T>() => go.GetComponents<T>();
    public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
}

public class Behaviour : Component
{
    internal bool enabledFlag = true, onEnabled;
    public bool enabled { get => enabledFlag; set { if (enabledFlag == value) return; enabledFlag = value; if (go != null) Engine.RefreshComponent(this); } }
    public bool isActiveAndEnabled => onEnabled;
}

public class MonoBehaviour : Behaviour
{
    internal bool started;

    public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
    public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
    public Coroutine StartCoroutine(string methodName, object value)
    {
        var m = Engine.FindMethod(GetType(), methodName, value == null ? -1 : 1);
        if (m == null) { Debug.LogError($"Coroutine '{methodName}' couldn't be started on {name}: no such method."); return null; }
        var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
        return Engine.StartCoroutine(this, routine, methodName);
    }
    public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.done = true; }
    public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(this, c => c.routine == routine);
    public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, c => c.method == methodName);
    public void StopAllCoroutines() => Engine.StopCoroutines(this, c => true);

    /// <summary>Calls the named method after that many seconds of scaled time.</summary>
    public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Engine.time + time, frame = Engine.frameCount });
    public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == (object)this);
    public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName);
    public bool IsInvoking(string methodName) => Engine.invokes.Any(i => i.owner == (object)this && i.method == methodName);
}

public class YieldInstruction { }
public sealed class WaitForEndOfFrame : YieldInstruction { }
public sealed class WaitForSeconds : YieldInstruction
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}
public sealed class Coroutine : YieldInstruction
{
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal string method;
    internal bool done;
    internal int kind, yieldFrame; // kind: 0 next frame, 1 seconds, 2 end of frame, 3 waiting on another coroutine
    internal double resumeAt;
    internal readonly List<Coroutine> waiters = new();
}

[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public sealed class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
/// <summary>
/// The menu item name is discarded by this stub's constructor, unlike Unity's ContextMenu, which
/// keeps it.
/// </summary>
[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }

/// <summary>Instantiate: clones objects and copies their serialized fields as Unity does.</summary>
static class Cloner
{
    internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation, Transform parent)
    {
        if (ReferenceEquals(original, null) || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
        if (original is ScriptableObject so)
        {
            var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
            CopyFields(so, copy, new Dictionary<Object, Object>(), 0);
            copy.name = so.name + "(Clone)";
            return copy;
        }
        var srcGo = original as GameObject ?? (original as Component)?.gameObject;
        if (srcGo == null) throw new ArgumentException("Cannot instantiate " + original.GetType().Name);
        var map = new Dictionary<Object, Object>();
        Engine.suspend++;
        GameObject root;
        try
        {
            root = CloneTree(srcGo, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, 0);
            root.name = srcGo.name + "(Clone)";
            if (parent != null) root.transform.SetParent(parent, false);
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
        }
        finally { Engine.EndSuspend(); }
        return map[original];
    }

    static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
    {
        var dst = new GameObject(src.name) { active = src.active };
        map[src] = dst;
        var st = src.transform; var dt = dst.transform;
        map[st] = dt;
        dt.localPos = st.localPos; dt.localRotation = st.localRotation; dt.localScaleV = st.localScaleV;
        if (st is RectTransform sr && dt is RectTransform dr) dr.sizeDelta = sr.sizeDelta;
        foreach (var c in src.components.Skip(1))
        {
            if (c.destroyed) continue;
            var copy = (Component)Activator.CreateInstance(c.GetType(), true);
            if (c is Behaviour b) ((Behaviour)copy).enabledFlag = b.enabledFlag;
            dst.Attach(copy);
            map[c] = copy;
        }
        foreach (var child in st.children.ToArray())
            CloneTree(child.gameObject, map).transform.SetParentRaw(dt);
        return dst;
    }

    static readonly Assembly engineAssembly = typeof(Object).Assembly;
    static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject), typeof(Transform), typeof(RectTransform) };

    /// <summary>The fields Unity serializes: public or [SerializeField], not static/readonly/[NonSerialized], of a serializable type.
    /// Engine stand-in components keep their state in private fields, which count as serialized.</summary>
    internal static IEnumerable<FieldInfo> SerializedFields(Type type)
    {
        for (var t = type; t != null && !engineBases.Contains(t) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.Assembly == engineAssembly)
                    && IsSerializable(f.FieldType))
                    yield return f;
    }

    internal static bool IsSerializable(Type t) => IsLeaf(t) || IsSerializableClass(t)
        || (t.IsArray && t.GetArrayRank() == 1 && IsElement(t.GetElementType()))
        || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && IsElement(t.GetGenericArguments()[0]));
    static bool IsElement(Type t) => IsLeaf(t) || IsSerializableClass(t);
    static bool IsLeaf(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || (t.IsValueType && t.Assembly == engineAssembly);
    internal static bool IsSerializableClass(Type t) => !typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericType
        && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;

    static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
    {
        foreach (var f in SerializedFields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, depth));
    }

    static object CopyValue(object v, Type t, Dictionary<Object, Object> map, int depth)
    {
        if (typeof(Object).IsAssignableFrom(t)) return v is Object o && map.TryGetValue(o, out var c) ? c : v;
        if (IsLeaf(t)) return v;
        if (t.IsArray)
        {
            var src = (Array)v; var e = t.GetElementType();
            var arr = Array.CreateInstance(e, src?.Length ?? 0);
            for (int i = 0; i < arr.Length; i++) arr.SetValue(CopyValue(src.GetValue(i), e, map, depth), i);
            return arr;
        }
        if (t.IsGenericType)
        {
            var list = (IList)Activator.CreateInstance(t); var e = t.GetGenericArguments()[0];
            if (v != null) foreach (var item in (IList)v) list.Add(CopyValue(item, e, map, depth));
            return list;
        }
        // A plain serializable class nested more than seven levels deep is cut off as null in this
        // stub, while Unity's serializer stops only past its own limit of ten levels.
        if (depth > 7) return null;
        var inst = Activator.CreateInstance(t, true);
        if (v != null) CopyFields(v, inst, map, depth + 1);
        return inst;
    }
}
