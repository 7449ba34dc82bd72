// Stands in for Unity's engine: silent audio clips and sources that keep their playing state.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal AudioClip() { }
        /// <summary>Seconds of sound.</summary>
        public float length { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        public float pitch = 1f;
        bool playing;
        double end, oneShotEnd;

        /// <summary>True from Play until the clip's length has passed in scaled time (forever while
        /// looping) or Stop; PlayOneShot likewise for its clip.</summary>
        public bool isPlaying
        {
            get { return playing && (loop || Loop.time < end) || Loop.time < oneShotEnd; }
        }

        public void Play()
        {
            if (!CanPlay) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            playing = clip != null;
            if (playing) end = Loop.time + clip.length;
        }
        public void Stop() { playing = false; oneShotEnd = 0; }
        public void PlayOneShot(AudioClip oneShot)
        {
            if (!CanPlay) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            if (oneShot != null && Loop.time + oneShot.length > oneShotEnd) oneShotEnd = Loop.time + oneShot.length;
        }

        bool CanPlay { get { return enabled && gameObject.Running; } }

        internal override void Running(bool on)
        {
            if (!on) Stop();
            else if (clip != null) Play();
        }
    }
}
