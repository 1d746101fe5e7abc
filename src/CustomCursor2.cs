/*
 * Cursor controller without priorities: each call applies its visual at once, and the most recent
 * call wins. Update keeps the object at the mouse position. SetType shows the plain image, the
 * wire image or the foot animation, or none of them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Color = UnityEngine.Color;

public class CustomCursor2 : Singleton<CustomCursor>
{
    private SortedSet<int> priorities = new SortedSet<int>();

    private int cur_priority;
    
    public Image cursor;
    public Image wire_cursor;
    public GameObject anim_foot;
    public cursor_type cur_cursor_type;

    public Sprite wireRedTexture;
    public Sprite wireBlueTexture;
    public Sprite wireYellowTexture;
    public Sprite lkmTexture;
    public Sprite handTexture;
    public Sprite commonTexture;
    public Sprite commonHighlightTexture;
    public Sprite lupa_active;
    public Sprite lupa_inactive;
    
    public bool disable_cursor;

    Color wire_color_selected = new Color(0.5f, 0.5f, 0.5f);
    Color wire_color_deselect = Color.white;
    
    private void Start()
    {
        // Hides the system cursor. With disable_cursor set, the replacement visuals are hidden
        // too; otherwise the plain common sprite is shown.
        Cursor.visible = false;
        if (disable_cursor)
        {
            cursor.enabled = false;
            wire_cursor.enabled = false;
            anim_foot.SetActive(false);
        }
        else
        {
            setCursorCommon();
        }
    }

    public void setCursorLkm()
    {
        SetType(cursor_type.common);
        SetCursor(lkmTexture);
    }

    public void setCursorHidden()
    {
        SetType(cursor_type.hidden);
    }

    public void setCursorLupa(bool active)
    {
        SetType(cursor_type.common);
        var sprite = active ? lupa_active : lupa_inactive;
        SetCursor(sprite);
    }

    public void setCursorHand()
    {
        SetType(cursor_type.common);
        SetCursor(handTexture);
    }

    public void setCursorFoot()
    {
        SetType(cursor_type.foot);
    }

    /// <summary>
    /// active picks the sprite: true gives commonHighlightTexture, false gives commonTexture.
    /// </summary>
    public void setCursorCommon(bool active=false)
    {
        SetType(cursor_type.common);
        var sprite = active ? commonHighlightTexture : commonTexture;
        SetCursor(sprite);
    }
    
    public void setWireSelected(bool selected) =>
        wire_cursor.color = selected ? wire_color_selected : wire_color_deselect;
    
    /// <summary>
    /// Sets the type before the sprite. A colour outside red, blue and yellow keeps the previous
    /// wire sprite, and selected darkens it with a grey tint.
    /// </summary>
    public void setCursorWire(puzzle_color color, bool selected = true)
    {
        SetType(cursor_type.wire);
        setWireSelected(selected);
        switch (color)
        {
            case puzzle_color.red:
                wire_cursor.sprite = wireRedTexture;
                break;
            case puzzle_color.blue:
                wire_cursor.sprite = wireBlueTexture;
                break;
            case puzzle_color.yellow:
                wire_cursor.sprite = wireYellowTexture;
                break;
        }
    }

    /// <summary>
    /// Turns all three visuals off first so that at most one is on. Hidden matches no case and
    /// leaves them all off.
    /// </summary>
    public void SetType(cursor_type type)
    {
        cursor.enabled = false;
        wire_cursor.enabled = false;
        anim_foot.SetActive(false);
        switch (type)
        {
            case cursor_type.common:
                cursor.enabled = true;
                break;
            case cursor_type.wire:
                wire_cursor.enabled = true;
                break;
            case cursor_type.foot:
                anim_foot.SetActive(true);
                break;
        }
        
    }

    /// <summary>
    /// Unlike CustomCursor, this assigns null too, so a null sprite clears the image.
    /// </summary>
    public void SetCursor(Sprite sprite)
    {
        cursor.sprite = sprite;
    }

    /// <summary>
    /// Moves the object to the mouse screen position every frame.
    /// </summary>
    void Update()
    {
        transform.position = Input.mousePosition;
    }

}
