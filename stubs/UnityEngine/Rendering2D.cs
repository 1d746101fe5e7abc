// Stand-in for the Unity engine (UnityEngine).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class SortingLayer
    {
        static readonly List<string> names = new List<string> { "Default" };
        /// <summary>Every name is a layer here; ids are given in order of first use, "Default" is 0.</summary>
        public static int NameToID(string name)
        {
            int i = names.IndexOf(name);
            if (i < 0) { names.Add(name); i = names.Count - 1; }
            return i;
        }
        public static string IDToName(int id) => id >= 0 && id < names.Count ? names[id] : "";
    }

    /// <summary>A Component with its own enabled flag, as in Unity; state only.</summary>
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public int sortingLayerID;
        public string sortingLayerName { get => SortingLayer.IDToName(sortingLayerID); set => sortingLayerID = SortingLayer.NameToID(value); }

        Material mat;
        bool ownMat;
        public Material sharedMaterial { get => mat; set { mat = value; ownMat = false; } }
        /// <summary>As in Unity, reading gives this renderer its own copy of the shared material (once); a set material is used as it is.</summary>
        public Material material
        {
            get
            {
                if (!ownMat) { mat = mat == null ? new Material((Shader)null) : new Material(mat) { name = mat.name + " (Instance)" }; ownMat = true; }
                return mat;
            }
            set { mat = value; ownMat = true; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];
        public int positionCount { get => positions.Length; set => System.Array.Resize(ref positions, value); }
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
        public void SetPositions(Vector3[] ps) { positionCount = ps.Length; ps.CopyTo(positions, 0); }
    }

    /// <summary>Keeps whether it plays; emits nothing.</summary>
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>How many times Play was called.</summary>
        public int playCount { get; private set; }
        public void Play() { isPlaying = true; playCount++; }
        public void Stop() { isPlaying = false; }
    }
}
