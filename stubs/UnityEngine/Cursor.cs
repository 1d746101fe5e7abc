// Stand-in for the Unity engine (UnityEngine).
namespace UnityEngine
{
    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        /// <summary>What the last SetCursor call gave.</summary>
        public static Texture2D texture { get; private set; }
        public static Vector2 hotspot { get; private set; }
        public static CursorMode mode { get; private set; }

        /// <summary>
        /// Only stores its arguments; Unity changes the shown cursor and has no getters for them.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            Cursor.texture = texture; Cursor.hotspot = hotspot; mode = cursorMode;
        }

        internal static void ResetStatics()
        {
            visible = true;
            texture = null; hotspot = Vector2.zero; mode = CursorMode.Auto;
        }
    }
}
