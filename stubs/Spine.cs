// Stand-in for the Spine runtime (namespaces Spine and Spine.Unity): SkeletonAnimation plays named animations on
// its state, raising the events an animation holds at their times and Complete at its end, advanced in Update
// on the driver's time. The animations and events come from Resources/Spine/<skeletonDataAsset>.txt
// (lines "skin <name>", "animation <name> <seconds>", "event <animation> <name> <seconds>").
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Spine
{
    public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);
    public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

    public class EventData
    {
        public string Name { get; }
        internal EventData(string name) { Name = name; }
    }

    public class Event
    {
        public EventData Data { get; }
        public float Time { get; }
        internal Event(EventData data, float time) { Data = data; Time = time; }
    }

    internal class SkeletonData
    {
        internal readonly HashSet<string> skins = new HashSet<string>();
        internal readonly Dictionary<string, float> durations = new Dictionary<string, float>();
        internal readonly List<(string anim, Event e)> events = new List<(string, Event)>();
        static readonly Dictionary<string, SkeletonData> loaded = new Dictionary<string, SkeletonData>();

        internal static SkeletonData Load(string name)
        {
            if (loaded.TryGetValue(name, out SkeletonData d)) return d;
            d = new SkeletonData();
            TextAsset file = Resources.Load<TextAsset>("Spine/" + name);
            if (file == null) throw new ArgumentException("Skeleton data not found: Spine/" + name);
            foreach (string line in file.text.Split('\n'))
            {
                string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 2 && w[0] == "skin") d.skins.Add(w[1]);
                if (w.Length == 3 && w[0] == "animation") d.durations[w[1]] = float.Parse(w[2], System.Globalization.CultureInfo.InvariantCulture);
                if (w.Length == 4 && w[0] == "event")
                    d.events.Add((w[1], new Event(new EventData(w[2]), float.Parse(w[3], System.Globalization.CultureInfo.InvariantCulture))));
            }
            return loaded[name] = d;
        }
    }

    public class Skeleton
    {
        readonly SkeletonData data;
        public string Skin { get; private set; } = "default";
        internal Skeleton(SkeletonData data) { this.data = data; }

        public void SetSkin(string skinName)
        {
            if (!data.skins.Contains(skinName)) throw new ArgumentException("Skin not found: " + skinName);
            Skin = skinName;
        }
    }

    public class TrackEntry
    {
        internal string animation;
        internal float duration, time;
        internal bool loop;
    }

    public class AnimationState
    {
        readonly SkeletonData data;
        readonly SortedDictionary<int, TrackEntry> tracks = new SortedDictionary<int, TrackEntry>();
        public event EventDelegate Event;
        public event CompleteDelegate Complete;

        internal AnimationState(SkeletonData data) { this.data = data; }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            if (!data.durations.TryGetValue(animationName, out float d)) throw new ArgumentException("Animation not found: " + animationName);
            return tracks[trackIndex] = new TrackEntry { animation = animationName, duration = d, loop = loop };
        }

        internal void Update(float delta)
        {
            foreach (var (index, e) in tracks.ToArray())
            {
                float from = e.time, to = from + delta, d = e.duration;
                e.time = to;
                int first = d > 0 ? (int)(from / d) : 0, last = e.loop && d > 0 ? (int)(to / d) : 0;
                for (int l = first; l <= last; l++)
                    foreach (var (anim, ev) in data.events)
                        if (anim == e.animation && l * d + ev.Time >= from && l * d + ev.Time < to) Event?.Invoke(this, index, ev);
                for (int k = Math.Max(1, first); k <= (e.loop ? last : 1); k++)
                    if (k * d > from && k * d <= to) Complete?.Invoke(this, index, k);
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        /// Name of the skeleton data file under Resources/Spine/ (the flea is the game's only skeleton).
        public string skeletonDataAsset = "flea";
        Spine.AnimationState animationState;
        Skeleton skeleton;

        public Spine.AnimationState state { get { Initialize(false); return animationState; } }
        public Skeleton Skeleton { get { Initialize(false); return skeleton; } }

        public void Initialize(bool overwrite)
        {
            if (animationState != null && !overwrite) return;
            SkeletonData data = SkeletonData.Load(skeletonDataAsset);
            skeleton = new Skeleton(data);
            animationState = new Spine.AnimationState(data);
        }

        void Update()
        {
            animationState?.Update(Time.deltaTime);
        }
    }
}
