// Stand-in for the Unity engine (UnityEngine): JsonUtility with Unity's rules (public and [SerializeField] fields of
// [Serializable] classes, lists and arrays, no dictionaries, ISerializationCallbackReceiver), on System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Maps JSON to and from objects by reflection. FromJson parses the text and Read walks it
    /// against the target type. ToJson streams an object through Write. Both recurse through the
    /// fields that Fields collects, base class first.
    /// </summary>
    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default(T);
            JsonElement root;
            try
            {
                root = JsonDocument.Parse(json).RootElement;
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
            if (root.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
            return (T)Read(root, typeof(T));
        }

        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
                {
                    Write(writer, obj, obj.GetType());
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    // Readonly fields pass this filter in this stub, unlike Unity, which skips
                    // them.
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !typeof(Delegate).IsAssignableFrom(f.FieldType)
                        && !(f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
                    {
                        yield return f;
                    }
                }
            }
        }

        private static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetElementType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        private static object Read(JsonElement e, Type type)
        {
            if (type == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.ValueKind == JsonValueKind.Null ? null : e.GetRawText();
            if (type == typeof(bool)) return e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0);
            if (type.IsEnum) return Enum.ToObject(type, e.ValueKind == JsonValueKind.Number ? e.GetInt64() : 0);
            if (type.IsPrimitive || type == typeof(decimal))
            {
                double d = e.ValueKind == JsonValueKind.Number ? e.GetDouble()
                    : e.ValueKind == JsonValueKind.String ? double.Parse(e.GetString(), CultureInfo.InvariantCulture) : 0;
                return Convert.ChangeType(d, type, CultureInfo.InvariantCulture);
            }
            Type element = ElementType(type);
            if (element != null)
            {
                List<object> items = new List<object>();
                if (e.ValueKind == JsonValueKind.Array)
                {
                    foreach (JsonElement item in e.EnumerateArray()) items.Add(Read(item, element));
                }
                if (type.IsArray)
                {
                    Array array = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                    return array;
                }
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in items) list.Add(item);
                return list;
            }
            // FromJson<T> on a UnityEngine.Object type therefore gives null here, unlike Unity,
            // which throws an ArgumentException.
            if (typeof(Object).IsAssignableFrom(type)) return null;
            // Any class is built and filled here, with or without [Serializable], unlike Unity,
            // which skips fields whose class type lacks it.
            object obj = Engine.New(type);
            if (e.ValueKind == JsonValueKind.Object)
            {
                foreach (FieldInfo f in Fields(type))
                {
                    JsonElement value;
                    if (e.TryGetProperty(f.Name, out value)) f.SetValue(obj, Read(value, f.FieldType));
                }
            }
            if (obj is ISerializationCallbackReceiver receiver) receiver.OnAfterDeserialize();
            return obj;
        }

        private static void Write(Utf8JsonWriter w, object value, Type type)
        {
            if (type == typeof(string)) w.WriteStringValue((string)value ?? "");
            else if (type == typeof(bool)) w.WriteBooleanValue((bool)value);
            else if (type.IsEnum) w.WriteNumberValue(Convert.ToInt64(value));
            else if (type == typeof(float)) w.WriteNumberValue((float)value);
            else if (type == typeof(double)) w.WriteNumberValue((double)value);
            else if (type.IsPrimitive || type == typeof(decimal)) w.WriteNumberValue(Convert.ToDecimal(value, CultureInfo.InvariantCulture));
            else if (typeof(Object).IsAssignableFrom(type)) w.WriteNullValue();
            else if (ElementType(type) != null)
            {
                w.WriteStartArray();
                if (value != null)
                {
                    foreach (object item in (IEnumerable)value) Write(w, item, ElementType(type));
                }
                w.WriteEndArray();
            }
            else
            {
                if (value == null) value = Engine.New(type);
                if (value is ISerializationCallbackReceiver receiver) receiver.OnBeforeSerialize();
                w.WriteStartObject();
                foreach (FieldInfo f in Fields(type))
                {
                    w.WritePropertyName(f.Name);
                    Write(w, f.GetValue(value), f.FieldType);
                }
                w.WriteEndObject();
            }
        }
    }
}
