// Stand-in for the Unity engine (UnityEngine.dll): legacy Animation, AnimationClip and
// AnimationState, AudioSource and AudioClip. Nothing moves or sounds: clips only keep time, which
// the player loop advances each frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unity's WrapMode also has PingPong and ClampForever; this stub has only these three values.
    /// </summary>
    public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

    public sealed class AnimationClip : Object
    {
        /// <summary>Seconds; from the clip's asset, 1 for a blank placeholder.</summary>
        public float length = 1f;
    }

    public sealed class AnimationState
    {
        internal AnimationClip clip;
        internal bool playing;
        public float time { get; set; }
        public WrapMode wrapMode { get; set; }
        public float normalizedTime { get { return clip.length > 0 ? time / clip.length : 0; } }
    }

    public sealed class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        WrapMode mode;
        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get { return mode; } set { mode = value; foreach (AnimationState s in states.Values) s.wrapMode = value; } }

        /// <summary>A null clip is not kept.</summary>
        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) return;
            states[newName] = new AnimationState { clip = clip, wrapMode = mode };
        }
        public AnimationState this[string name] { get { AnimationState s; return states.TryGetValue(name, out s) ? s : null; } }
        public bool isPlaying { get { return states.Values.Any(s => s.playing); } }
        public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.playing; }

        /// <summary>Plays the named clip from its start and stops the others.</summary>
        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            if (s == null) { Debug.Log("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
            foreach (AnimationState other in states.Values) other.playing = false;
            s.playing = true;
            s.time = 0;
            return true;
        }
        /// <summary>No blending here: the clip simply takes over.</summary>
        public void CrossFade(string animation) { Play(animation); }
        public void Stop() { foreach (AnimationState s in states.Values) { s.playing = false; s.time = 0; } }

        internal void Advance(float dt)
        {
            if (!enabled) return;
            foreach (AnimationState s in states.Values.Where(s => s.playing))
            {
                s.time += dt;
                if (s.time >= s.clip.length && (s.wrapMode == WrapMode.Once || s.wrapMode == WrapMode.Default)) { s.playing = false; s.time = 0; }
            }
        }
    }

    public sealed class AudioClip : Object
    {
        /// <summary>
        /// Unlike Unity, where an AudioClip's length is a read-only property taken from the audio
        /// data, this is a writable field that starts at one second.
        /// </summary>
        public float length = 1f;
    }

    public sealed class AudioSource : Behaviour
    {
        float played;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() { if (clip != null) { isPlaying = true; played = 0; } }
        public void Stop() { isPlaying = false; played = 0; }
        internal void Advance(float dt)
        {
            if (!isPlaying || clip == null) return;
            played += dt;
            if (!loop && played >= clip.length) Stop();
        }
    }
}
