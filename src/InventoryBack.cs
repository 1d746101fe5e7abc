/*
 * Dims a backdrop image behind the inventory and tells ActionsManager whether the pointer is
 * inside the inventory area. The image sits at half alpha and goes fully transparent while
 * hovered. enterButton and exitButton pause or resume the custom action and set or clear the
 * UI-button cursor.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class InventoryBack : MonoBehaviour,
                        IPointerEnterHandler,
                        IPointerExitHandler
{
    public Image image;

    public void Start()
    {
        setAlpha(0.5f);
    }

    public void OnPointerEnter(PointerEventData data)
    {

        setAlpha(0f);

        Singleton<ActionsManager>.Instance.setInventoryArea(true);
    }

    public void OnPointerExit(PointerEventData data)
    {
        Singleton<ActionsManager>.Instance.setInventoryArea(false);
        setAlpha(0.5f);
    }

    public void enterButton()
    {
        Singleton<ActionsManager>.Instance.enterCustomAction();
        Singleton<CustomCursor>.Instance.setCursorPointer(cursor_priorities.ui_buttons, false);
    }

    public void exitButton()
    {
        Singleton<ActionsManager>.Instance.exitCustomAction();
        Singleton<CustomCursor>.Instance.clearCursor(cursor_priorities.ui_buttons);
    }

    private void setAlpha(float a)
    {

        // Color is a struct, so a copy is edited and then assigned back for the change to take
        // effect.
        Color c = image.color;
        c.a = a;
        image.color = c;

    }
}
