using UnityEngine;

/// <summary>
/// A hole a wire plugs into, the twin of WireButtonDetector: forwards clicks and hovers to the
/// WirePuzzle singleton and knows the slot it belongs to.
/// </summary>
public class WireAreaDetector : MonoBehaviour
{
    [HideInInspector]
    public WirePuzzleSlot slot;

    /// <summary>
    /// Called from WirePuzzleSlot.Awake. Until then, slot is null.
    /// </summary>
    public void save_slot(WirePuzzleSlot slot) {
        this.slot = slot;
    }
    public void clicked()
    {
        Singleton<WirePuzzle>.Instance.wire_area_clicked(this);
    }
    public void onHover()
    {
        Singleton<WirePuzzle>.Instance.wire_area_hover(this);
    }
    public void onHoverExit()
    {
        Singleton<WirePuzzle>.Instance.wire_area_hover_exit(this);
    }
}
