/*
 * Runs an amulet puzzle panel whose child cells each cycle through color or shape values; the
 * puzzle is won when every cell matches its answer. Start builds sprite lookups from the inspector
 * arrays before initializing the cells, which fetch their sprites through getSprite, so that order
 * must hold. Every cell calls check after each change. win closes the panel, plays particles and
 * raises win_event. activate and exit switch the cursor mode and the animator; exit also reports
 * the action finished.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;


[System.Serializable]
public class AmuletShapes
{
    public amulet_shape shape;
    public Sprite sprite;
}

[System.Serializable]
public class AmuletColors
{
    public amulet_color color;
    public Sprite sprite;

}

public class AmuletAnswer : Singleton<AmuletAnswer>
{
    public AmuletShapes[] shapes;
    public AmuletColors[] colors;

    private Dictionary<amulet_color, Sprite> color_dict = new Dictionary<amulet_color, Sprite>();
    private Dictionary<amulet_shape, Sprite> shape_dict = new Dictionary<amulet_shape, Sprite>();

    private AmuletColorCell[] colorCells;
    private AmuletShapeCell[] shapeCells;

    public UnityEvent win_event;

    public GameObject hint;
    public Condition[] show_hint_condition;

    public ParticleSystem win_particles;

    private Animator anim;

    private void init_dict()
    {
        foreach(AmuletShapes shape in shapes)
        {
            // Dictionary.Add throws if two entries share the same shape; the same holds for colors
            // below.
            shape_dict.Add(shape.shape, shape.sprite);
        }

        foreach(AmuletColors color in colors)
        {
            color_dict.Add(color.color, color.sprite);
        }
    }

    void Start()
    {
        anim = GetComponent<Animator>();
        init_dict();
        init_cells();
    }

    void init_cells()
    {
        colorCells = GetComponentsInChildren<AmuletColorCell>();
        foreach(AmuletColorCell cell in colorCells)
        {
            cell.init(this);
        }

        shapeCells = GetComponentsInChildren<AmuletShapeCell>();
        foreach(AmuletShapeCell cell in shapeCells)
        {
            cell.init(this);
        }
    }

    public Sprite getSprite(amulet_color color)
    {
        Sprite sprite;
        // When a value has no entry, TryGetValue leaves sprite null, and the cell shows no sprite.
        color_dict.TryGetValue(color, out sprite);
        return sprite;
    }

    public Sprite getSprite(amulet_shape shape)
    {
        Sprite sprite;
        shape_dict.TryGetValue(shape, out sprite);
        return sprite;
    }

    public void win()
    {
        // exit reports the action finished before the particles and win_event run.
        exit();
        win_particles.Play();
        win_event?.Invoke();
    }

    public void check()
    {
        // Returns at the first mismatched cell, checking colors before shapes; with no cells at
        // all it wins at once.
        foreach(AmuletColorCell color in colorCells)
        {
            if (!color.check())
                return;
        }
        
        foreach(AmuletShapeCell shape in shapeCells)
        {
            if (!shape.check())
                return;
        }
        win();
    }

    public void activate()
    {
        Singleton<CustomCursor>.Instance.setCursorPointer(cursor_priorities.ui_area);
        // The hint appears only when every condition passes Condition.Test with an empty argument.
        hint.SetActive(Condition.Test(show_hint_condition, ""));
        anim.SetBool("show", true);
    }

    public void exit()
    {
        Singleton<CustomCursor>.Instance.clearCursor(cursor_priorities.ui_area);
        anim.SetBool("show", false);
        Singleton<ActionsManager>.Instance.actionFinished();
    }
}
