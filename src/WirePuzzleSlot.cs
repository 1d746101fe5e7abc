/*
 * A target made of several holes that counts as solved when every hole holds a wire and the wires'
 * colors mix to the slot's color.
 */
using UnityEngine;

public class WirePuzzleSlot : MonoBehaviour
{
    public WireAreaDetector[] detectors;
    public puzzle_color color;

    /// <summary>
    /// Registers this slot with each of its holes.
    /// </summary>
    public void Awake()
    {
        foreach (WireAreaDetector detector in detectors)
        {
            detector.save_slot(this);
        }
    }
    /// <summary>
    /// Returns false as soon as one hole is empty. Otherwise it collects the wire colors in
    /// detector order and compares the result of ColorMixer.MixColors with color.
    /// </summary>
    public bool check()
    {
        WirePuzzle wirePuzzle = Singleton<WirePuzzle>.Instance;
        puzzle_color[] colors = new puzzle_color[detectors.Length];
        for (int i = 0; i < detectors.Length; i++)
        {
            WireAreaDetector det = detectors[i];
            if (!wirePuzzle.wire_area_button_dict.ContainsKey(det)) return false;
            WirePuzzleVariantMain variant = wirePuzzle.wire_area_button_dict[det];
            colors[i] = variant.color;
        }
        puzzle_color color_mixed = Singleton<ColorMixer>.Instance.MixColors(colors);
        return color == color_mixed;
    }
}
