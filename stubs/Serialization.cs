// Stand-in for Unity's serialization: which fields Instantiate copies and JsonUtility reads and
// writes (public or [SerializeField] fields of serializable types), and JsonUtility itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    internal static class Serialization
    {
        static readonly Assembly engine = typeof(Object).Assembly;

        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) &&
                        (t.Assembly == engine || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && IsSerializable(f.FieldType)))
                        yield return f;
        }

        static bool IsSerializable(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) ||
            (t.IsArray && IsSerializable(t.GetElementType())) ||
            (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(t.GetGenericArguments()[0])) ||
            (t.IsValueType && t.Assembly == engine) || (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract);

        internal static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (var f in Fields(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), map));
        }

        static object Copy(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _: return value;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(Copy(a.GetValue(i), map), i);
                    return array;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) newList.Add(Copy(item, map));
                    return newList;
            }
            var type = value.GetType();
            if (type.IsValueType || type.Assembly == engine || !type.IsDefined(typeof(SerializableAttribute), false)) return value;
            var copy = Activator.CreateInstance(type, true);
            CopyFields(value, copy, map);
            return copy;
        }

        internal static JsonNode ToNode(object value)
        {
            switch (value)
            {
                // Object references are written as null, and Overwrite skips Object-typed fields,
                // where Unity's JsonUtility writes and restores an instance ID for them.
                case null: case Object _: return null;
                case string s: return JsonValue.Create(s);
                case bool b: return JsonValue.Create(b);
                case Enum e: return JsonValue.Create(Convert.ToInt64(e));
                case IList list: return new JsonArray(list.Cast<object>().Select(ToNode).ToArray());
            }
            if (value.GetType().IsPrimitive) return JsonValue.Create(Convert.ToDouble(value));
            var obj = new JsonObject();
            foreach (var f in Fields(value.GetType())) obj[f.Name] = ToNode(f.GetValue(value));
            return obj;
        }

        internal static void Overwrite(JsonObject json, object target)
        {
            foreach (var f in Fields(target.GetType()))
                if (json.TryGetPropertyValue(f.Name, out var node) && !typeof(Object).IsAssignableFrom(f.FieldType))
                    f.SetValue(target, FromNode(node, f.FieldType));
        }

        static object FromNode(JsonNode node, Type type)
        {
            if (node == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string)) return node.GetValue<string>();
            if (type == typeof(bool)) return node.GetValue<bool>();
            if (type.IsEnum) return Enum.ToObject(type, node.GetValue<long>());
            if (type.IsPrimitive) return Convert.ChangeType(node.GetValue<double>(), type);
            if (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = node.AsArray().Select(n => FromNode(n, element)).ToList();
                if (!type.IsArray) { var list = (IList)Activator.CreateInstance(type); items.ForEach(i => list.Add(i)); return list; }
                var array = Array.CreateInstance(element, items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                return array;
            }
            var obj = Activator.CreateInstance(type, true);
            Overwrite(node.AsObject(), obj);
            return obj;
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Throws for a UnityEngine.Object, because ToNode gives null for one, where Unity writes
        /// the fields of a MonoBehaviour or ScriptableObject.
        /// </summary>
        public static string ToJson(object obj) => Serialization.ToNode(obj).ToJsonString();
        public static T FromJson<T>(string json)
        {
            // Builds any type, UnityEngine.Object subclasses included, where Unity's FromJson
            // rejects MonoBehaviour and ScriptableObject types and only FromJsonOverwrite takes
            // them.
            var obj = (T)Activator.CreateInstance(typeof(T), true);
            FromJsonOverwrite(json, obj);
            return obj;
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite) =>
            Serialization.Overwrite(JsonNode.Parse(json).AsObject(), objectToOverwrite);
    }
}
