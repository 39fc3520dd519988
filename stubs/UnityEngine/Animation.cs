// Stand-in for UnityEngine's Animation and AnimationState: remembers which clip is playing; clips have no frames here, so their length is 0.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationState
    {
        internal AnimationState(string name) { this.name = name; }

        public string name { get; }
        public float length => 0f;
        public float time { get; set; }
        public float speed { get; set; } = 1f;
    }

    public class Animation : Behaviour, IEnumerable
    {
        Dictionary<string, AnimationState> statesField = new Dictionary<string, AnimationState>();
        int statesOwnerId;
        string current;

        // A copy made by Instantiate gets its own states on first use.
        Dictionary<string, AnimationState> states
        {
            get
            {
                if (statesOwnerId != GetInstanceID())
                {
                    var own = new Dictionary<string, AnimationState>();
                    foreach (var s in statesField.Values) own[s.name] = new AnimationState(s.name) { time = s.time, speed = s.speed };
                    statesField = own;
                    statesOwnerId = GetInstanceID();
                }
                return statesField;
            }
        }

        public AnimationCullingType cullingType { get; set; }
        public bool playAutomatically { get; set; } = true;
        public bool isPlaying { get; private set; }

        public AnimationState this[string name] => name != null && states.TryGetValue(name, out AnimationState s) ? s : null;

        // Plays the default clip.
        public bool Play()
        {
            isPlaying = true;
            return true;
        }

        /// <summary>
        /// Unity returns false when no clip has this name, but this stub creates an empty state for
        /// it, rewinds it and returns true.
        /// </summary>
        public bool Play(string animation)
        {
            if (!states.TryGetValue(animation, out AnimationState s))
                states[animation] = s = new AnimationState(animation);
            s.time = 0f;
            current = animation;
            isPlaying = true;
            return true;
        }

        public void CrossFade(string animation) { Play(animation); }
        /// <summary>
        /// fadeLength is ignored here, so the clip switches at once; Unity blends into it over that
        /// many seconds.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) { Play(animation); }

        public bool IsPlaying(string name) => isPlaying && current == name;

        public void Stop()
        {
            isPlaying = false;
            current = null;
        }

        public IEnumerator GetEnumerator() => new List<AnimationState>(states.Values).GetEnumerator();
    }
}
