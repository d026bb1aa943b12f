// Stand-in for Unity's JsonUtility (UnityEngine is not on this machine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    // Unity's rules: public or [SerializeField] instance fields, [NonSerialized] ones left out;
    // lists, arrays and nested classes and structs by value. Properties and engine object
    // references are not written.
    public static class JsonUtility
    {
        public static string ToJson(object obj) => JsonSerializer.Serialize(Write(obj));

        public static T FromJson<T>(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
                return (T)Read(doc.RootElement, typeof(T));
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Unlike Unity, which writes a nested class or struct field only when its type
                    // is marked [Serializable], this stub takes such fields whatever their type's
                    // attributes.
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !typeof(Object).IsAssignableFrom(f.FieldType))
                        yield return f;
                }
            }
        }

        // To plain values, lists and dictionaries that System.Text.Json writes as they are.
        static object Write(object v)
        {
            if (v == null || v is string || v is Enum || v.GetType().IsPrimitive)
                return v;
            if (v is IList list)
            {
                List<object> items = new List<object>();
                foreach (object item in list)
                    items.Add(Write(item));
                return items;
            }
            Dictionary<string, object> fields = new Dictionary<string, object>();
            foreach (FieldInfo f in Fields(v.GetType()))
                fields[f.Name] = Write(f.GetValue(v));
            return fields;
        }

        static object Read(JsonElement e, Type t)
        {
            if (e.ValueKind == JsonValueKind.Null)
                return null;
            // A JSON array at the root is read here as well, whereas Unity's FromJson throws
            // unless the JSON is an object.
            if (t.IsArray || typeof(IList).IsAssignableFrom(t))
            {
                Type itemType = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType));
                foreach (JsonElement item in e.EnumerateArray())
                    items.Add(Read(item, itemType));
                if (!t.IsArray)
                    return items;
                Array array = Array.CreateInstance(itemType, items.Count);
                items.CopyTo(array, 0);
                return array;
            }
            if (e.ValueKind != JsonValueKind.Object)
                return e.Deserialize(t);
            // Like Unity: the parameterless constructor runs when there is one, else no constructor.
            object o = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            foreach (FieldInfo f in Fields(t))
            {
                if (e.TryGetProperty(f.Name, out JsonElement v))
                    f.SetValue(o, Read(v, f.FieldType));
            }
            return o;
        }
    }
}
