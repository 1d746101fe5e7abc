/// <summary>
/// Cursor requests by rank: CustomCursor shows the highest value it holds, so later names win.
/// </summary>
public enum cursor_priorities { common, walk_zone, active_object, explorer, inventory_zone, ui_buttons, monolog, ui_area, ui_active_element, confirmer }
