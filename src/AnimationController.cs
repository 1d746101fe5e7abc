/*
 * Caches the Animator on the same GameObject when the component starts.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour
{
  Animator anim;

  void Start()
  {
    anim = GetComponent<Animator>();
  }


}
