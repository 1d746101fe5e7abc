/*
 * Caches the object's 2D collider in Start so onClose can enable it again. The cursor fields and
 * explorer arguments are only stored.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BoxMail : MonoBehaviour {
    // cursor
    public Texture2D cursorTexture;
    public string actionName;
    private CursorMode cursorMode = CursorMode.Auto;
    private Vector2 hotSpot = Vector2.zero;

    private Collider2D coll;

    public ExplorerArgs ex_args;

    void Start () {
        coll = GetComponent<Collider2D>();
    }

    void onClose () {
        coll.enabled = true;
    }
}
