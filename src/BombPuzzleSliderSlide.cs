/*
 * A draggable slider. Pointer down records the offset between the slider and the mouse in world
 * space. While dragging, Update moves it horizontally, clamped between min and max. Once x reaches
 * win_x, it snaps to max, locks, plays its animation and tells the manager blue_finish 0.5 s
 * later.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BombPuzzleSliderSlide: MonoBehaviour , IPointerDownHandler, IPointerUpHandler
{
    public Animator anim;

    RectTransform rect;
    Vector3 mOffset;
    bool drag;

    /// <summary>
    /// Bounds and the win threshold are world x positions.
    /// </summary>
    float min = -3.54f;
    float max = .73f;
    float win_x = .5f;

    bool active = true;

    BombPuzzleSliders manager;

    void Start()
    {
        rect = GetComponent<RectTransform>();
        manager = Singleton<BombPuzzleSliders>.Instance;
    }

    void Update()
    {
        if (!drag || !active)
            return;

        Vector3 pos = rect.position;
        // Mouse x 0.2 with offset 0.4 gives 0.6, which is at least 0.5, so the slider wins instead
        // of moving.
        float x = Mathf.Clamp(mouse_to_world().x + mOffset.x, min, max);
        if (x >= win_x)
        {
            win();
            return;
        }
        rect.position = new Vector3(x, pos.y, pos.z);
    }

    void win()
    {
        Vector3 pos = rect.position;
        rect.position = new Vector3(max, pos.y, pos.z);
        // Clearing active stops Update and ignores further pointer downs, so win runs once.
        active = false;
        drag = false;
        anim.SetBool("show", true);

        Utils.SetTimeOut(() =>
        {
            manager.blue_finish();
        }, 0.5f);

    }

    public Vector3 mouse_to_world()
    {
        Vector3 mouseScreen = Input.mousePosition;
        // The z value only sets the depth for ScreenToWorldPoint; the result's z is then
        // overwritten, and only x is used by the slider.
        mouseScreen.z = 10.0f; //The distance between the camera and object
        mouseScreen = Camera.main.ScreenToWorldPoint(mouseScreen);
        mouseScreen.z = 90;
        return mouseScreen;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!active)
            return;
        drag = true;
        Vector3 dragstartposworld = mouse_to_world();
        // The offset keeps the grabbed point under the cursor instead of jumping the slider's
        // center to it.
        mOffset = rect.transform.position - dragstartposworld;
    }

    
    public void OnPointerUp(PointerEventData eventData)
    {
        drag = false;
    }
}
