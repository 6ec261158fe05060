// Stand-in for UnityEngine (Unity's engine): Unity's field-serialization rules, JsonUtility and Instantiate's deep copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    // Which fields Unity serializes: instance fields that are public or [SerializeField], not [NonSerialized],
    // not readonly/const, of a serializable type (primitives, string, enums, UnityEngine.Object references,
    // [Serializable] classes/structs, and one-level T[] / List<T> of those). Properties never.
    internal static class SerialRules
    {
        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, bool> s_serializable = new Dictionary<Type, bool>();

        static bool StopAt(Type t)
        {
            return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(ValueType);
        }

        internal static FieldInfo[] Fields(Type type)
        {
            lock (s_fields)
            {
                if (s_fields.TryGetValue(type, out var r)) return r;
                var chain = new List<Type>();
                for (var t = type; !StopAt(t); t = t.BaseType) chain.Add(t);
                chain.Reverse();
                var list = new List<FieldInfo>();
                foreach (var t in chain)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsLiteral || ((int)f.Attributes & 0x0080) != 0) continue;   // 0x0080: [NonSerialized]
                        if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                        if (!IsSerializableType(f.FieldType, true)) continue;
                        list.Add(f);
                    }
                r = list.ToArray();
                s_fields[type] = r;
                return r;
            }
        }

        internal static bool IsSerializableType(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (allowCollection && ElementType(t) is Type et) return IsSerializableType(et, false);
            if (ElementType(t) != null) return false;
            lock (s_serializable)
            {
                if (s_serializable.TryGetValue(t, out var ok)) return ok;
                ok = !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t) && t != typeof(object)
                     && !t.IsPointer && ((int)t.Attributes & 0x2000) != 0   // 0x2000: [Serializable]
                     && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
                     && t.Namespace?.StartsWith("System") != true;
                s_serializable[t] = ok;
                return ok;
            }
        }

        internal static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        internal static object Create(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            var ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }

        // Like Unity's serializer, a new component/asset gets no null strings, arrays, lists or [Serializable]
        // class instances in its serialized fields (object references stay null).
        internal static void InitDefaults(object target, int depth = 0)
        {
            if (target == null || depth > 7) return;
            foreach (var f in Fields(target.GetType()))
            {
                var t = f.FieldType;
                if (t.IsPrimitive || t.IsEnum || typeof(Object).IsAssignableFrom(t)) continue;
                var v = f.GetValue(target);
                if (t.IsValueType)
                {
                    if (v != null && t.Assembly != typeof(Object).Assembly && !t.IsPrimitive && t != typeof(decimal)) { InitDefaults(v, depth + 1); f.SetValue(target, v); }
                    continue;
                }
                if (v != null) continue;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (ElementType(t) != null) f.SetValue(target, Activator.CreateInstance(t));
                else if (depth < 7) f.SetValue(target, CreateInit(t, depth + 1));
            }
        }
        internal static object CreateInit(Type t, int depth = 0)
        {
            var o = Create(t);
            InitDefaults(o, depth);
            return o;
        }

        // Engine stand-in properties (Text.text, Transform.localPosition, Toggle.isOn...) may also be set from JSON.
        internal static PropertyInfo StubProperty(Type t, string name)
        {
            var p = t.GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
            if (p == null || !p.CanWrite || p.GetIndexParameters().Length > 0) return null;
            return p.DeclaringType.Assembly == typeof(Object).Assembly ? p : null;
        }
    }

    internal sealed class JsonContext
    {
        public GameObject PrefabRoot;
        public string Where = "";
    }

    internal static class JsonRead
    {
        internal static void Overwrite(object target, JsonElement obj, JsonContext ctx)
        {
            if (obj.ValueKind != JsonValueKind.Object) return;
            var type = target.GetType();
            var fields = SerialRules.Fields(type);
            foreach (var p in obj.EnumerateObject())
            {
                if (p.Name == "$type") continue;
                var f = fields.FirstOrDefault(x => x.Name == p.Name);
                try
                {
                    if (f != null)
                    {
                        f.SetValue(target, Read(p.Value, f.FieldType, f.GetValue(target), ctx));
                        continue;
                    }
                    var prop = SerialRules.StubProperty(type, p.Name);
                    if (prop != null) prop.SetValue(target, Read(p.Value, prop.PropertyType, null, ctx));
                }
                catch (Exception e)
                {
                    Debug.LogWarning("JSON: field '" + p.Name + "' of " + type.Name + ctx?.Where + ": " + e.Message);
                }
            }
        }

        internal static object Read(JsonElement e, Type t, object existing, JsonContext ctx)
        {
            if (t == typeof(string))
                return e.ValueKind == JsonValueKind.String ? e.GetString() : e.ValueKind == JsonValueKind.Null ? null : e.GetRawText();
            if (t == typeof(bool))
                return e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0)
                    || (e.ValueKind == JsonValueKind.String && bool.TryParse(e.GetString(), out var b) && b);
            if (t.IsEnum)
            {
                if (e.ValueKind == JsonValueKind.Number) return Enum.ToObject(t, e.GetInt64());
                if (e.ValueKind == JsonValueKind.String)
                {
                    var s = e.GetString();
                    if (long.TryParse(s, out var n)) return Enum.ToObject(t, n);
                    return Enum.Parse(t, s, true);
                }
                return Activator.CreateInstance(t);
            }
            if (t == typeof(char))
            {
                if (e.ValueKind == JsonValueKind.String) { var s = e.GetString(); return s.Length > 0 ? s[0] : '\0'; }
                return (char)e.GetInt32();
            }
            if (t.IsPrimitive || t == typeof(decimal))
            {
                if (e.ValueKind == JsonValueKind.Number)
                    return Convert.ChangeType(t == typeof(long) || t == typeof(ulong) ? (object)e.GetDecimal() : e.GetDouble(), t, CultureInfo.InvariantCulture);
                if (e.ValueKind == JsonValueKind.String)
                    return Convert.ChangeType(double.Parse(e.GetString(), CultureInfo.InvariantCulture), t, CultureInfo.InvariantCulture);
                if (e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False)
                    return Convert.ChangeType(e.ValueKind == JsonValueKind.True ? 1 : 0, t);
                return Activator.CreateInstance(t);
            }
            if (typeof(Object).IsAssignableFrom(t)) return ReadObjectRef(e, t, ctx);
            var et = SerialRules.ElementType(t);
            if (et != null)
            {
                var items = new List<object>();
                if (e.ValueKind == JsonValueKind.Array)
                    foreach (var x in e.EnumerateArray()) items.Add(Read(x, et, null, ctx));
                if (t.IsArray)
                {
                    var arr = Array.CreateInstance(et, items.Count);
                    for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                    return arr;
                }
                var list = (IList)Activator.CreateInstance(t);
                foreach (var x in items) list.Add(x);
                return list;
            }
            // A string is parsed as an HTML colour, and one that does not parse gives white.
            // Unity's JsonUtility accepts a Color only as an object of its r, g, b and a fields.
            if (t == typeof(Color) && e.ValueKind == JsonValueKind.String)
                return ColorUtility.TryParseHtmlString(e.GetString(), out var c) ? c : Color.white;
            // [Serializable] class or struct
            if (e.ValueKind == JsonValueKind.Null) return existing ?? SerialRules.CreateInit(t);
            var target = existing ?? SerialRules.CreateInit(t);
            // Each array item goes to the serialized field at the same position, in declaration
            // order, and items past the last field are skipped. Unity's JsonUtility has no such
            // shorthand for structs.
            if (e.ValueKind == JsonValueKind.Array && t.IsValueType)
            {
                // shorthand [x, y, z(, w)] for vectors, quaternions and colours
                var fs = SerialRules.Fields(t);
                int i = 0;
                foreach (var x in e.EnumerateArray()) { if (i < fs.Length) fs[i].SetValue(target, Read(x, fs[i].FieldType, null, ctx)); i++; }
                return target;
            }
            Overwrite(target, e, ctx);
            return target;
        }

        // A string: "./Child/Sub" inside a prefab (the root is "./"), else a Resources path. An object: an inline
        // ScriptableObject ("$type" optional) or an inline prefab (with "components").
        static object ReadObjectRef(JsonElement e, Type t, JsonContext ctx)
        {
            // Object references are resolved here from a prefab-relative path, a Resources path or
            // an inline object. Unity's JsonUtility resolves none of these forms and carries
            // references only as instance IDs.
            if (e.ValueKind == JsonValueKind.String)
            {
                var s = e.GetString();
                if (string.IsNullOrEmpty(s)) return null;
                if (s == "." || s.StartsWith("./"))
                {
                    var root = ctx?.PrefabRoot;
                    if (root == null) { Debug.LogWarning("JSON: '" + s + "' used outside a prefab" + ctx?.Where); return null; }
                    var rel = s.Length > 2 ? s.Substring(2) : "";
                    var tr = rel.Length == 0 ? root.transform : root.transform.Find(rel);
                    if (tr == null) { Debug.LogWarning("JSON: no object '" + s + "' in prefab " + root.name + ctx?.Where); return null; }
                    return ObjectAs(tr.gameObject, t);
                }
                var r = Resources.Load(s, t);
                if (r == null) Debug.LogWarning("JSON: Resources.Load(\"" + s + "\", " + t.Name + ") found nothing" + ctx?.Where);
                return r;
            }
            if (e.ValueKind == JsonValueKind.Object)
            {
                if (e.TryGetProperty("components", out _))
                    return ObjectAs(PrefabBuilder.Build(e, "(inline)"), t);
                if (typeof(ScriptableObject).IsAssignableFrom(t))
                    return Resources.MakeScriptableObject(e, t, ctx?.Where);
            }
            return null;
        }

        internal static object ObjectAs(GameObject go, Type t)
        {
            if (go == null) return null;
            if (t.IsAssignableFrom(typeof(GameObject))) return go;
            if (typeof(Component).IsAssignableFrom(t) || t.IsInterface) return go.GetComponent(t);
            return null;
        }
    }

    internal static class JsonWrite
    {
        internal static void WriteObject(Utf8JsonWriter w, object o, int depth)
        {
            w.WriteStartObject();
            foreach (var f in SerialRules.Fields(o.GetType()))
            {
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(o), f.FieldType, depth + 1);
            }
            w.WriteEndObject();
        }
        static void WriteValue(Utf8JsonWriter w, object v, Type t, int depth)
        {
            if (t == typeof(string)) { w.WriteStringValue((string)v ?? ""); return; }
            if (t == typeof(bool)) { w.WriteBooleanValue((bool)v); return; }
            if (t.IsEnum) { w.WriteNumberValue(Convert.ToInt64(v)); return; }
            if (t == typeof(char)) { w.WriteStringValue(v.ToString()); return; }
            if (t == typeof(float)) { float f = (float)v; if (float.IsFinite(f)) w.WriteNumberValue(f); else w.WriteNumberValue(0); return; }
            if (t == typeof(double)) { double d = (double)v; if (double.IsFinite(d)) w.WriteNumberValue(d); else w.WriteNumberValue(0); return; }
            if (t == typeof(decimal)) { w.WriteNumberValue((decimal)v); return; }
            if (t.IsPrimitive) { if (t == typeof(ulong)) w.WriteNumberValue((ulong)v); else w.WriteNumberValue(Convert.ToInt64(v)); return; }
            // Every object reference is written as null here, so a ToJson then FromJson round trip
            // drops all references. Unity writes each one as an object holding its instanceID.
            if (typeof(Object).IsAssignableFrom(t)) { w.WriteNullValue(); return; }
            var et = SerialRules.ElementType(t);
            if (et != null)
            {
                w.WriteStartArray();
                if (v != null) foreach (var x in (IEnumerable)v) WriteValue(w, x, et, depth + 1);
                w.WriteEndArray();
                return;
            }
            if (v == null || depth > 10) { w.WriteStartObject(); w.WriteEndObject(); return; }
            WriteObject(w, v, depth);
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + "'.");
            using (var doc = JsonDocument.Parse(json, Options))
            {
                var o = SerialRules.Create(type);
                JsonRead.Overwrite(o, doc.RootElement, new JsonContext());
                return o;
            }
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
            using (var doc = JsonDocument.Parse(json, Options))
                JsonRead.Overwrite(objectToOverwrite, doc.RootElement, new JsonContext());
        }
        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var opts = new JsonWriterOptions { Indented = prettyPrint, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (var ms = new MemoryStream())
            {
                using (var w = new Utf8JsonWriter(ms, opts)) JsonWrite.WriteObject(w, obj, 0);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }
        internal static readonly JsonDocumentOptions Options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
    }

    // Instantiate: copies a GameObject hierarchy (or a component's GameObject, or an asset). Serialized fields are
    // copied deeply; references to objects inside the copied hierarchy are remapped to their copies.
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return CloneGameObject(go, parent, worldPositionStays, pos, rot, null);
            if (original is Component c)
            {
                var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                CloneGameObject(c.gameObject, parent, worldPositionStays, pos, rot, map);
                return (Object)map[c];
            }
            if (original is ScriptableObject so)
            {
                var copy = ScriptableObject.CreateRaw(so.GetType());
                CopyFields(so, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), 0);
                copy.name = so.name + "(Clone)";
                Engine.WakeScriptableObject(copy);
                return copy;
            }
            var a = original.CloneAsset();
            a.name = original.name + "(Clone)";
            return a;
        }

        static GameObject CloneGameObject(GameObject src, Transform parent, bool worldPositionStays, Vector3? pos, Quaternion? rot, Dictionary<object, object> map)
        {
            map = map ?? new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            var root = CloneTree(src, null, map, pairs, true);
            foreach (var p in pairs) CopyComponent(p.Key, p.Value, map);
            root.name = src.name + "(Clone)";
            if (parent != null) root.transform.SetParent(parent, worldPositionStays);
            if (pos.HasValue) root.transform.position = pos.Value;
            if (rot.HasValue) root.transform.rotation = rot.Value;
            root._activeSelf = src._activeSelf;
            if (root.activeInHierarchy) Engine.Activate(root);
            return root;
        }

        static GameObject CloneTree(GameObject src, GameObject parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs, bool isRoot)
        {
            var go = new GameObject(src.name, false);
            go._activeSelf = isRoot ? false : src._activeSelf;   // the root stays inactive until the copy is complete
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            foreach (var c in src._components)
            {
                if (c._destroyed) continue;
                var cc = go.AddComponentRaw(c.GetType(), false);
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            if (parent != null)
            {
                go._transform._parent = parent._transform;
                parent._transform._children.Add(go._transform);
                go._scene = parent._scene;
            }
            foreach (var ch in src._transform._children.ToArray()) CloneTree(ch.gameObject, go, map, pairs, false);
            return go;
        }

        static void CopyComponent(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Behaviour b) ((Behaviour)to)._enabled = b._enabled;
            CopyFields(from, to, map, 0);
        }

        internal static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            foreach (var f in SerialRules.Fields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map, depth + 1));
        }

        static object CopyValue(object v, Type t, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object uo) return map.TryGetValue(uo, out var m) ? m : uo;
            var vt = v.GetType();
            if (vt.IsPrimitive || vt.IsEnum || v is string || v is decimal) return v;
            if (vt.Assembly == typeof(Object).Assembly && vt.IsValueType) return v;
            var et = SerialRules.ElementType(t);
            if (et != null)
            {
                if (v is Array arr)
                {
                    var na = Array.CreateInstance(et, arr.Length);
                    for (int i = 0; i < arr.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), et, map, depth + 1), i);
                    return na;
                }
                var src = (IList)v;
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var x in src) nl.Add(CopyValue(x, et, map, depth + 1));
                return nl;
            }
            if (depth > 10) return v;
            if (vt.IsValueType)
            {
                CopyFields(v, v, map, depth);   // already a copy
                return v;
            }
            var n = SerialRules.Create(vt);
            CopyFields(v, n, map, depth);
            return n;
        }
    }
}
