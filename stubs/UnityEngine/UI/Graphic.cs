// Stand-in for Unity UI (UnityEngine.UI).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
        public Vector4 uv0;
    }

    // Keeps the vertices and triangle indices it is given.
    public class VertexHelper
    {
        public readonly List<UIVertex> vertices = new List<UIVertex>();
        public readonly List<int> indices = new List<int>();
        public int currentVertCount => vertices.Count;
        public void Clear() { vertices.Clear(); indices.Clear(); }
        public void AddVert(UIVertex v) { vertices.Add(v); }
        public void AddTriangle(int idx0, int idx1, int idx2) { indices.Add(idx0); indices.Add(idx1); indices.Add(idx2); }
    }

    // A Graphic marked dirty (or enabled) has OnPopulateMesh called at the end of the frame, if it
    // is then active and enabled, into its own VertexHelper `mesh`, which keeps what was drawn.
    public abstract class Graphic : UIBehaviour
    {
        static readonly List<Graphic> dirty = new List<Graphic>();
        static Texture2D white;

        static Graphic()
        {
            Host.EndOfFrame += RebuildDirty;
            Host.Resetting += dirty.Clear;
        }

        internal static void RebuildDirty()
        {
            Graphic[] list = dirty.ToArray();
            dirty.Clear();
            foreach (Graphic g in list)
            {
                if (g == null || !g.isActiveAndEnabled) continue;
                try { g.Rebuild(); } catch (System.Exception e) { Debug.LogException(e); }
            }
        }

        [SerializeField] Color m_Color = Color.white;
        public bool raycastTarget = true;
        [System.NonSerialized] VertexHelper m_Mesh;

        public VertexHelper mesh => m_Mesh ??= new VertexHelper();

        public RectTransform rectTransform
        {
            get
            {
                RectTransform rt = GetComponent<RectTransform>();
                return rt != null ? rt : gameObject.AddComponent<RectTransform>();
            }
        }

        public virtual Color color
        {
            get => m_Color;
            set { if (m_Color.Equals(value)) return; m_Color = value; SetVerticesDirty(); }
        }

        protected static Texture2D s_WhiteTexture => white != null ? white : (white = new Texture2D(4, 4));
        public virtual Texture mainTexture => s_WhiteTexture;

        protected override void Awake() { _ = rectTransform; }

        protected override void OnEnable() { SetVerticesDirty(); }

        public virtual void SetVerticesDirty()
        {
            if (!dirty.Contains(this)) dirty.Add(this);
        }

        /// <summary>
        /// This does nothing here, while Unity queues the material for update at the next canvas
        /// rebuild.
        /// </summary>
        public virtual void SetMaterialDirty() { }

        public void Rebuild() { OnPopulateMesh(mesh); }

        // One quad over the rect in the graphic's colour.
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            Rect r = rectTransform.rect;
            Vector4[] uv = { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };
            Vector2[] p = { r.min, new Vector2(r.xMax, r.yMin), r.max, new Vector2(r.xMin, r.yMax) };
            for (int i = 0; i < 4; i++) vh.AddVert(new UIVertex { position = p[i], color = color, uv0 = uv[i] });
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }
    }

    public abstract class MaskableGraphic : Graphic { }
}
