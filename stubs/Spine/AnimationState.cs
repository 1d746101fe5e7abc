// Stand-in for the Spine runtime (Spine): skeleton data, tracks and their events.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class EventData
    {
        public string Name { get; }
        public EventData(string name) { Name = name; }
    }

    /// <summary>A user event keyed at a time of its animation.</summary>
    public class Event
    {
        public EventData Data { get; }
        public float Time { get; }
        public Event(float time, EventData data) { Time = time; Data = data; }
    }

    public class Animation
    {
        public string Name { get; }
        public float Duration { get; }
        public List<Event> Events { get; } = new List<Event>();
        public Animation(string name, float duration) { Name = name; Duration = duration; }
    }

    /// <summary>What the host fills in place of an exported skeleton: animations with their durations and user events.</summary>
    public class SkeletonData
    {
        public List<Animation> Animations { get; } = new List<Animation>();

        /// <summary>Adds an animation; events are (time, name) pairs.</summary>
        public SkeletonData Add(string name, float duration, params (float time, string name)[] events)
        {
            var a = new Animation(name, duration);
            foreach (var e in events) a.Events.Add(new Event(e.time, new EventData(e.name)));
            Animations.Add(a);
            return this;
        }

        public Animation FindAnimation(string animationName) => Animations.Find(a => a.Name == animationName);
    }

    public class Skeleton
    {
        public SkeletonData Data { get; }
        public float ScaleX { get; set; } = 1;
        public float ScaleY { get; set; } = 1;
        public Skeleton(SkeletonData data) { Data = data; }
    }

    public class TrackEntry
    {
        public int TrackIndex { get; internal set; }
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        public float TrackTime { get; set; }
        internal bool applied;
        public override string ToString() => Animation.Name;
    }

    /// <summary>
    /// Plays one entry per track. Update advances track time, fires the user events passed, and
    /// Complete at the end of a one-shot or at each loop end.
    /// </summary>
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Spine.Event e);
        public event TrackEntryDelegate Start, Interrupt, End, Dispose, Complete;
        public event TrackEntryEventDelegate Event;

        readonly SkeletonData data;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        /// <summary>
        /// Built from SkeletonData directly. Spine's AnimationState takes an AnimationStateData,
        /// which also holds mix times; this stub has no mixing.
        /// </summary>
        public AnimationState(SkeletonData data) { this.data = data; }
        public SkeletonData Data => data;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var animation = data.FindAnimation(animationName);
            if (animation == null) throw new ArgumentException("Animation not found: " + animationName, nameof(animationName));
            return SetAnimation(trackIndex, animation, loop);
        }

        /// <summary>
        /// Replaces the entry at once with no crossfade. The old entry gets Interrupt, then the new
        /// one gets Start, then the old one gets End and Dispose.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            if (animation == null) throw new ArgumentNullException(nameof(animation));
            while (tracks.Count <= trackIndex) tracks.Add(null);
            var old = tracks[trackIndex];
            var entry = new TrackEntry { TrackIndex = trackIndex, Animation = animation, Loop = loop };
            tracks[trackIndex] = entry;
            if (old != null) Interrupt?.Invoke(old);
            Start?.Invoke(entry);
            if (old != null) { End?.Invoke(old); Dispose?.Invoke(old); }
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex) => trackIndex < tracks.Count ? tracks[trackIndex] : null;

        /// <summary>
        /// Events and Complete fire here in Update. In Spine they fire when the state is applied to
        /// a skeleton, and this stub has no Apply.
        /// </summary>
        public void Update(float delta)
        {
            foreach (var e in tracks.ToArray())
                if (e != null) Advance(e, delta);
        }

        bool Current(TrackEntry e) => GetCurrent(e.TrackIndex) == e;

        void Advance(TrackEntry e, float delta)
        {
            float from = e.TrackTime, to = from + delta, d = e.Animation.Duration;
            bool first = !e.applied;
            e.applied = true;
            e.TrackTime = to;
            if (!e.Loop || d <= 0)
            {
                if (!Fire(e, from, Math.Min(to, d), first)) return;
                if ((from < d || (first && from <= d)) && to >= d) Complete?.Invoke(e);
                return;
            }
            int c0 = (int)Math.Floor(from / d), c1 = (int)Math.Floor(to / d);
            for (int c = c0; c <= c1; c++)
            {
                float a = c == c0 ? from - c * d : 0, b = c == c1 ? to - c * d : d;
                if (!Fire(e, a, b, first || c > c0)) return;
                if (c < c1) { Complete?.Invoke(e); if (!Current(e)) return; }
            }
        }

        // Fires the events keyed in (a, b], or [a, b] when a starts the pass; false once the entry is replaced.
        bool Fire(TrackEntry e, float a, float b, bool inclusive)
        {
            foreach (var ev in e.Animation.Events)
            {
                if ((ev.Time > a || (inclusive && ev.Time == a)) && ev.Time <= b)
                {
                    Event?.Invoke(e, ev);
                    if (!Current(e)) return false;
                }
            }
            return true;
        }
    }
}
