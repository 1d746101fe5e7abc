/*
 * Scrolls the renderer's base texture at a constant speed, and only while the object is visible to
 * some camera.
 */
using UnityEngine;

public class move_texture : MonoBehaviour 
{
    public float scrollSpeed_X = 0.5f;
    public float scrollSpeed_Y = 0.5f;
    public int sortingOrder = 0;
    public float startOffset_X = 0;
    public float startOffset_Y = 0;
    bool active = false;
    Renderer rend;
    void Start()
    {
        rend = GetComponent<Renderer>();
        rend.sortingOrder = sortingOrder;
    }

    public void OnBecameVisible()
    {
        active = true;
    }

    public void OnBecameInvisible()
    {
        active = false;
    }

    void Update()

    {
        if (!active)
        {
            return;
        }
        // The offset comes from Time.time rather than being accumulated, so after an invisible
        // stretch it jumps ahead instead of resuming. At speed 0.5 and start 0, the offset is 2
        // after 4 seconds.
        float offsetY = Time.time * scrollSpeed_Y + startOffset_Y;
        float offsetX = Time.time * scrollSpeed_X + startOffset_X;

        // Renderer.material gives this object its own material instance, so other users of the
        // shared material do not scroll.
        rend.material.SetTextureOffset("_BaseMap", new Vector2(offsetX, offsetY));
    }
}
