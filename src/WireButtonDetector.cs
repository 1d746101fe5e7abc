/*
 * Forwards clicks and hovers on one wire's button to the WirePuzzle singleton, passing the
 * WirePuzzleVariantMain given to init. WirePuzzleVariantMain.init_dict calls init; until then
 * variant is null.
 */
using UnityEngine;


public class WireButtonDetector : MonoBehaviour
{
    [HideInInspector]
    public WirePuzzleVariantMain variant;
    public puzzle_color color;
    
    public void clicked()
    {
        Debug.Log("detect_click_ - " + gameObject.name);
        Singleton<WirePuzzle>.Instance.wire_button_clicked(variant);
    }
    public void init(WirePuzzleVariantMain variant) {
        this.variant = variant;
    }
    public void onHover()
    {
        Singleton<WirePuzzle>.Instance.wire_button_hover(variant);
    }
    public void onHoverExit()
    {
        Singleton<WirePuzzle>.Instance.wire_button_hover_exit(variant);
    }
}
