// Stand-in for the Unity engine (UnityEngine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        internal bool engDead;
        internal string engName;
        int engId = ++s_NextId;

        public string name
        {
            get => this is Component c && c.engGo != null ? c.engGo.engName : engName;
            set { if (this is Component c && c.engGo != null) c.engGo.engName = value; else engName = value; }
        }
        public int GetInstanceID() => engId;
        public override int GetHashCode() => engId;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && Dead(this);
        public override string ToString() => Dead(this) ? "null" : name + " (" + GetType().FullName + ")";

        internal static bool Dead(Object o) => ReferenceEquals(o, null) || o.engDead;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) { if (!Dead(obj)) Host.s_Pending.Add((obj, Time.engTime + t)); }
        public static void DestroyImmediate(Object obj) => Host.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.gameObject;
            if (Dead(g)) return;
            if (g.transform.parent != null) Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
            else g.engDontDestroy = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (var o in Find(type)) return o;
            return null;
        }
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var l = new List<T>();
            foreach (var o in Find(typeof(T))) l.Add((T)o);
            return l.ToArray();
        }
        static IEnumerable<Object> Find(Type type)
        {
            foreach (var g in Host.s_All.ToArray())
            {
                if (g.engDead || !g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (var c in g.engComps.ToArray()) if (!c.engDead && type.IsInstanceOfType(c)) yield return c;
            }
        }

        public static Object Instantiate(Object original) => Clone(original, null, true, false, default, default);
        public static Object Instantiate(Object original, Transform parent) => Clone(original, parent, false, false, default, default);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Clone(original, parent, instantiateInWorldSpace, false, default, default);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, true, true, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Clone(original, parent, true, true, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);

        // Copies the whole hierarchy; fields referring into it are remapped to the copies.
        static Object Clone(Object original, Transform parent, bool world, bool hasPos, Vector3 pos, Quaternion rot)
        {
            if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                // This makes a shallow copy of every field, serialized or not, so lists and nested
                // objects stay shared with the original, whereas Unity's Instantiate copies only
                // serialized data into new objects.
                var o = (Object)original.MemberwiseClone();
                o.engId = ++s_NextId;
                o.engName = original.engName + "(Clone)";
                return o;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(src, map, false);
            copy.engName = src.engName + "(Clone)";
            foreach (var kv in map)
                if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map);
            Transform t = copy.transform, st = src.transform;
            if (parent != null) t.SetParent(parent, false);
            if (hasPos) { t.position = pos; t.rotation = rot; }
            else if (world) { t.position = st.position; t.rotation = st.rotation; }
            if (src.engActive) copy.SetActive(true);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, bool active)
        {
            var g = new GameObject(src.engName, active);
            g.tag = src.tag; g.layer = src.layer;
            map[src] = g;
            if (src.transform is RectTransform) g.SwapToRect();
            map[src.transform] = g.transform;
            g.transform.CopyLocal(src.transform);
            foreach (var c in src.engComps.ToArray())
            {
                if (c is Transform || c.engDead) continue;
                var n = g.AddRaw(c.GetType());
                if (c is Behaviour b) ((Behaviour)n).engEnabled = b.engEnabled;
                map[c] = n;
            }
            foreach (var ch in src.transform.engChildren.ToArray())
                CopyTree(ch.gameObject, map, ch.gameObject.engActive).transform.SetParentRaw(g.transform);
            return g;
        }

        static bool EngineType(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>
        /// This also copies private fields that have no [SerializeField], including auto-property
        /// backing fields, while Unity carries over only serialized fields and leaves the rest as
        /// the clone's constructor set them.
        /// </summary>
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && !EngineType(t); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                {
                    Type ft = f.FieldType;
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(ft) || typeof(IEnumerator).IsAssignableFrom(ft) || ft == typeof(Coroutine)) continue;
                    f.SetValue(dst, Map(f.GetValue(src), map, 0));
                }
        }

        static object Map(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var c) ? c : o;
            Type t = v.GetType();
            if (t.IsValueType || v is string || v is Delegate) return v;
            if (v is Array a && a.Rank == 1)
            {
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(Map(a.GetValue(i), map, depth), i);
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) l.Add(Map(x, map, depth));
                return l;
            }
            if (depth < 8 && (t.IsDefined(typeof(SerializableAttribute), false) || v is Events.UnityEventBase) && !(t.Namespace ?? "").StartsWith("System"))
            {
                var r = RuntimeHelpers.GetUninitializedObject(t);
                for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
                    foreach (var f in b.GetFields(Fields)) f.SetValue(r, Map(f.GetValue(v), map, depth + 1));
                return r;
            }
            return v;
        }
    }
}
