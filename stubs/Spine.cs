// Stand-in for the Spine runtime (namespaces Spine and Spine.Unity): SkeletonAnimation plays named animations on
// its state, raising the events an animation holds at their times, advanced in Update on the driver's time.
// The skins, animations and events come from Resources/Spine/flea.txt (the game's only skeleton; lines
// "skin <name>", "animation <name> <seconds>", "event <animation> <name> <seconds>").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Spine
{
    public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);

    public class EventData
    {
        public string Name { get; }
        internal EventData(string name) { Name = name; }
    }

    public class Event
    {
        public EventData Data { get; }
        internal readonly float time;
        internal Event(EventData data, float time) { Data = data; this.time = time; }
    }

    class SkeletonData
    {
        internal readonly HashSet<string> skins = new HashSet<string>();
        internal readonly Dictionary<string, float> durations = new Dictionary<string, float>();
        internal readonly List<(string anim, Event e)> events = new List<(string, Event)>();
        static SkeletonData flea;

        internal static SkeletonData Flea()
        {
            if (flea != null) return flea;
            flea = new SkeletonData();
            foreach (string line in Resources.Load<TextAsset>("Spine/flea").text.Split('\n'))
            {
                string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 2 && w[0] == "skin") flea.skins.Add(w[1]);
                if (w.Length == 3 && w[0] == "animation") flea.durations[w[1]] = float.Parse(w[2], CultureInfo.InvariantCulture);
                if (w.Length == 4 && w[0] == "event") flea.events.Add((w[1], new Event(new EventData(w[2]), float.Parse(w[3], CultureInfo.InvariantCulture))));
            }
            return flea;
        }
    }

    public class Skeleton
    {
        readonly SkeletonData data;
        internal Skeleton(SkeletonData data) { this.data = data; }

        /// Nothing is drawn; an unknown skin throws, as Spine does.
        public void SetSkin(string skinName)
        {
            if (!data.skins.Contains(skinName)) throw new ArgumentException("Skin not found: " + skinName);
        }
    }

    public class AnimationState
    {
        class Track { internal string animation; internal float duration, time; internal bool loop; }

        readonly SkeletonData data;
        readonly SortedDictionary<int, Track> tracks = new SortedDictionary<int, Track>();
        public event EventDelegate Event;

        internal AnimationState(SkeletonData data) { this.data = data; }

        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            if (!data.durations.TryGetValue(animationName, out float d)) throw new ArgumentException("Animation not found: " + animationName);
            tracks[trackIndex] = new Track { animation = animationName, duration = d, loop = loop };
        }

        /// Raises each event whose time (in every loop passed) falls in [time, time + delta).
        internal void Update(float delta)
        {
            foreach (var (index, e) in tracks.ToArray())
            {
                float from = e.time, to = from + delta, d = e.duration;
                e.time = to;
                int first = d > 0 ? (int)(from / d) : 0, last = e.loop && d > 0 ? (int)(to / d) : 0;
                for (int l = first; l <= last; l++)
                    foreach (var (anim, ev) in data.events)
                        if (anim == e.animation && l * d + ev.time >= from && l * d + ev.time < to) Event?.Invoke(this, index, ev);
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public Spine.AnimationState state { get; private set; }
        public Skeleton Skeleton { get; private set; }

        /// (Re)creates the skeleton and its state; the scripts call it before they use either.
        public void Initialize(bool overwrite)
        {
            SkeletonData data = SkeletonData.Flea();
            Skeleton = new Skeleton(data);
            state = new Spine.AnimationState(data);
        }

        void Update()
        {
            state?.Update(Time.deltaTime);
        }
    }
}
