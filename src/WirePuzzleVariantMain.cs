/*
 * Describes one wire: its button, the holes it can reach with the image drawn when plugged into
 * each, and an empty image shown while it is unplugged. set_area hides the current image and shows
 * the chosen one, and select and deselect dim or restore whichever image is shown. init_dict must
 * run before any other call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class WirePuzzleVariantHoles {
    public WireAreaDetector areaDetector;
    public GameObject wire_solution;
    [HideInInspector]
    public Image sp;
    public void init()
    {
        // Caches the Image and hides the drawing until set_area shows it.
        sp = wire_solution.GetComponent<Image>();
        wire_solution.SetActive(false);
    }
}
[Serializable]
public class WirePuzzleVariantMain {
    Dictionary<WireAreaDetector, WirePuzzleVariantHoles> holes_dict = new Dictionary<WireAreaDetector, WirePuzzleVariantHoles>();
    public WireButtonDetector buttonDetector;
    public WirePuzzleVariantHoles empty_solution;
    WirePuzzleVariantHoles current_solution;
    public WirePuzzleVariantHoles[] wirePuzzleVariantHoles;
    public puzzle_color color;
    /// <summary>
    /// Only alpha differs between these two colors: 0.5 while selected, 1 otherwise.
    /// </summary>
    UnityEngine.Color select_color = new UnityEngine.Color(255, 255, 255, 0.5f);
    UnityEngine.Color common_color = new UnityEngine.Color(255, 255, 255, 1);
    /// <summary>
    /// A hole listed twice makes Dictionary.Add throw. The final set_area shows the unplugged image
    /// and sets current_solution, which select and deselect need.
    /// </summary>
    public void init_dict() {
        buttonDetector.init(this);
        foreach (WirePuzzleVariantHoles pair_hole in wirePuzzleVariantHoles) {
            holes_dict.Add(pair_hole.areaDetector, pair_hole);
            pair_hole.init();
        }
        empty_solution.init();

        set_area();
    }
    public bool check(WireAreaDetector area) {
        return holes_dict.ContainsKey(area);
    }
    void hide_prev() {
        if (current_solution != null) {
            current_solution.wire_solution.SetActive(false);
        }
    }
    /// <summary>
    /// Null shows the empty image. A hole missing from holes_dict throws KeyNotFoundException, so
    /// WirePuzzle tests check before plugging.
    /// </summary>
    public void set_area(WireAreaDetector wire_area = null) {

        hide_prev();
        if (wire_area != null)
        {
            current_solution = holes_dict[wire_area];
        }
        else
        {
            current_solution = empty_solution;
        }
        current_solution.wire_solution.SetActive(true);
    }
    public void select() {
        current_solution.sp.color = select_color;
    }
    public void deselect()
    {
        current_solution.sp.color = common_color;
    }
}
