/*
 * Starts the Spine animation on track 0 at a set time or at a random point, so copies of one
 * object do not animate in step.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class spine_anim_ofset : MonoBehaviour
{
    public float offset = -1;

    void Start()
    {
        SkeletonAnimation _currentSkeletonAnimation;
        TrackEntry trackEntry;

        _currentSkeletonAnimation = GetComponent<SkeletonAnimation>();
        if (_currentSkeletonAnimation != null)
            trackEntry = _currentSkeletonAnimation.AnimationState.GetCurrent(0);
        else
            trackEntry = null;
        // An offset of -1 picks a random track time between 0 and 1 second; any other value is
        // used as the time itself.
        if (trackEntry!=null) trackEntry.TrackTime = (offset==-1)?Random.Range(0f, 1f):offset;    
    }
}
