/*
 * Walks a dog back and forth between two points with iTween and flips its sprite at each end.
 * start_barking stops the walk, triggers the barking animation and snaps the dog to bark_pos; the
 * bark methods relay to inspector events.
 */
using UnityEngine;
using UnityEngine.Events;

public class DogController : MonoBehaviour
{
    Animator anim;
    public Vector3 left_pos;
    public Vector3 right_pos;
    public Vector3 bark_pos;
    private bool right;
    public float speed;
    public UnityEvent bark_event;
    public UnityEvent bark_event_2;

    void Start()
    {
        anim = GetComponent<Animator>();
    }

    public void start_move() {
        var pos = right ? right_pos : left_pos;
        iTween.MoveTo(gameObject, iTween.Hash("position", pos, "speed", speed, "easeType", iTween.EaseType.linear, "oncomplete", "onComplete", "oncompletetarget", gameObject));
    }

    /// <summary>
    /// Each arrival flips the x scale, toggles direction and starts the next leg, so the walk loops
    /// until iTween.Stop.
    /// </summary>
    void onComplete() {
        var scale = transform.localScale;
        transform.localScale = new Vector3(-scale.x, scale.y, scale.z);
        right = !right;
        start_move();
    }

    public void bark() {
        bark_event?.Invoke();
    }

    public void bark_2() {
        bark_event_2?.Invoke();
    }

    public void start_barking() {
        anim.SetTrigger("barking");
        var scale = transform.localScale;
        iTween.Stop(gameObject);

        // Flips only when the dog is heading left, so it ends up facing the way it faces when
        // walking right.
        if (!right) {
            transform.localScale = new Vector3(-scale.x, scale.y, scale.z);
        }
        transform.position = bark_pos;
    }
}
