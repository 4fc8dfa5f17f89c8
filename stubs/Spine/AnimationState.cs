// Stand-in for the Spine runtime: animations played on tracks, with Start and End events.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public string Name { get; }
        public float Duration { get; }
        public Animation(string name, float duration) { Name = name; Duration = duration; }
    }

    public class TrackEntry
    {
        public Animation animation;
        public bool loop;
        /// <summary>Seconds since the entry started.</summary>
        public float time;
        /// <summary>Start of the queued entry, in seconds of this entry's time.</summary>
        internal float nextStart;
        internal TrackEntry next;
    }

    public class AnimationState
    {
        public delegate void StartEndDelegate(AnimationState state, int trackIndex);
        public event StartEndDelegate Start, End;
        public float TimeScale { get; set; } = 1;

        readonly SkeletonDataAsset data;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public AnimationState(SkeletonDataAsset data) { this.data = data; }

        public TrackEntry GetCurrent(int trackIndex) => trackIndex < tracks.Count ? tracks[trackIndex] : null;

        /// <summary>Replaces the track's entry and its queue.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = NewEntry(animationName, loop);
            Switch(trackIndex, entry);
            return entry;
        }

        /// <summary>Queues after the track's last entry: it starts delay seconds after that entry's end (at once on an empty track).</summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var last = GetCurrent(trackIndex);
            if (last == null) return SetAnimation(trackIndex, animationName, loop);
            while (last.next != null) last = last.next;
            last.next = NewEntry(animationName, loop);
            last.nextStart = last.animation.Duration + delay;
            return last.next;
        }

        public void ClearTrack(int trackIndex) { Switch(trackIndex, null); }

        /// <summary>Advances every track by delta times TimeScale: queued entries take over when due, a non-looping entry with nothing queued ends at its duration.</summary>
        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                var entry = tracks[i];
                if (entry == null) continue;
                entry.time += delta;
                while (entry != null)
                {
                    if (entry.next != null && entry.time >= entry.nextStart)
                    {
                        entry.next.time = entry.time - entry.nextStart;
                        Switch(i, entry.next);
                    }
                    else if (entry.next == null && !entry.loop && entry.time >= entry.animation.Duration)
                        Switch(i, null);
                    else break;
                    entry = tracks[i];
                }
            }
        }

        TrackEntry NewEntry(string name, bool loop)
        {
            var animation = data.animations.Find(a => a.Name == name) ?? throw new ArgumentException("Animation not found: " + name);
            return new TrackEntry { animation = animation, loop = loop };
        }

        void Switch(int trackIndex, TrackEntry entry)
        {
            while (tracks.Count <= trackIndex) tracks.Add(null);
            if (tracks[trackIndex] != null) End?.Invoke(this, trackIndex);
            tracks[trackIndex] = entry;
            if (entry != null) Start?.Invoke(this, trackIndex);
        }
    }
}
