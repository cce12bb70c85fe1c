// Stand-in for Unity's JsonUtility, with its rules: public and [SerializeField] fields of
// [Serializable] types, no properties or statics, enums as numbers, a null string written as "",
// a null [Serializable] class written as a new instance; engine objects are left out.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            // An array or List passed in is written here as a JSON array; Unity's JsonUtility does
            // not serialize a top-level array or list.
            return Write(obj, obj.GetType()).ToJsonString();
        }

        public static T FromJson<T>(string json)
        {
            return (T)Read(JsonNode.Parse(json), typeof(T), Activator.CreateInstance<T>());
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            Read(JsonNode.Parse(json), objectToOverwrite.GetType(), objectToOverwrite);
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            var fields = new List<FieldInfo>();
            for (Type t = type; t != null && !(t.Assembly == typeof(Object).Assembly && typeof(Object).IsAssignableFrom(t)); t = t.BaseType)
                fields.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && Serialized(f.FieldType)));
            return fields;
        }

        static Type Element(Type t)
        {
            return t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        }

        static bool Serialized(Type t)
        {
            if (Element(t) != null)
                return Serialized(Element(t));
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
        }

        static JsonNode Write(object value, Type type)
        {
            if (type == typeof(string))
                return JsonValue.Create((string)value ?? "");
            if (type.IsEnum)
                return JsonValue.Create(Convert.ToInt64(value));
            if (type.IsPrimitive)
                return JsonSerializer.SerializeToNode(value, type);
            if (Element(type) != null)
                return new JsonArray(((IEnumerable)value ?? new object[0]).Cast<object>().Select(item => Write(item, Element(type))).ToArray());
            value = value ?? Activator.CreateInstance(type);
            var node = new JsonObject();
            foreach (FieldInfo f in Fields(type))
                node[f.Name] = Write(f.GetValue(value), f.FieldType);
            return node;
        }

        static object Read(JsonNode node, Type type, object existing)
        {
            Type element = Element(type);
            if (element != null)
            {
                object[] items = node.AsArray().Select(item => Read(item, element, null)).ToArray();
                if (type.IsArray)
                {
                    Array array = Array.CreateInstance(element, items.Length);
                    Array.Copy(items, array, items.Length);
                    return array;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in items)
                    list.Add(item);
                return list;
            }
            if (type == typeof(string) || type.IsPrimitive || type.IsEnum)
                return node.Deserialize(type);
            object obj = existing ?? Activator.CreateInstance(type);
            foreach (FieldInfo f in Fields(type))
                if (node.AsObject().TryGetPropertyValue(f.Name, out JsonNode value) && value != null)
                    f.SetValue(obj, Read(value, f.FieldType, null));
            return obj;
        }
    }
}
