// Stand-in for the Spine runtime for Unity (Spine.Unity).
using System;
using UnityEngine;

namespace Spine.Unity
{
    /// <summary>
    /// Plays its skeleton data's animations each frame on scaled time. AnimationName/loop are the
    /// starting animation the inspector sets; it is set on track 0 when the state is first built.
    /// </summary>
    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonData skeletonData;
        public string AnimationName;
        public bool loop;
        public float timeScale = 1;

        [NonSerialized] Spine.AnimationState state;
        [NonSerialized] Skeleton skeleton;

        public Spine.AnimationState AnimationState { get { Initialize(); return state; } }
        public Skeleton Skeleton { get { Initialize(); return skeleton; } }

        public void Initialize()
        {
            if (state != null) return;
            var data = skeletonData ?? new SkeletonData();
            skeleton = new Skeleton(data);
            state = new Spine.AnimationState(data);
            if (!string.IsNullOrEmpty(AnimationName)) state.SetAnimation(0, AnimationName, loop);
        }

        void Awake()
        {
            if (skeletonData != null) Initialize();
        }

        void Update()
        {
            AnimationState.Update(Time.deltaTime * timeScale);
        }
    }
}
