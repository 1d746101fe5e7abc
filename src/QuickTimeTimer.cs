/*
 * UI graphic that draws the quick-time countdown as one solid quad, filling a share of its rect
 * from the left. MakeUpdate stores that share and marks the graphic dirty, so the UI system calls
 * OnPopulateMesh, where populate_zones rebuilds the quad. A resize triggers the same rebuild.
 * Without a texture the graphic uses the white texture, so the quad shows timer_color.
 */
using UnityEngine.UI;
using UnityEngine;

public class QuickTimeTimer : MaskableGraphic
{
    QuickTimeMesh quickTimeMesh;
    [SerializeField]
    private Texture m_Texture = null;

    public Color32 timer_color = Color.yellow;

    /// <summary>
    /// Share of the width to fill. It is not clamped, so values above 1 draw past the right edge.
    /// </summary>
    float percent = 1;

    public void MakeUpdate(float percent)
    {
        this.percent = percent;
        SetVerticesDirty();
        SetMaterialDirty();
    }

    private void populate_zones(VertexHelper vh){
        vh.Clear();

        // Moves the origin to the rect's bottom-left corner: pivot (0.5,0.5) on a 200x40 rect
        // gives (-100,-20).
        Vector2 cornerA = new Vector2(0, 0) - rectTransform.pivot;

        var width = rectTransform.rect.width;
        var height = rectTransform.rect.height;

        cornerA.x *= width;
        cornerA.y *= height;

        var corner1 = cornerA;
        // With percent 0.25 that rect gives corner2 (-50,20), a quad 50 wide and full height.
        var corner2 = cornerA + width * percent * Vector2.right + height * Vector2.up;

        AddQuad(vh, corner1, corner2, Vector2.zero, Vector2.one, timer_color);
    }

    /// <summary>
    /// Draws three fixed 10-unit stripes, red, blue and white, starting from the bottom-left
    /// corner.
    /// </summary>
    private void new_mesh(VertexHelper vh){
        vh.Clear();

        Vector2 cornerA = new Vector2(0, 0) - rectTransform.pivot;

        cornerA.x *= rectTransform.rect.width;
        cornerA.y *= rectTransform.rect.height;

        AddQuad(vh, cornerA, cornerA + 10 * Vector2.right + rectTransform.rect.height * Vector2.up, Vector2.zero, Vector2.one, Color.red);
        AddQuad(vh, cornerA + 10 * Vector2.right, cornerA + 20 * Vector2.right + rectTransform.rect.height * Vector2.up, Vector2.zero, Vector2.one, Color.blue);
        AddQuad(vh, cornerA + 20 * Vector2.right, cornerA + 30 * Vector2.right + rectTransform.rect.height * Vector2.up, Vector2.zero, Vector2.one, Color.white);
    }

    /// <summary>
    /// Texture to be used.
    /// </summary>
    public Texture texture
    {
        get
        {
            return m_Texture;
        }

        set
        {
            if (m_Texture == value)
                return;

            m_Texture = value;
            SetVerticesDirty();
            SetMaterialDirty();
        }
    }

    protected override void OnRectTransformDimensionsChange()
    {
        base.OnRectTransformDimensionsChange();
        SetVerticesDirty();
        SetMaterialDirty();
    }

    public override Texture mainTexture
    {
        get
        {
            if (m_Texture == null)
            {
                return s_WhiteTexture;
            }

            return m_Texture;
        }
    }

    void AddQuad(VertexHelper vh, Vector2 corner1, Vector2 corner2, Vector2 uvCorner1, Vector2 uvCorner2 , Color32 color32)
    {
        // Offsets the indices by the vertices already present, so several quads can share one
        // VertexHelper.
        int index = vh.currentVertCount;

        UIVertex simpleVert = default(UIVertex);
        simpleVert.color = color32;

        simpleVert.position = corner1;
        simpleVert.uv0 = uvCorner1;
        vh.AddVert(simpleVert);

        simpleVert.position = new Vector2(corner2.x, corner1.y);
        simpleVert.uv0 = new Vector2(uvCorner2.x, uvCorner1.y);
        vh.AddVert(simpleVert);

        simpleVert.position = corner2;
        simpleVert.uv0 = uvCorner2;
        vh.AddVert(simpleVert);


        simpleVert.position = new Vector2(corner1.x, corner2.y);
        simpleVert.uv0 = new Vector2(uvCorner1.x, uvCorner2.y);
        vh.AddVert(simpleVert);
        // Vertices 0 to 3 are corner1, (corner2.x, corner1.y), corner2 and (corner1.x, corner2.y);
        // triangles 0-2-1 and 3-2-0 together cover the quad.
        vh.AddTriangle(index, index + 2, index + 1);
        vh.AddTriangle(index + 3, index + 2, index);
    }

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        populate_zones(vh);
    }
}
