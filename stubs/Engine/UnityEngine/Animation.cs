// Stand-in for UnityEngine's Animation (legacy clips) and Animator: clips are blank placeholders of one second that play and queue over simulated time; an Animator keeps the triggers set on it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationState
    {
        public float speed = 1f;
        public float time;
        public float length = 1f;
    }

    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        private readonly Queue<string> queued = new Queue<string>();
        private string current;
        private float startedAt;

        public bool playAutomatically { get; set; } = true;

        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out var state)) states[name] = state = new AnimationState();
                return state;
            }
        }

        /// <summary>The clip playing now, after the simulated time that has passed.</summary>
        private string CurrentClip
        {
            get
            {
                while (current != null && Time.time - startedAt >= this[current].length / Mathf.Max(Mathf.Abs(this[current].speed), 0.0001f))
                {
                    startedAt += this[current].length / Mathf.Max(Mathf.Abs(this[current].speed), 0.0001f);
                    current = queued.Count > 0 ? queued.Dequeue() : null;
                }
                return current;
            }
        }

        public bool isPlaying => CurrentClip != null;

        public bool Play() => Play(name);

        public bool Play(string animation)
        {
            queued.Clear();
            current = animation;
            startedAt = Time.time;
            return true;
        }

        public AnimationState PlayQueued(string animation)
        {
            if (isPlaying) queued.Enqueue(animation);
            else Play(animation);
            return this[animation];
        }
    }

    public class Animator : Behaviour
    {
        internal readonly List<string> Triggers = new List<string>();

        public void SetTrigger(string name) => Triggers.Add(name);
    }
}
