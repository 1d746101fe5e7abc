// Stand-in for the Unity engine (UnityEngine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal List<Component> engComps = new List<Component>();
        internal Transform engTransform;
        internal bool engActive, engDontDestroy;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool active)
        {
            engName = name;
            engActive = active;
            engTransform = (Transform)AddRaw(typeof(Transform));
            Host.s_All.Add(this);
        }

        public Transform transform => engTransform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted; Unity throws for a tag not defined in the Tag Manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool CompareTag(string t) => tag == t;
        public bool activeSelf => engActive;
        public bool activeInHierarchy => engActive && !engDead && (engTransform.engParent == null || engTransform.engParent.engGo.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (engActive == value || engDead) return;
            bool was = activeInHierarchy;
            engActive = value;
            if (was != activeInHierarchy) Host.HierarchyChanged(this, !was);
        }

        // Creates the component without any message; the caller decides about Awake/OnEnable.
        internal Component AddRaw(Type t)
        {
            var prev = Host.s_Constructing;
            Host.s_Constructing = this;
            Component c;
            try { c = (Component)Activator.CreateInstance(t, true); }
            finally { Host.s_Constructing = prev; }
            c.engGo = this;
            engComps.Add(c);
            if (c is MonoBehaviour mb) Host.s_Behaviours.Add(mb);
            return c;
        }

        internal void SwapToRect()
        {
            var old = engTransform;
            var prev = Host.s_Constructing;
            Host.s_Constructing = this;
            var r = new RectTransform();
            Host.s_Constructing = prev;
            r.engGo = this;
            r.CopyLocal(old);
            r.engParent = old.engParent;
            if (old.engParent != null) old.engParent.engChildren[old.engParent.engChildren.IndexOf(old)] = r;
            r.engChildren = old.engChildren;
            foreach (var ch in r.engChildren) ch.engParent = r;
            old.engChildren = new List<Transform>();
            old.engParent = null;
            old.engDead = true;
            engComps[engComps.IndexOf(old)] = r;
            engTransform = r;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            // Asking for a Transform returns the existing one here; Unity logs an error and
            // returns null.
            if (typeof(Transform).IsAssignableFrom(t))
            {
                if (t == typeof(RectTransform) && !(engTransform is RectTransform)) SwapToRect();
                return engTransform;
            }
            var c = AddRaw(t);
            if (activeInHierarchy) Host.Activate(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in engComps) if (c is T t && !c.engDead) return t;
            return default;
        }
        public Component GetComponent(Type type)
        {
            foreach (var c in engComps) if (type.IsInstanceOfType(c) && !c.engDead) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var l = new List<T>();
            foreach (var c in engComps) if (c is T t && !c.engDead) l.Add(t);
            return l.ToArray();
        }
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var a = GetComponentsInChildren<T>(includeInactive);
            return a.Length > 0 ? a[0] : default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            Collect(this, includeInactive, l);
            return l.ToArray();
        }
        static void Collect<T>(GameObject g, bool inactive, List<T> l)
        {
            if (!inactive && !g.activeInHierarchy) return;
            foreach (var c in g.engComps) if (c is T t && !c.engDead) l.Add(t);
            foreach (var ch in g.engTransform.engChildren) Collect(ch.engGo, inactive, l);
        }
        /// <summary>
        /// Inactive objects on the way up are searched too; Unity skips them unless includeInactive
        /// is true.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = engTransform; t != null; t = t.engParent)
            {
                var c = t.engGo.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!activeInHierarchy) return;
            bool any = false;
            foreach (var c in engComps.ToArray())
                if (c is MonoBehaviour mb && !mb.engDead) any |= Host.SendWith(mb, methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// Matches only the object's own name; Unity also accepts a hierarchy path such as
        /// "Parent/Child".
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (var g in Host.s_All)
                if (!g.engDead && g.engName == name && g.activeInHierarchy) return g;
            return null;
        }
    }
}
