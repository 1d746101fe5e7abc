/*
 * A book puzzle element that toggles on each click: active moves it 29.3 units down from its
 * initial position, inactive puts it back, and either way the new state goes to the manager.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BookPuzzleEl: MonoBehaviour, IPointerClickHandler
{
    BookPuzzleManager manager;
    RectTransform rect;
    Vector2 init_pos;
    Vector2 active_offset = new Vector2(0,-29.3f);


    bool active = false;

    public void init(BookPuzzleManager manager)
    {
        this.manager = manager;
        rect = GetComponent<RectTransform>();
        // init must run before any click, since rect and init_pos are set only here.
        init_pos = rect.anchoredPosition;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        active = !active;
        rect.anchoredPosition = active? init_pos + active_offset : init_pos;
        manager.onClickEl(this, active);
    }
}
