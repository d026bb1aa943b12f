// Stand-in for the Spine runtime (namespace Spine): named animations with durations, tracks that play and queue them, a skeleton that keeps its skin and slot attachments by name.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public string Name { get; }
        public float Duration { get; }

        public Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }
    }

    /// <summary>Built by the host with the animations the callers name.</summary>
    public class SkeletonData
    {
        public readonly List<Animation> Animations = new List<Animation>();

        public SkeletonData(params Animation[] animations)
        {
            Animations.AddRange(animations);
        }

        public Animation FindAnimation(string name)
        {
            return Animations.Find(a => a.Name == name);
        }
    }

    public class Skeleton
    {
        readonly Dictionary<string, string> attachments = new Dictionary<string, string>();

        public SkeletonData Data { get; }
        public string SkinName { get; private set; }

        public Skeleton(SkeletonData data)
        {
            Data = data;
        }

        public void SetSkin(string skinName)
        {
            SkinName = skinName;
        }

        // A null name empties the slot.
        public void SetAttachment(string slotName, string attachmentName)
        {
            attachments[slotName] = attachmentName;
        }

        // Stand-in's own read-out for the host and tests: the attachment name set on a slot, or null.
        public string GetAttachment(string slotName)
        {
            string name;
            attachments.TryGetValue(slotName, out name);
            return name;
        }

        // The setup pose has no attachments set by code, so this drops them.
        public void SetSlotsToSetupPose()
        {
            attachments.Clear();
        }

        public void SetToSetupPose()
        {
            SetSlotsToSetupPose();
        }
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        public float TimeScale { get; set; } = 1f;
        public float TrackTime { get; set; }
        internal float delay;
        internal int completions;
        internal TrackEntry next;
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public event TrackEntryDelegate Complete;

        static readonly Animation empty = new Animation("<empty>", 0f);
        readonly SkeletonData data;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public AnimationState(SkeletonData data)
        {
            this.data = data;
        }

        // Not called by src: the host's and tests' view of what a track plays.
        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Animation animation = data.FindAnimation(animationName);
            if (animation == null)
            {
                throw new ArgumentException("Animation not found: " + animationName);
            }
            return SetAnimation(trackIndex, animation, loop);
        }

        // Replaces the current entry and drops whatever was queued after it.
        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            while (tracks.Count <= trackIndex)
            {
                tracks.Add(null);
            }
            TrackEntry entry = new TrackEntry { Animation = animation, Loop = loop };
            tracks[trackIndex] = entry;
            return entry;
        }

        // Queued after the last entry of the track; it starts when that entry reaches an end (a
        // looping one at the end of a loop) with at least delay seconds of its own track time.
        // On an empty track it starts at once.
        public TrackEntry AddAnimation(int trackIndex, Animation animation, bool loop, float delay)
        {
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null)
            {
                return SetAnimation(trackIndex, animation, loop);
            }
            while (last.next != null)
            {
                last = last.next;
            }
            last.next = new TrackEntry { Animation = animation, Loop = loop, delay = delay };
            return last.next;
        }

        public TrackEntry AddEmptyAnimation(int trackIndex, float mixDuration, float delay)
        {
            return AddAnimation(trackIndex, empty, false, delay);
        }

        public void ClearTrack(int trackIndex)
        {
            if (trackIndex < tracks.Count)
            {
                tracks[trackIndex] = null;
            }
        }

        public bool Apply(Skeleton skeleton)
        {
            return tracks.Exists(t => t != null);
        }

        // Raises Complete at each end of an entry (once per loop when looping) and moves to the
        // next queued entry; a finished entry with nothing queued stays current. At most one
        // move per track per call.
        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry e = tracks[i];
                if (e == null)
                {
                    continue;
                }
                e.TrackTime += delta * e.TimeScale;
                float d = e.Animation.Duration;
                bool looping = e.Loop && d > 0f;
                int ends = looping ? (int)(e.TrackTime / d) : (e.TrackTime >= d ? 1 : 0);
                bool ended = ends > e.completions;
                while (e.completions < ends)
                {
                    e.completions++;
                    Complete?.Invoke(e);
                }
                // A Complete handler may have changed the track.
                if (tracks[i] != e || e.next == null)
                {
                    continue;
                }
                if (looping ? ended && ends * d >= e.next.delay : e.TrackTime >= Math.Max(d, e.next.delay))
                {
                    tracks[i] = e.next;
                }
            }
        }
    }
}
