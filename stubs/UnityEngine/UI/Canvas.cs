// Stand-in for Unity UI (UnityEngine.Canvas).
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        // Rebuilds the Graphics marked dirty now instead of at the end of the frame.
        public static void ForceUpdateCanvases() { UI.Graphic.RebuildDirty(); }
    }
}
