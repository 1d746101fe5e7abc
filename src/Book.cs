/*
 * A book whose animator shows a key count. Start reads the stored counter, and each inc_keys
 * raises the local count, claims a Reward built for that counter with amount 1, and updates the
 * animator.
 */
using UnityEngine;

public class Book : MonoBehaviour
{
    public string counter_name = "green_book_keys";
    private Animator anim;

    Reward reward;

    int keys;

    void Start()
    {
        anim = GetComponent<Animator>();
        reward = new Reward("counters", counter_name, 1);
        keys = (int)Storage.Instance.get("counters", counter_name);
        anim.SetInteger("keys", keys);
    }

    public void inc_keys()
    {
        keys++;
        reward.Claim();
        anim.SetInteger("keys", keys);
    }
}
