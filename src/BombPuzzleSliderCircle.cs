/*
 * A circle that turns 90 degrees about z with a one-second iTween: a left click turns it by +90, a
 * right click by -90. It ignores clicks while turning, and when a turn ends it tells
 * BombPuzzleSliders whether the angle matches right_rotation.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class BombPuzzleSliderCircle : MonoBehaviour, IPointerClickHandler
{
    
    bool active;
    public string circle_name;
    public float right_rotation;
    BombPuzzleSliders manager;

    Vector3 quarter_turn = new Vector3(0, 0, 90);

    void Start()
    {
        manager = Singleton<BombPuzzleSliders>.Instance;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Blocking input until the tween completes keeps turns from overlapping, so the angle
        // stays a multiple of 90 away from its start.
        if (active)
            return;
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            Rotate(quarter_turn);
        }
        else if (eventData.button == PointerEventData.InputButton.Right)
        {
            Rotate(-quarter_turn);
        }
    }

    public void Rotate(Vector3 vector)
    {
        active = true;
        // iTween calls onComplete by name on this gameObject, so renaming the method breaks the
        // callback.
        iTween.RotateAdd(gameObject, iTween.Hash("amount", vector, "time", 1, "easeType", iTween.EaseType.easeInOutCubic, "oncomplete", "onComplete", "oncompletetarget", gameObject));
    }

    void onComplete()
    {
        // The result counts as correct when the final z angle is within 1 degree of
        // right_rotation, either side, so 359.9 meets a right_rotation of 0.
        manager.circle_rotated(circle_name, Mathf.Abs(Mathf.DeltaAngle(gameObject.transform.rotation.eulerAngles.z, right_rotation)) < 1);
        active = false;
    }
}
