/*
 * Draws an in-game cursor in place of the system one. Update moves this object to the mouse each
 * frame, and SetType shows one visual (plain image, wire image, foot animation, next-location
 * animation or inventory object) or none. Callers register requests with a priority through
 * setCursor and its helpers. Each request is stored per priority, and only the request with the
 * largest priority value is shown. clearCursor drops a request; when that request was the visible
 * one, set_last_cursor restores the next highest. Plain-image sprites travel with each request,
 * while the wire colour and the arrow rotation are written straight onto their objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Spine;
using UnityEngine;
using UnityEngine.UI;
using Color = UnityEngine.Color;

public class CustomCursor : Singleton<CustomCursor>
{
    /// <summary>
    /// Ordered set of active request priorities, whose Max is the request on display. It is kept in
    /// step with cursors_dict, which holds the data for each priority.
    /// </summary>
    private SortedSet<cursor_priorities> priorities = new();
    private Dictionary<cursor_priorities, CursorData> cursors_dict = new();

    public Image cursor;
    public Image wire_cursor;
    public GameObject anim_foot;
    public GameObject inventory_obj;
    public GameObject anim_next_location;
    public cursor_type cur_cursor_type;

    private cursor_priorities get_last() => priorities.Max;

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

    /// <summary>
    /// Grey tint used while a wire is selected. White leaves the wire sprite untinted.
    /// </summary>
    Color wire_color_selected = new Color(0.5f, 0.5f, 0.5f);
    Color wire_color_deselect = Color.white;
    
    private void Start()
    {
        // The system cursor is hidden in both branches. With disable_cursor set, no replacement is
        // drawn either.
        Cursor.visible = false;
        if (disable_cursor)
        {
            cursor.enabled = false;
            wire_cursor.enabled = false;
            anim_foot.SetActive(false);
            anim_next_location.SetActive(false);
        }
        else
        {
            // Registers the default pointer as a request at common priority.
            setCursorPointer(cursor_priorities.common);
        }
    }

    /// <summary>
    /// Re-applies the stored request with the largest priority. With no requests left,
    /// SortedSet.Max yields the enum's default value, which has no entry. The display then falls
    /// back to the common image and keeps its current sprite.
    /// </summary>
    public void set_last_cursor()
    {
        var priority = priorities.Max;
        cursor_type type = cursor_type.common;
        Sprite sprite = null;
        if (cursors_dict.ContainsKey(priority))
        {
            var cursor = cursors_dict[priority];
            type = cursor.cur_type;
            // The sprite is null for requests such as foot or hidden, and SetCursor then leaves
            // the image's sprite unchanged.
            sprite = cursor.sprite;
        }
        SetType(type);
        SetCursor(sprite);
    }

    /// <summary>
    /// Removes a request and ignores unknown priorities. The display is refreshed only when the
    /// removed request was the one shown, because lower entries never reached the screen.
    /// </summary>
    public void clearCursor(cursor_priorities priority)
    {
        if (!priorities.Contains(priority))
            return;
        // Checked before Remove, because afterwards Max already points at the next entry.
        var was_last = priorities.Max == priority;
        priorities.Remove(priority);
        cursors_dict.Remove(priority);
        if (was_last)
            set_last_cursor();
    }

    /// <summary>
    /// Stores a request without touching the display. A second call at the same priority replaces
    /// the earlier data, so each priority holds one request.
    /// </summary>
    public void saveCursor(cursor_type cur_type, cursor_priorities priority, Sprite sprite=null)
    {
        var data = new CursorData(cur_type, sprite);
        if (priorities.Contains(priority))
        {
            cursors_dict[priority] = data;
            return;
        }
        priorities.Add(priority);
        cursors_dict.Add(priority, data);
    }
        
    /// <summary>
    /// Stores the request and shows it only if no higher priority is active. For example, while a
    /// higher request is on screen, a call at common is kept and appears once the higher one is
    /// cleared.
    /// </summary>
    public void setCursor(cursor_type cur_type, Sprite sprite=null, cursor_priorities priority = cursor_priorities.common)
    {
        saveCursor(cur_type, priority, sprite);
        if (get_last() == priority)
        {
            SetType(cur_type);
            SetCursor(sprite);
        }
    }

    public void setCursorLkm(cursor_priorities priority)
    {
        setCursor(cursor_type.common, lkmTexture, priority);
    }

    public void setCursorHidden(cursor_priorities priority)
    {
        setCursor(cursor_type.hidden, priority: priority);
    }

    public void setCursorLupa(bool active, cursor_priorities priority)
    {
        var sprite = active ? lupa_active : lupa_inactive;
        setCursor(cursor_type.common, sprite, priority);
    }

    public void setCursorHand(cursor_priorities priority)
    {
        setCursor(cursor_type.common, handTexture, priority);
    }
    

    public void setCursorHandLook(cursor_priorities priority)
    {
        setCursor(cursor_type.hand_look, priority: priority);
    }

    public void setCursorFoot(cursor_priorities priority)
    {
        setCursor(cursor_type.foot, priority: priority);
    }
    
    
    /// <summary>
    /// Rotates the shared arrow object about z: left 0, down 90, right 180 and up 270 degrees. Any
    /// other direction leaves it at zero. The rotation is applied even when this request is not the
    /// one shown.
    /// </summary>
    public void setCursorNextLocation(cursor_priorities priority, direction_type direction)
    {
        var eulerAngles = Vector3.zero;
        switch(direction)
        {
            case direction_type.left:
                eulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
                break;
            case direction_type.down:
                eulerAngles = new Vector3(0.0f, 0.0f, 90.0f);
                break;
            case direction_type.right:
                eulerAngles = new Vector3(0.0f, 0.0f, 180.0f);
                break;
            case direction_type.up:
                eulerAngles = new Vector3(0.0f, 0.0f, 270.0f);
                break;
        }
        anim_next_location.transform.eulerAngles = eulerAngles;
        setCursor(cursor_type.next_location, priority: priority);
    }
    

    public void setCursorPointer(cursor_priorities priority, bool active = false)
    {
        var sprite = active ? commonHighlightTexture : commonTexture;
        setCursor(cursor_type.common, sprite, priority);
    }

    public void setWireSelected(bool selected) =>
        wire_cursor.color = selected ? wire_color_selected : wire_color_deselect;
    
    /// <summary>
    /// Only the wire type is stored with the request. The sprite and tint go straight onto
    /// wire_cursor, so restoring this priority later shows whatever wire sprite and tint were set
    /// last. A colour outside the three cases keeps the current sprite.
    /// </summary>
    public void setCursorWire(puzzle_color color, bool selected = true, cursor_priorities priority = cursor_priorities.ui_active_element)
    {
        setCursor(cursor_type.wire, priority: priority);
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
    /// Hides every visual, then enables the one matching type. Hidden, and any unlisted type, leave
    /// all of them off.
    /// </summary>
    public void SetType(cursor_type type)
    {
        cursor.enabled = false;
        wire_cursor.enabled = false;
        anim_foot.SetActive(false);
        anim_next_location.SetActive(false);
        inventory_obj.SetActive(false);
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
            case cursor_type.next_location:
                anim_next_location.SetActive(true);
                break;
            case cursor_type.hand_look:
                inventory_obj.SetActive(true);
                break;
        }
        
    }

    /// <summary>
    /// A null sprite keeps the current image, so requests without a sprite can be restored without
    /// blanking it.
    /// </summary>
    public void SetCursor(Sprite sprite)
    {
        if (sprite == null)
            return;
        cursor.sprite = sprite;
    }

    /// <summary>
    /// Follows the mouse every frame by copying its screen position onto this transform.
    /// </summary>
    void Update()
    {
        transform.position = Input.mousePosition;
    }

}
