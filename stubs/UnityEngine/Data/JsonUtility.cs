// Stand-in for Unity's UnityEngine.JsonUtility: Unity's field rules over Newtonsoft.Json's reader and writer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class JsonUtility
    {
        // Unity's serialization depth limit; it also keeps self-containing classes finite.
        const int MaxDepth = 10;

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var text = new StringWriter(CultureInfo.InvariantCulture);
            WriteObject(obj, obj.GetType(), 0).WriteTo(new JsonTextWriter(text) { Formatting = prettyPrint ? Formatting.Indented : Formatting.None, Indentation = 4 });
            return text.ToString();
        }

        // Empty text gives default(T); text that is not a JSON object throws ArgumentException, as in Unity.
        public static T FromJson<T>(string json) => string.IsNullOrEmpty(json) ? default : (T)ReadObject(Parse(json), typeof(T), null, 0);

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (!string.IsNullOrEmpty(json)) ReadObject(Parse(json), objectToOverwrite.GetType(), objectToOverwrite, 0);
        }

        static JObject Parse(string json)
        {
            JToken root;
            try { root = JToken.Parse(json); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
            return root as JObject ?? throw new ArgumentException("JSON must represent an object type.");
        }

        // Public fields and [SerializeField] private ones of serializable types, base classes first; never properties, never the engine's own Object fields.
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && !(typeof(Object).IsAssignableFrom(t) && t.Assembly == typeof(Object).Assembly); t = t.BaseType)
                chain.Insert(0, t);
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && Serializable(f.FieldType))
                        yield return f;
        }

        static bool Serializable(Type type) => Element(type) is Type element && element != type ? Plain(element) : Plain(type);

        static bool Plain(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
            || (!t.IsArray && !t.IsGenericType && !t.IsAbstract && !t.IsInterface && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t)
                && (t.IsDefined(typeof(SerializableAttribute), false) || (t.IsValueType && t.Assembly == typeof(Object).Assembly)));

        // The element type of a one-dimensional array or a List<T>; the type itself otherwise.
        static Type Element(Type t) =>
            t.IsArray && t.GetArrayRank() == 1 ? t.GetElementType()
            : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0]
            : t;

        static object Create(Type type) =>
            type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);

        static JObject WriteObject(object value, Type type, int depth)
        {
            var json = new JObject();
            if (depth > MaxDepth) return json;
            value ??= Create(type); // a null nested object is written as a fresh one
            foreach (FieldInfo f in Fields(type)) json[f.Name] = Write(f.GetValue(value), f.FieldType, depth + 1);
            return json;
        }

        static JToken Write(object value, Type type, int depth)
        {
            if (type == typeof(string)) return (string)value ?? "";
            if (type.IsEnum) return Convert.ToInt64(value);
            if (type.IsPrimitive) return new JValue(value);
            if (typeof(Object).IsAssignableFrom(type)) return new JObject { ["instanceID"] = ((Object)value)?.GetInstanceID() ?? 0 };
            Type element = Element(type);
            if (element == type) return WriteObject(value, type, depth);
            var array = new JArray();
            if (value != null) foreach (object item in (IEnumerable)value) array.Add(Write(item, element, depth + 1));
            return array;
        }

        // Nested classes, arrays and lists are created when the text lacks them, so they are never null.
        static object ReadObject(JObject json, Type type, object target, int depth)
        {
            // For FromJson of a MonoBehaviour or ScriptableObject type, this creates the object.
            // Unity throws ArgumentException for those types and needs FromJsonOverwrite instead.
            target ??= Create(type);
            foreach (FieldInfo f in Fields(type)) f.SetValue(target, Read(json?[f.Name], f.FieldType, f.GetValue(target), depth + 1));
            return target;
        }

        static object Read(JToken token, Type type, object existing, int depth)
        {
            if (type == typeof(string)) return token is JValue v ? Convert.ToString(v.Value, CultureInfo.InvariantCulture) ?? "" : existing;
            if (type.IsPrimitive || type.IsEnum) return token is JValue n && n.Value != null ? Number(n.Value, type) : existing;
            if (typeof(Object).IsAssignableFrom(type)) return existing;
            Type element = Element(type);
            if (element == type) return depth > MaxDepth ? existing : ReadObject(token as JObject, type, existing, depth);
            if (token is not JArray array) return existing ?? (type.IsArray ? Array.CreateInstance(element, 0) : Create(type));
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
            object blank = element.IsValueType ? Activator.CreateInstance(element) : null;
            foreach (JToken item in array) list.Add(Read(item, element, blank, depth + 1));
            if (!type.IsArray) return list;
            Array result = Array.CreateInstance(element, list.Count);
            list.CopyTo(result, 0);
            return result;
        }

        // Numbers and booleans, also when written as strings ("44100", "true") as ffprobe does. Whole numbers beyond the field's range wrap (unchecked narrowing) rather than throw.
        static object Number(object raw, Type type)
        {
            if (raw is string s)
                raw = long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out long l) ? l
                    : double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d
                    : string.Equals(s.Trim(), "true", StringComparison.OrdinalIgnoreCase) ? 1L : 0L;
            if (raw is System.Numerics.BigInteger big) raw = (double)big;
            if (raw is bool b) raw = b ? 1L : 0L;
            double real = Convert.ToDouble(raw, CultureInfo.InvariantCulture);
            long whole = raw is long i ? i : (long)real;
            if (type.IsEnum) return Enum.ToObject(type, whole);
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: return real != 0;
                case TypeCode.Single: return (float)real;
                case TypeCode.Double: return real;
                case TypeCode.SByte: return (sbyte)whole;
                case TypeCode.Byte: return (byte)whole;
                case TypeCode.Int16: return (short)whole;
                case TypeCode.UInt16: return (ushort)whole;
                case TypeCode.Int32: return (int)whole;
                case TypeCode.UInt32: return (uint)whole;
                case TypeCode.UInt64: return (ulong)whole;
                case TypeCode.Char: return (char)whole;
                default: return whole;
            }
        }
    }
}
