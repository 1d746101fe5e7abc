/*
 * A clickable wire image. While the wires puzzle is active, a pointer down hides the image, shows
 * the optional cut version and reports the cut to the puzzle.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BombWire : MonoBehaviour, IPointerDownHandler
{
    Image img;

    BombPuzzleWires manager;

    public bool danger;

    public GameObject cutted_wire;

    public void init(BombPuzzleWires manager)
    {
        this.manager = manager;
    }
    void Start()
    {
        img = GetComponent<Image>();
        // Only pixels with alpha of 0.5 or more take clicks, so transparent parts of the wire
        // image are not hit.
        img.alphaHitTestMinimumThreshold = .5f;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!manager.active)
            return;
        // A disabled Image gets no more pointer events, so each wire is cut at most once.
        img.enabled = false;
        if (cutted_wire != null)
        {
            cutted_wire.SetActive(true);
        }
        manager.wire_cut(this);
    }
}
