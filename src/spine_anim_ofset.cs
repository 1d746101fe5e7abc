using UnityEngine;
using Spine.Unity;
using Spine;

public class spine_anim_ofset : MonoBehaviour
{
    public float offset = -1;

    void Start()
    {
        SkeletonAnimation _currentSkeletonAnimation;
        TrackEntry _aT;

        _currentSkeletonAnimation = GetComponent<SkeletonAnimation>();
        if (_currentSkeletonAnimation != null)
            _aT = _currentSkeletonAnimation.AnimationState.GetCurrent(0);
        else
            _aT = null;
        // An offset of exactly -1 starts track 0 at a random time between 0 and 1 s; any other
        // value is used as the track time.
        if (_aT!=null) _aT.TrackTime = (offset==-1)?Random.Range(0f, 1f):offset;    
    }
}
