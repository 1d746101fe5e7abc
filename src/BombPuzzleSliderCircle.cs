using UnityEngine;
using UnityEngine.EventSystems;


public class BombPuzzleSliderCircle : MonoBehaviour, IPointerClickHandler
{
    
    bool active;
    public string circle_name;
    public float right_rotation;
    BombPuzzleSliders manager;

    Vector3 vector = new Vector3(0, 0, 90);

    void Start()
    {
        manager = Singleton<BombPuzzleSliders>.Instance;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (active)
            return;
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            Rotate(vector);
        }
        else if (eventData.button == PointerEventData.InputButton.Right)
        {
            Rotate(-vector);
        }
    }

    /// <summary>
    /// Clicks are ignored while a turn is running; each click turns the circle by 90 degrees over
    /// one second.
    /// </summary>
    public void Rotate(Vector3 vector)
    {
        active = true;
        iTween.RotateAdd(gameObject, iTween.Hash("amount", vector, "time", 1, "easeType", iTween.EaseType.easeInOutCubic, "oncomplete", "onComplete", "oncompletetarget", gameObject));
    }

    void onComplete()
    {
        // The result counts as correct when the final z angle is within 1 degree of
        // right_rotation. Euler z lies in [0,360), so right_rotation must be given in that range.
        manager.circle_rotated(circle_name, Mathf.Abs(gameObject.transform.rotation.eulerAngles.z - right_rotation) < 1);
        active = false;
    }
}
