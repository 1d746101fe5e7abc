/*
 * Drives a lift's Animator through the "open", "down" and "try_open" parameters. on_open and
 * on_close are callbacks: opening can report that a cutscene step finished, and closing raises
 * on_doors_close.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class liftAnimHandler : MonoBehaviour
{
    public bool _initOpened;
    public bool go_up_on_close = true;
    public UnityEvent on_doors_close;
    public bool onOpenCutscene = true;
    Animator anim;

    /// <summary>
    /// The setter also writes the "open" bool, so it relies on anim already being fetched in Awake.
    /// </summary>
    public bool initOpened {
        get {
            return _initOpened;
        }
        set
        {
            _initOpened = value;
            anim.SetBool("open", initOpened);
        }
    }
    public void lift_is_down() {
        anim.SetTrigger("try_open");
    }
    public void on_open()
    {
        if (onOpenCutscene)
        {
            EventManager.TriggerEvent("cutscene_step_finished");
        }
    }
    /// <summary>
    /// Sets whether closing clears a pending "down" trigger.
    /// </summary>
    public void close_door_bool(bool enable) {
        go_up_on_close = enable;
    }
    public void on_close()
    {
        on_doors_close?.Invoke();
        if (go_up_on_close) {
            anim.ResetTrigger("down");
        }
    }
    /// <summary>
    /// Fetches the animator and applies the inspector's initial door state before any Start runs.
    /// </summary>
    void Awake()
    {
        anim = GetComponent<Animator>();
        anim.SetBool("open", initOpened);
    }
    /// <summary>
    /// Enables the animator only at the end of the first frame, after "open" is already set.
    /// </summary>
    IEnumerator Start () {

        yield return new WaitForEndOfFrame();
        anim.enabled = true;
    }
    public void init_down() {
        anim.SetBool("down",true);
    }
    void Update()
    {
        
    }
}
