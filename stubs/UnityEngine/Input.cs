// Stand-in for the Unity engine (UnityEngine).
using System.Collections.Generic;

namespace UnityEngine
{
    // Fed by Host: mouse buttons are kept under the names "#0", "#1", "#2".
    public static class Input
    {
        internal static Vector3 engMouse;
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition => engMouse;
        public static bool GetMouseButton(int button) => held.Contains("#" + button);
        public static bool GetMouseButtonDown(int button) => down.Contains("#" + button);
        public static bool GetMouseButtonUp(int button) => up.Contains("#" + button);
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => up.Contains(buttonName);
        /// <summary>
        /// An unknown axis reads 0; Unity throws for names not set up in the Input Manager.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
        /// <summary>
        /// Equals GetAxis; Unity's GetAxis is smoothed and GetAxisRaw is not.
        /// </summary>
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);

        internal static void Set(string name, bool isDown)
        {
            if (isDown == held.Contains(name)) return;
            if (isDown) { held.Add(name); down.Add(name); }
            else { held.Remove(name); up.Add(name); }
        }
        internal static void SetAxis(string name, float v) => axes[name] = v;
        internal static void ClearEdges() { down.Clear(); up.Clear(); }
        internal static void ResetStatics() { engMouse = Vector3.zero; held.Clear(); axes.Clear(); ClearEdges(); }
    }
}
