/*
 * Loops the Spine animation blinking on track 1 and starts it at a random time between 0 and 1
 * second, so each instance blinks at its own phase. Without a SkeletonAnimation it does nothing.
 */
using UnityEngine;
using Spine.Unity;

public class Silluet : MonoBehaviour
{
    private void Start()
    {
        var skeletonAnimation = GetComponent<SkeletonAnimation>();
        if (skeletonAnimation != null)
        {
            skeletonAnimation.AnimationState.SetAnimation(1, "blinking", true);
            var entry = skeletonAnimation.AnimationState.GetCurrent(1);
            if (entry != null)
            {
                entry.TrackTime = Random.Range(0f, 1f);
            }
        }
    }
}
