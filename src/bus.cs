/*
 * Copies the speed field to the animator's "speed" parameter each frame, writing it only when the
 * value differs.
 */
using UnityEngine;

public class bus : MonoBehaviour
{
    public Animator anim;
    public float speed;
    private void Update()
    {
        if (anim.GetFloat("speed")!=speed) {
            anim.SetFloat("speed", speed);
        }
    }
}
