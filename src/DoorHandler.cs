using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DoorHandler : MonoBehaviour
{
    Animator anim;

    // Start is called before the first frame update
    IEnumerator Start()
    {
        // The animator is enabled only after the first frame has ended.
        yield return new WaitForEndOfFrame();
        anim = GetComponent<Animator>();
        anim.enabled = true;
    }
}
