// Stand-in for UnityEngine (Unity's engine): Resources, TextAsset and prefabs read from JSON.
//
// Root folder: <AppContext.BaseDirectory>/Resources. Resources.Load(path, type):
//   * <root>/<path>.json exists:
//       - type GameObject or a Component type, or the JSON has "components": a prefab template (cached per path);
//         Load<SomeComponent> gives that component of the prefab's root.
//       - type derives from ScriptableObject (or the JSON has "$type"): ScriptableObject.CreateInstance of the
//         JSON's "$type" (full type name, optional; must fit the asked type) or of the asked type, then the JSON is
//         applied like JsonUtility.FromJsonOverwrite (cached per path). Name = last path segment.
//       - type TextAsset (or plain Object without "components"/"$type"): a TextAsset with the text.
//   * <root>/<path>.txt / .xml / .bytes / .csv exists and type is TextAsset/Object: a TextAsset.
//   * art types (Sprite, Texture, Texture2D, AudioClip, Material, Mesh, Shader, RuntimeAnimatorController,
//     Font, AnimationClip, PhysicMaterial): a blank placeholder named after the last path segment, cached per path.
//   * else null.
//
// Prefab JSON:
//   {"name":"Tank","active":true,"tag":"Untagged","layer":0,
//    "components":[{"type":"Namespace.TypeName","enabled":true,"fields":{...}}, ...],
//    "children":[ same shape ]}
//   "type" is a full type name looked up in all loaded assemblies (bare UnityEngine/UnityEngine.UI names work too);
//   "UnityEngine.RectTransform" turns the object's Transform into a RectTransform; "UnityEngine.Transform" addresses
//   the existing one. "fields" follow JsonUtility's rules (public / [SerializeField] fields); for engine stand-in
//   types their public settable properties may be given too (e.g. Transform "localPosition", Text "text",
//   Image "fillAmount", Toggle "isOn"). A field holding a UnityEngine.Object takes a string: "./" is the prefab
//   root, "./Child/Sub" a descendant (giving the GameObject or its component of the field's type); any other
//   string is a Resources path. Vectors/colours take {"x":..} objects or [x,y,z] arrays; enums take names or
//   numbers. The template is inactive and in no scene, so it runs no Awake/Start; Instantiate makes an active
//   copy (when "active" is true or absent).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string m_Text;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Text = text ?? ""; }
        public string text { get { return m_Text; } }
        public override string ToString() { return m_Text; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
        static readonly HashSet<string> s_loading = new HashSet<string>();
        static readonly Type[] s_art = { typeof(Sprite), typeof(Texture), typeof(Texture2D), typeof(AudioClip), typeof(Material), typeof(Mesh), typeof(Shader), typeof(RuntimeAnimatorController), typeof(Font), typeof(AnimationClip), typeof(PhysicMaterial) };

        public static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path)) return null;
            var type = systemTypeInstance ?? typeof(Object);
            path = path.Replace('\\', '/').Trim('/');
            var file = Path.Combine(Root, path + ".json");
            if (File.Exists(file)) return LoadJson(path, file, type);
            if (type == typeof(TextAsset) || type == typeof(Object))
                foreach (var ext in new[] { ".txt", ".xml", ".bytes", ".csv" })
                {
                    var f = Path.Combine(Root, path + ext);
                    if (File.Exists(f)) return Cached("text:" + path, () => new TextAsset(File.ReadAllText(f)) { name = LastSegment(path) });
                }
            var art = s_art.FirstOrDefault(a => a == type) ?? s_art.FirstOrDefault(a => type.IsAssignableFrom(a) && a != typeof(Object) && type != typeof(Object));
            if (art != null) return Cached(art.Name + ":" + path, () => Placeholder(art, LastSegment(path)));
            return null;
        }

        internal static void Reset() { s_cache.Clear(); s_loading.Clear(); }

        static string LastSegment(string path) { int i = path.LastIndexOf('/'); return i < 0 ? path : path.Substring(i + 1); }

        static Object Cached(string key, Func<Object> make)
        {
            if (s_cache.TryGetValue(key, out var o) && !ReferenceEquals(o, null) && !o._destroyed) return o;
            o = make();
            if (o != null) s_cache[key] = o;
            return o;
        }

        static Object Placeholder(Type t, string name)
        {
            Object o;
            if (t == typeof(Texture)) o = new Texture2D(2, 2);
            else if (t == typeof(Sprite)) o = Sprite.Create(new Texture2D(2, 2) { name = name }, new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f));
            else if (t == typeof(Material)) o = new Material(Shader.Find("Standard"));
            else if (t == typeof(Shader)) o = Shader.Find(name);
            else o = (Object)SerialRules.Create(t);
            o.name = name;
            return o;
        }

        static Object LoadJson(string path, string file, Type type)
        {
            JsonDocument doc;
            try { doc = JsonDocument.Parse(File.ReadAllText(file), JsonUtility.Options); }
            catch (Exception e) { Debug.LogError("Resources: bad JSON in " + file + ": " + e.Message); return null; }
            using (doc)
            {
                var root = doc.RootElement;
                bool isPrefab = root.ValueKind == JsonValueKind.Object && root.TryGetProperty("components", out _);
                bool hasType = root.ValueKind == JsonValueKind.Object && root.TryGetProperty("$type", out _);
                if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || (isPrefab && type == typeof(Object)))
                {
                    if (!isPrefab) { Debug.LogWarning("Resources: " + path + ".json is not a prefab (no \"components\")"); return null; }
                    var go = (GameObject)Cached("prefab:" + path, () => PrefabBuilder.Build(root, path));
                    return (Object)JsonRead.ObjectAs(go, type);
                }
                if (typeof(ScriptableObject).IsAssignableFrom(type) || (hasType && type == typeof(Object)))
                {
                    var key = "so:" + path;
                    if (s_cache.TryGetValue(key, out var hit) && hit != null) return type.IsInstanceOfType(hit) ? hit : null;
                    if (!s_loading.Add(key)) { Debug.LogError("Resources: circular reference while loading " + path); return null; }
                    try
                    {
                        return MakeScriptableObject(root, type, " in " + path, so => { so.name = LastSegment(path); s_cache[key] = so; });
                    }
                    finally { s_loading.Remove(key); }
                }
                if (type == typeof(TextAsset) || type == typeof(Object))
                    return Cached("text:" + path, () => new TextAsset(File.ReadAllText(file)) { name = LastSegment(path) });
                var art = s_art.FirstOrDefault(a => type.IsAssignableFrom(a));
                return art == null ? null : Cached(art.Name + ":" + path, () => Placeholder(art, LastSegment(path)));
            }
        }

        // "$type" picks a concrete class (needed for abstract field types); the object is registered before its
        // fields are read so that assets may refer back to it.
        internal static ScriptableObject MakeScriptableObject(JsonElement root, Type asked, string where, Action<ScriptableObject> beforeFields = null)
        {
            var type = asked == typeof(Object) ? typeof(ScriptableObject) : asked;
            if (root.TryGetProperty("$type", out var tn) && tn.ValueKind == JsonValueKind.String)
            {
                var t = TypeFinder.Find(tn.GetString());
                if (t == null || !type.IsAssignableFrom(t)) { Debug.LogError("Resources: $type '" + tn.GetString() + "' not found or not a " + type.Name + where); return null; }
                type = t;
            }
            var so = ScriptableObject.CreateRaw(type);
            if (so == null) return null;
            beforeFields?.Invoke(so);
            if (root.TryGetProperty("name", out var n) && n.ValueKind == JsonValueKind.String && SerialRules.Fields(type).All(f => f.Name != "name"))
                so.name = n.GetString();
            JsonRead.Overwrite(so, root, new JsonContext { Where = where });
            Engine.WakeScriptableObject(so);
            return so;
        }
    }

    internal static class PrefabBuilder
    {
        internal static GameObject Build(JsonElement root, string path)
        {
            var fields = new List<KeyValuePair<Component, JsonElement>>();
            var go = Make(root, null, fields, path);
            var ctx = new JsonContext { PrefabRoot = go, Where = " in prefab " + path };
            foreach (var p in fields) JsonRead.Overwrite(p.Key, p.Value, ctx);
            return go;
        }

        static GameObject Make(JsonElement e, GameObject parent, List<KeyValuePair<Component, JsonElement>> fields, string path)
        {
            string name = e.TryGetProperty("name", out var n) ? n.GetString() : (parent == null ? LastSegment(path) : "GameObject");
            var go = new GameObject(name, true);
            go._isTemplate = parent == null;
            if (e.TryGetProperty("active", out var a)) go._activeSelf = a.ValueKind != JsonValueKind.False;
            if (e.TryGetProperty("tag", out var tg) && tg.ValueKind == JsonValueKind.String) go.tag = tg.GetString();
            if (e.TryGetProperty("layer", out var ly) && ly.ValueKind == JsonValueKind.Number) go.layer = ly.GetInt32();
            if (parent != null)
            {
                go._transform._parent = parent._transform;
                parent._transform._children.Add(go._transform);
            }
            var claimed = new HashSet<Component>();
            if (e.TryGetProperty("components", out var comps) && comps.ValueKind == JsonValueKind.Array)
                foreach (var c in comps.EnumerateArray())
                {
                    var tn = c.TryGetProperty("type", out var tv) ? tv.GetString() : null;
                    var t = TypeFinder.Find(tn);
                    if (t == null || !typeof(Component).IsAssignableFrom(t))
                    {
                        Debug.LogError("Prefab " + path + ": unknown component type '" + tn + "'");
                        continue;
                    }
                    Component comp;
                    if (typeof(Transform).IsAssignableFrom(t)) comp = go.AddComponentRaw(t, false);
                    else
                    {
                        // reuse a component that [RequireComponent] added earlier and no entry has claimed yet
                        comp = go._components.FirstOrDefault(x => x.GetType() == t && !claimed.Contains(x) && !(x is Transform));
                        if (comp == null) comp = go.AddComponent(t);
                    }
                    if (comp == null) continue;
                    claimed.Add(comp);
                    if (c.TryGetProperty("enabled", out var en) && comp is Behaviour b) b._enabled = en.ValueKind != JsonValueKind.False;
                    if (c.TryGetProperty("fields", out var f)) fields.Add(new KeyValuePair<Component, JsonElement>(comp, f.Clone()));
                }
            if (e.TryGetProperty("children", out var ch) && ch.ValueKind == JsonValueKind.Array)
                foreach (var c in ch.EnumerateArray()) Make(c, go, fields, path);
            return go;
        }

        static string LastSegment(string path) { int i = path.LastIndexOf('/'); return i < 0 ? path : path.Substring(i + 1); }
    }
}
