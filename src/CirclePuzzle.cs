/*
 * Drives a concentric-ring rotation puzzle. A click's world distance from the puzzle centre picks
 * a ring, which iTween turns, and the next click is only accepted after the tween's onComplete
 * callback, which also checks for a win. MakeUpdate must be called from outside each frame to read
 * the mouse buttons. Start scrambles the rings unless the conditions already pass, in which case
 * the puzzle counts as won and clicks are ignored; a win plays particles and claims rewards once.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


/// <summary>
/// Each click turns one ring by 45 degrees. The puzzle is won when every ring's z euler angle is
/// within 1 degree of zero, either side.
/// </summary>
public class CirclePuzzle : MonoBehaviour
{
    private Animator anim;
    private CircleCollider2D coll;

    private float max_range;
    /// <summary>
    /// Ring radii in local units, smallest first; ring i takes distances below ranges[i] times the
    /// x scale.
    /// </summary>
    public float[] ranges;

    public GameObject[] circles;
    public Reward[] win_reward;
    private bool busy;
    private bool win;


    private bool active = true;
    private Camera camera_;
    public Condition[] conditions;
    public ParticleSystem win_particles;

    private Dictionary<int, int> circles_connection = new Dictionary<int, int>() {
        { 4, 0 },
        { 3, 1 },
        { 2, 3 },
        { 1, 2 },
        { 0, 1 }
    };

    void Start()
    {
        camera_ = Camera.main;
        coll = GetComponent<CircleCollider2D>();
        // Outer click limit in world units, e.g. collider radius 2 at x scale 1.5 gives 3.
        max_range = coll.radius * transform.localScale.x;
        anim = transform.parent.GetComponent<Animator>();
        if(!Condition.Test(conditions)) {
            shuffle();
        } else {
            win = true;
        }
    }

    public void activate() {
        active = true;
        anim.SetBool("show", true);
        Vector3 pos = camera_.transform.position;
        anim.transform.position = new Vector3(pos.x, pos.y, anim.transform.position.z);
    }

    public void exit() {
        active = false;
        anim.SetBool("show", false);
        Singleton<ActionsManager>.Instance.actionFinished();
    }

    public void shuffle()
    {
        // Offsets 0 to 315 in steps of 45, so the rings stay on the 45-degree grid that the win
        // check relies on.
        var vectors = Enumerable.Range(0, 8)
            .Select(n => new Vector3(0, 0, n * 45))
            .ToArray();
        foreach(var circle in circles)
        {
            circle.transform.Rotate(Utils.Rand(vectors));
        }
    }

    public void MakeUpdate() {
        if (Input.GetMouseButtonDown(0)) // left butt
        {
            onClick(false);
        }
        if (Input.GetMouseButtonDown(1)) // right butt
        {
            onClick(true);
        }
    }

    void onClick(bool isRight) {
        if (busy || !active || win) {
            return;
        }

        float distance = get_distance();
        if (distance > max_range) {
            return;
        }
        // Cleared in onComplete, so clicks during a tween can't stack rotations.
        busy = true;
        // A distance past the last range but inside max_range returns ranges.Length, e.g. ranges
        // {1, 2} at scale 1 and distance 2.5 give row 2, so circles needs one more entry than
        // ranges.
        var row = get_row(distance);
        var circle = circles[row];
        var connected_obj = circles[circles_connection[row]];

        Vector3 amount = isRight ? right_amount : left_amount;
        Rotate(circle, amount);
    }

    Vector3 left_amount = new Vector3(0, 0, 45);
    Vector3 right_amount = new Vector3(0, 0, -45);

    void Rotate(GameObject circle, Vector3 amount) {
        iTween.RotateAdd(circle, iTween.Hash("amount", amount, "time", 1, "easeType", iTween.EaseType.easeInOutCubic, "oncomplete", "onComplete", "oncompletetarget", gameObject));
    }

    void onComplete() {
        busy = false;
        if(check_solution() && !win) {
            win_particles.Play();
            win = true;
            Reward.Claim(win_reward);
        }
    }

    bool check_solution()
    {
        foreach(var circle in circles) {
            // DeltaAngle handles wrap-around, so an angle of 359.5 counts as -0.5 and passes.
            if(Mathf.Abs(Mathf.DeltaAngle(circle.transform.rotation.eulerAngles.z, 0)) > 1) {
                return false;
            }
        }
        return true;
    }

    float get_distance() {
        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // The mouse z is set to the puzzle's z so the distance is measured in the puzzle's plane
        // only.
        mousePosition.z = transform.position.z;
        return Vector3.Distance(mousePosition, transform.position);
    }

    int get_row(float distance) {
        for (int i = 0; i < ranges.Length; i++) {
            var radius = ranges[i] * transform.localScale.x;
            if  (distance < radius) {
                return i;
            }
        }
        return ranges.Length;
    }
}
