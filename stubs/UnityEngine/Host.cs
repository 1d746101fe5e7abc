// Stand-in for the Unity engine (UnityEngine): the host loop that plays what Unity's player would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> s_All = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, double at)> s_Pending = new List<(Object, double)>();
        internal static GameObject s_Constructing;
        internal static int s_Phase; // 1 while updating, 2 at the end of the frame, 0 between frames

        public static event Action Resetting;
        public static event Action EndOfFrame;

        /// <summary>
        /// Runs only Start, Update, coroutines, LateUpdate and end-of-frame coroutines; Unity's
        /// player loop also runs FixedUpdate, physics, animation and rendering.
        /// </summary>
        public static void Frame(float dt = 1f / 60f)
        {
            Time.Advance(dt);
            s_Phase = 1;
            var mbs = s_Behaviours.ToArray();
            foreach (var mb in mbs)
                if (!mb.engDead && mb.engAwoken && !mb.engStarted && mb.isActiveAndEnabled) { mb.engStarted = true; Send(mb, "Start"); }
            Tick(mbs, "Update");
            RunCoroutines(false);
            Tick(mbs, "LateUpdate");
            s_Phase = 2;
            RunCoroutines(true);
            EndOfFrame?.Invoke();
            s_Phase = 0;
            for (int guard = 0; guard < 100; guard++)
            {
                var due = s_Pending.FindAll(p => p.at <= Time.engTime + 1e-6);
                if (due.Count == 0) break;
                s_Pending.RemoveAll(p => p.at <= Time.engTime + 1e-6);
                foreach (var p in due) DestroyNow(p.obj);
            }
            SceneManager.ApplyPending();
            Input.ClearEdges();
        }

        public static void Run(float seconds, float dt = 1f / 60f)
        {
            for (int i = (int)Math.Ceiling(seconds / dt - 1e-4); i > 0; i--) Frame(dt);
        }

        public static void Reset()
        {
            foreach (var g in s_All) { g.engDead = true; foreach (var c in g.engComps) c.engDead = true; }
            foreach (var co in s_Coroutines) co.engDone = true;
            s_All.Clear(); s_Behaviours.Clear(); s_Coroutines.Clear(); s_Pending.Clear();
            s_Phase = 0;
            Time.ResetStatics(); Input.ResetStatics(); SceneManager.ResetStatics();
            Screen.ResetStatics(); PlayerPrefs.ResetStatics(); Cursor.ResetStatics(); Application.ResetStatics(); Debug.ResetStatics();
            Resetting?.Invoke();
        }

        public static void SetMousePosition(Vector3 screen) => Input.engMouse = screen;
        public static void SetMouseButton(int button, bool down) => Input.Set("#" + button, down);
        public static void SetButton(string name, bool down) => Input.Set(name, down);
        public static void SetAxis(string name, float value) => Input.SetAxis(name, value);
        public static void RegisterScene(int buildIndex, string name, Action build) => SceneManager.Register(buildIndex, name, build);

        static void Tick(MonoBehaviour[] mbs, string msg)
        {
            foreach (var mb in mbs) if (!mb.engDead && mb.engStarted && mb.isActiveAndEnabled) Send(mb, msg);
        }

        static void RunCoroutines(bool eof)
        {
            // Repeated so a coroutine waiting for one that just finished resumes in the same frame.
            for (bool again = true; again;)
            {
                again = false;
                for (int i = 0; i < s_Coroutines.Count; i++)
                {
                    var co = s_Coroutines[i];
                    if (!co.engDone && co.Ready(eof)) { co.Step(); again = !eof; }
                }
            }
            s_Coroutines.RemoveAll(co => co.engDone);
        }

        // Awake once, then OnEnable if the behaviour is enabled and its GameObject active.
        internal static void Activate(Component c)
        {
            if (c is MonoBehaviour mb && !mb.engAwoken) { mb.engAwoken = true; Send(mb, "Awake"); }
            if (c is Behaviour b && b.engEnabled && !b.engOn && !b.engDead && b.engGo.activeInHierarchy) { b.engOn = true; Send(b, "OnEnable"); }
        }

        internal static void HierarchyChanged(GameObject g, bool active)
        {
            foreach (var c in g.engComps.ToArray())
            {
                if (c.engDead) continue;
                if (active) { if (!g.activeInHierarchy) return; Activate(c); }
                else
                {
                    if (c is Behaviour b && b.engOn) { b.engOn = false; Send(b, "OnDisable"); }
                    if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                }
            }
            foreach (var ch in g.engTransform.engChildren.ToArray())
                if (ch.engGo.engActive && !ch.engGo.engDead) HierarchyChanged(ch.engGo, active);
        }

        internal static void DestroyNow(Object o)
        {
            // Transforms are skipped silently; Unity refuses with an error, since a Transform only
            // goes with its GameObject.
            if (Object.Dead(o) || o is Transform) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) HierarchyChanged(g, false);
                g.engTransform.SetParentRaw(null);
                Kill(g);
            }
            else if (o is Component c) { KillComponent(c); c.engGo.engComps.Remove(c); }
            else o.engDead = true;
        }
        static void Kill(GameObject g)
        {
            foreach (var c in g.engComps.ToArray()) KillComponent(c);
            g.engDead = true;
            s_All.Remove(g);
            foreach (var ch in g.engTransform.engChildren.ToArray()) Kill(ch.engGo);
        }
        static void KillComponent(Component c)
        {
            if (c.engDead) return;
            if (c is Behaviour b && b.engOn) { b.engOn = false; Send(b, "OnDisable"); }
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                if (mb.engAwoken) Send(mb, "OnDestroy");
                s_Behaviours.Remove(mb);
            }
            c.engDead = true;
        }

        // Message methods: found by name on the type or its bases (most derived wins), private too.
        static readonly Dictionary<(Type, string), MethodInfo[]> s_Messages = new Dictionary<(Type, string), MethodInfo[]>();
        static MethodInfo[] Messages(Type type, string name)
        {
            if (s_Messages.TryGetValue((type, name), out var r)) return r;
            r = new MethodInfo[2];
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.ContainsGenericParameters) continue;
                    int n = m.GetParameters().Length;
                    if (n < 2 && r[n] == null) r[n] = m;
                }
            return s_Messages[(type, name)] = r;
        }

        internal static void Send(Component c, string name)
        {
            if (c is MonoBehaviour mb && Messages(mb.GetType(), name)[0] is MethodInfo m) Call(mb, m, null);
        }

        internal static bool SendWith(MonoBehaviour mb, string name, object value)
        {
            var r = Messages(mb.GetType(), name);
            if (r[1] != null && (value != null && r[1].GetParameters()[0].ParameterType.IsInstanceOfType(value) || r[0] == null))
            {
                var pt = r[1].GetParameters()[0].ParameterType;
                Call(mb, r[1], new[] { value ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) });
            }
            else if (r[0] != null) Call(mb, r[0], null);
            else return false;
            return true;
        }

        static void Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            object result;
            try { result = m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return; }
            catch (ArgumentException e) { Debug.LogException(e); return; }
            if (result is IEnumerator routine && !mb.engDead) mb.StartCoroutine(routine);
        }
    }
}
