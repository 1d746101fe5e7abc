/*
 * A clickable amulet cell: each click advances its shape to the next amulet_shape value, redraws
 * the sprite from the manager and asks the manager to check for a win.
 */
using UnityEngine;

public class AmuletShapeCell : MonoBehaviour
{
    public SpriteRenderer sprite;
    public amulet_shape shape;
    public amulet_shape answer_shape;
    private AmuletAnswer manager;
    private int shapes_amount;

    public void init(AmuletAnswer manager)
    {
        this.manager = manager;
        // The number of enum names is the wrap bound, so change_shape assumes the values run from
        // 0 to count minus 1.
        shapes_amount = System.Enum.GetNames(typeof(amulet_shape)).Length;
        update_sprite();
    }

    public bool check()
    {
        return (shape == answer_shape);
    }

    public void update_sprite()
    {
        sprite.sprite = manager.getSprite(this.shape);
    }

    private void OnMouseDown()
    {
        change_shape();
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
    void change_shape()
    {
        int shape_index = (int)shape;
        shape_index++;
        // With three shapes, index 2 becomes 3 and wraps to 0.
        if (shape_index >= shapes_amount)
            shape_index = 0;
        shape = (amulet_shape)shape_index;
        update_sprite();
        manager.check();
    }
}
