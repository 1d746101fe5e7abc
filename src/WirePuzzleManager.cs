/*
 * Tracks which colors of the wire puzzle have a correctly wired slot and lights one lamp per
 * color. Awake gives every puzzle_color an empty slot set and maps each lamp_arr entry to its
 * image. Each check adds or removes the checked slot in its color's set and keeps the lamp lit
 * while that set is non-empty. Once six lamps are lit, one for each color, it claims the
 * achievement and wins.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class WirePuzzleLamp{
    public WirePuzzleLamp(){}
    public puzzle_color color;
    public Image img;
}

public class WirePuzzleSolutionController : Singleton<WirePuzzleSolutionController>
{
    public Color active_color = Color.white;
    public Color inactive_color = new Color(0.25f, 0.25f, 0.25f);
    public Dictionary<puzzle_color, Image> lamps = new Dictionary<puzzle_color, Image>(); 
    public Dictionary<puzzle_color, HashSet<WirePuzzleSlot>> map = new Dictionary<puzzle_color, HashSet<WirePuzzleSlot>>();

    public Animator highlter_solution;

    public HashSet<puzzle_color> active_lamps = new HashSet<puzzle_color>();

    public WirePuzzleLamp[] lamp_arr;

    void Awake()
    {
        foreach(puzzle_color value in System.Enum.GetValues(typeof(puzzle_color))){
            map.Add(value, new HashSet<WirePuzzleSlot>());
        }
        foreach(var lamp in lamp_arr){
            // A second lamp with the same color makes Add throw.
            lamps.Add(lamp.color, lamp.img);
        }
    }

    /// <summary>
    /// Plays the highlight at the lamp only when the lamp was not already lit, so repeated checks
    /// don't retrigger it.
    /// </summary>
    public void activate_lamp(puzzle_color color){

        var img = lamps[color];
        if (img.color != active_color){
            highlter_solution.transform.position = img.transform.position;
            highlter_solution.SetTrigger("highlight");
        }
        img.color = active_color;

        active_lamps.Add(color);
    }

    public void deactivate_lamp(puzzle_color color){

        lamps[color].color = inactive_color;

        active_lamps.Remove(color);
    }

    public void check(WireAreaDetector area){
        var slot = area.slot;
        var color = slot.color;
        var correct = slot.check();
        var slots = map[color];
        
        if (correct){
            slots.Add(slot);
        }else{
            slots.Remove(slot);
        }

        if (slots.Count > 0){
            activate_lamp(slot.color);
        }else{
            deactivate_lamp(slot.color);
        }
        if (active_lamps.Count >= 6){
            Singleton<WirePuzzle>.Instance.claim_achievment();
            Singleton<WirePuzzle>.Instance.win();
        }
    }
}
