/*
 * A clickable amulet cell: each click advances its color to the next amulet_color value, redraws
 * the sprite from the manager and asks the manager to check for a win.
 */
using UnityEngine;

public class AmuletColorCell : MonoBehaviour
{
    public SpriteRenderer sprite;
    public amulet_color color;
    public amulet_color answer_color;
    private AmuletAnswer manager;
    private int colors_amount;

    public void init(AmuletAnswer manager)
    {
        this.manager = manager;
        // The number of enum names is the wrap bound, so change_color assumes the values run from
        // 0 to count minus 1.
        colors_amount = System.Enum.GetNames(typeof(amulet_color)).Length;
        update_sprite();
    }

    public bool check()
    {
        return (color == answer_color);
    }

    public void update_sprite()
    {
        sprite.sprite = manager.getSprite(this.color);
    }

    private void OnMouseDown()
    {
        change_color();
    }
    private void OnMouseEnter()
    {
        // Hovering sets the pointer cursor for active UI elements, and leaving clears it.
        Singleton<CustomCursor>.Instance.setCursorPointer(cursor_priorities.ui_active_element, true);
    }
    private void OnMouseExit()
    {
        Singleton<CustomCursor>.Instance.clearCursor(cursor_priorities.ui_active_element);
    }

    void change_color()
    {
        int color_index = (int)color;
        color_index++;
        // With four colors, index 3 becomes 4 and wraps to 0.
        if (color_index >= colors_amount)
            color_index = 0;
        color = (amulet_color)color_index;
        update_sprite();
        manager.check();
    }
}
