/*
 * Copies the stored counter plush_bones into the animator's bones integer, once in Start and again
 * whenever the counters:plush_bones event fires.
 */
using UnityEngine;

public class Plush : MonoBehaviour
{
    private string counter_name = "plush_bones";
    private Animator anim;

    void Start()
    {
        anim = GetComponent<Animator>();
        EventManager.StartListening("counters:"+counter_name, update_bones);
        update_bones();
    }

    private void update_bones(){
        var bones = (int)Storage.Instance.get("counters", counter_name);
        anim.SetInteger("bones", bones);
    }
}
