// Stand-in for the Unity engine (UnityEngine).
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
    /// <summary>
    /// Unity's rules: public fields and [SerializeField] non-public ones (inherited too), never
    /// properties; nested [Serializable] classes, arrays and List&lt;T&gt;; enums as ints. Keys missing
    /// from the JSON leave the field as constructed (initialisers kept).
    /// </summary>
    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            // Unity throws ArgumentException when FromJson is asked for a MonoBehaviour or
            // ScriptableObject type and offers FromJsonOverwrite, which this stub lacks; here any
            // type is built instead, through a parameterless constructor if it has one and
            // uninitialised otherwise.
            object obj = Create(type);
            Fill(obj, Parse(json));
            return obj;
        }

        static JObject Parse(string json)
        {
            using (var r = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
                return JObject.Load(r);
        }

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var sw = new StringWriter(CultureInfo.InvariantCulture);
            using (var w = new JsonTextWriter(sw) { Formatting = prettyPrint ? Formatting.Indented : Formatting.None, Indentation = 4 })
                Write(obj, obj.GetType(), 0).WriteTo(w);
            return sw.ToString();
        }

        static object Create(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            var ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            var chain = new List<Type>();
            // Stops at the engine's own classes, so a MonoBehaviour gives only the game's fields.
            for (; t != null && t != typeof(object) && t != typeof(ValueType) && !(typeof(Object).IsAssignableFrom(t) && t.Assembly == typeof(Object).Assembly); t = t.BaseType)
                chain.Insert(0, t);
            foreach (var c in chain)
                foreach (var f in c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly && Serializable(f.FieldType, true))
                        yield return f;
        }

        static Type ElementType(Type t) =>
            t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        static bool Serializable(Type t, bool allowList)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)) return false;
            Type e = ElementType(t);
            if (e != null) return allowList && (!t.IsArray || t.GetArrayRank() == 1) && Serializable(e, false);
            return !t.IsAbstract && !t.IsGenericTypeDefinition && t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace?.StartsWith("System") != true;
        }

        static void Fill(object obj, JObject jo)
        {
            foreach (var f in Fields(obj.GetType()))
                if (jo.TryGetValue(f.Name, out JToken tok))
                    f.SetValue(obj, Read(tok, f.FieldType, f.GetValue(obj)));
            (obj as ISerializationCallbackReceiver)?.OnAfterDeserialize();
        }

        static object Read(JToken tok, Type t, object current)
        {
            if (tok.Type == JTokenType.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return tok.Type == JTokenType.String ? (string)tok : tok.ToString(Formatting.None);
            if (t.IsEnum) return tok is JValue ev ? Enum.ToObject(t, Convert.ToInt64(ev.Value, CultureInfo.InvariantCulture)) : current;
            if (t.IsPrimitive) return tok is JValue v ? Convert.ChangeType(v.Value, t, CultureInfo.InvariantCulture) : current;
            Type e = ElementType(t);
            if (e != null)
            {
                if (!(tok is JArray ja)) return current;
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(e));
                foreach (var item in ja) list.Add(Read(item, e, null));
                if (!t.IsArray) return list;
                var arr = Array.CreateInstance(e, list.Count);
                list.CopyTo(arr, 0);
                return arr;
            }
            if (!(tok is JObject jo)) return current;
            object obj = current ?? Create(t);
            Fill(obj, jo);
            return obj;
        }

        static JToken Write(object obj, Type t, int depth)
        {
            if (t == typeof(string)) return new JValue((string)obj ?? "");
            if (t.IsEnum) return new JValue(Convert.ToInt64(obj, CultureInfo.InvariantCulture));
            if (t.IsPrimitive) return new JValue(obj);
            Type e = ElementType(t);
            if (e != null)
            {
                var ja = new JArray();
                if (obj != null) foreach (var item in (IEnumerable)obj) ja.Add(Write(item, e, depth + 1));
                return ja;
            }
            var jo = new JObject();
            if (depth > 10) return jo;
            if (obj == null) obj = Create(t);
            (obj as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            foreach (var f in Fields(t)) jo[f.Name] = Write(f.GetValue(obj), f.FieldType, depth + 1);
            return jo;
        }
    }
}
