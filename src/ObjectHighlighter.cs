/*
 * Keeps a list of registered interactive objects and highlights the active ones while the
 * HighlightObjects button is held, unless an action is in progress. While a UI button is hovered,
 * it also switches the action manager into a custom action and shows the pointer cursor.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectHighlighter : Singleton<ObjectHighlighter>
{
    private List<ActiveObject> activeObjects = new List<ActiveObject>();
    public GameObject highlighter;
    public GameObject highlighter_alternative;


    public void record_object(ActiveObject activeObject) {
        activeObjects.Add(activeObject);
    }

    public void highlight() {
        if (Singleton<ActionsManager>.Instance.haveCurAction()) return;

        foreach(ActiveObject obj in activeObjects) {
            if (obj.gameObject.activeInHierarchy) obj.highligh();
        }
    }

    /// <summary>
    /// Dehighlights every registered object, inactive ones included, so objects deactivated while
    /// highlighted are cleared too.
    /// </summary>
    public void hidelight() {
        foreach(ActiveObject obj in activeObjects) {
            obj.dehighligh();
        }
    }

    /// <summary>
    /// Skipped while an action is running, the same as exitButton.
    /// </summary>
    public void enterButton() {
        if (Singleton<ActionsManager>.Instance.haveCurAction()) return;

        Singleton<ActionsManager>.Instance.enterCustomAction();
        Singleton<CustomCursor>.Instance.setCursorPointer(cursor_priorities.ui_buttons, false);
    }

    public void exitButton() {
        if (Singleton<ActionsManager>.Instance.haveCurAction()) return;

        Singleton<ActionsManager>.Instance.exitCustomAction();
        Singleton<CustomCursor>.Instance.clearCursor(cursor_priorities.ui_buttons);
    }

    void Start()
    {
        
    }

    void Update()
    {
        if (Input.GetButtonDown("HighlightObjects")) {
            highlight();
        }
        if (Input.GetButtonUp("HighlightObjects")) {
            hidelight();
        }
    }
}
