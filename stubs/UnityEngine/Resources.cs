// Stand-in for the Unity engine: Resources (registered objects, then JSON/text asset files in the Resources folder beside the program) and TextAsset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine;

public class TextAsset : Object
{
    readonly string content;
    public TextAsset() : this("") { }
    public TextAsset(string text) { content = text ?? ""; }
    public string text => content;
    /// <summary>
    /// Re-encodes the text as UTF-8, while Unity returns the asset's raw bytes; since Load reads
    /// even .bytes files as text, binary content does not survive here.
    /// </summary>
    public byte[] bytes => Encoding.UTF8.GetBytes(content);
    public override string ToString() => content;
}

public class AsyncOperation : YieldInstruction
{
    /// <summary>
    /// Always true, since nothing loads in the background here; in Unity it becomes true only once
    /// the operation finishes.
    /// </summary>
    public bool isDone => true;
}

/// <summary>
/// Load returns, in order: an object registered by the host under the path; a ScriptableObject read from
/// AppContext.BaseDirectory/Resources/&lt;path&gt;.json; a TextAsset of &lt;path&gt;.txt/.json; else null. Paths ignore case.
/// One path gives the same instance each time.
/// </summary>
public static class Resources
{
    static readonly Dictionary<string, Object> registered = new(StringComparer.OrdinalIgnoreCase);
    static readonly Dictionary<string, Object> loaded = new(StringComparer.OrdinalIgnoreCase);
    static Dictionary<string, string> files;

    static string Norm(string path) => (path ?? "").Replace('\\', '/').Trim('/');
    static string LastSegment(string path) => path.Substring(path.LastIndexOf('/') + 1);

    internal static void Register(string path, Object asset)
    {
        path = Norm(path);
        if (string.IsNullOrEmpty(asset.name)) asset.name = LastSegment(path);
        if (asset is GameObject || asset is Component) Host.MarkPrefab(asset);
        registered[path] = asset;
    }

    internal static void Reset() { registered.Clear(); loaded.Clear(); files = null; }

    public static Object Load(string path) => Load(path, typeof(Object));
    public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
    public static Object Load(string path, Type type)
    {
        path = Norm(path);
        type = type ?? typeof(Object);
        if (registered.TryGetValue(path, out var r)) return As(r, type);
        if (loaded.TryGetValue(path, out var l)) { if (type.IsInstanceOfType(l)) return l; }
        else if ((typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(Object)) && LoadScriptableObject(path, type) is ScriptableObject so) return so;
        if (type == typeof(TextAsset) || type == typeof(Object))
        {
            if (loaded.TryGetValue("text:" + path, out var t)) return t;
            // Only .txt, .json and .bytes files are found; Unity also imports other text
            // extensions, such as .xml, .csv and .yaml, as TextAssets.
            var file = FindFile(path + ".txt") ?? FindFile(path + ".json") ?? FindFile(path + ".bytes");
            if (file != null) return loaded["text:" + path] = new TextAsset(File.ReadAllText(file)) { name = LastSegment(path) };
        }
        return null;
    }

    /// <summary>
    /// Unloads nothing and finishes at once, where Unity frees assets that are no longer
    /// referenced.
    /// </summary>
    public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();

    static Object As(Object o, Type type)
    {
        if (type.IsInstanceOfType(o)) return o;
        var go = o as GameObject ?? (o as Component)?.gameObject;
        if (go == null) return null;
        if (type == typeof(GameObject)) return go;
        return typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
    }

    static string FindFile(string relative)
    {
        if (files == null)
        {
            files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var root = Path.Combine(AppContext.BaseDirectory, "Resources");
            if (Directory.Exists(root))
                foreach (var f in Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories))
                    files[Path.GetRelativePath(root, f).Replace('\\', '/')] = f;
        }
        return files.TryGetValue(relative, out var full) ? full : null;
    }

    static ScriptableObject LoadScriptableObject(string path, Type type)
    {
        var file = FindFile(path + ".json");
        if (file == null) return null;
        var jo = JObject.Parse(File.ReadAllText(file));
        var concrete = ResolveType(jo, type);
        if (concrete == null || !typeof(ScriptableObject).IsAssignableFrom(concrete) || concrete.IsAbstract) return null;
        var so = ScriptableObject.CreateInstance(concrete);
        so.name = LastSegment(path);
        loaded[path] = so; // cached before reading, so references back to this path resolve to it
        Populate(jo, so);
        return so;
    }

    // ---- JSON reading, with Unity's serialization rules ----
    static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
    {
        ContractResolver = new FieldResolver(),
        Converters = { new StringEnumConverter(), new ObjectReferenceConverter() },
        MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
        ObjectCreationHandling = ObjectCreationHandling.Replace,
        MissingMemberHandling = MissingMemberHandling.Ignore,
    });

    static void Populate(JObject jo, object target)
    {
        using (var reader = jo.CreateReader()) serializer.Populate(reader, target);
        FillEmpty(target, 0);
    }

    static readonly Dictionary<string, Type> typesByName = new();
    static Type ResolveType(JObject jo, Type declared)
    {
        var name = (string)jo["$type"];
        if (string.IsNullOrEmpty(name)) return declared;
        if (!typesByName.TryGetValue(name, out var t))
        {
            t = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a =>
            {
                try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); }
            }).FirstOrDefault(x => (x.Name == name || x.FullName == name) && typeof(Object).IsAssignableFrom(x));
            typesByName[name] = t;
        }
        if (t == null || !declared.IsAssignableFrom(t)) { Debug.LogError($"Resources: unknown or unfitting \"$type\": \"{name}\" for {declared.Name}."); return null; }
        return t;
    }

    /// <summary>Lists, arrays and [Serializable] class fields are never null after reading, as in Unity.</summary>
    static void FillEmpty(object o, int depth)
    {
        if (depth > 7) return;
        foreach (var f in Cloner.SerializedFields(o.GetType()))
        {
            var t = f.FieldType;
            var v = f.GetValue(o);
            if (typeof(Object).IsAssignableFrom(t)) continue;
            if (t.IsArray || t.IsGenericType)
            {
                if (v == null) f.SetValue(o, v = t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Activator.CreateInstance(t));
                var list = (IList)v;
                for (int i = 0; i < list.Count; i++)
                    if (list[i] != null && Cloner.IsSerializableClass(list[i].GetType())) { var item = list[i]; FillEmpty(item, depth + 1); list[i] = item; }
            }
            else if (Cloner.IsSerializableClass(t))
            {
                if (v == null) v = Activator.CreateInstance(t, true);
                FillEmpty(v, depth + 1);
                f.SetValue(o, v);
            }
        }
    }

    sealed class FieldResolver : DefaultContractResolver
    {
        protected override List<MemberInfo> GetSerializableMembers(Type type) =>
            Cloner.SerializedFields(type).GroupBy(f => f.Name).Select(g => (MemberInfo)g.First()).ToList();
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var p = base.CreateProperty(member, memberSerialization);
            p.Readable = p.Writable = true;
            p.Ignored = false;
            return p;
        }
    }

    /// <summary>A UnityEngine.Object field: a string is a Resources path; an object is an inline ScriptableObject ("$type" names its class).</summary>
    sealed class ObjectReferenceConverter : JsonConverter
    {
        public override bool CanConvert(Type t) => typeof(Object).IsAssignableFrom(t);
        public override bool CanWrite => false;
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer s) => throw new NotSupportedException();
        public override object ReadJson(JsonReader reader, Type t, object existing, JsonSerializer s)
        {
            var token = JToken.Load(reader);
            if (token.Type == JTokenType.String) return Load((string)token, t);
            if (!(token is JObject jo)) return null;
            var concrete = ResolveType(jo, t);
            if (concrete == null || !typeof(ScriptableObject).IsAssignableFrom(concrete) || concrete.IsAbstract) return null;
            var so = ScriptableObject.CreateInstance(concrete);
            so.name = (string)jo["name"] ?? "";
            Populate(jo, so);
            return so;
        }
    }
}
