// Stand-in for UnityEngine.AudioClip, AudioSource and AudioListener (Unity audio, not available here): nothing
// is heard; a source "plays" its clip from Play() until the clip's length has passed on the real-time clock
// (Time.realtimeSinceStartup) unless it loops, or until Stop().
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        float _length;

        internal AudioClip(string name, float length) { this.name = name; _length = length; }

        public float length { get { return _length; } }
    }

    public class AudioSource : Behaviour
    {
        bool _playing;
        float _startTime;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }

        public bool isPlaying
        {
            get
            {
                if (!_playing) return false;
                if (!enabled || !gameObject.activeInHierarchy || clip == null) { _playing = false; return false; }
                if (!loop && Time.realtimeSinceStartup - _startTime >= clip.length) _playing = false;
                return _playing;
            }
        }

        public void Play()
        {
            _playing = clip != null;
            _startTime = Time.realtimeSinceStartup;
        }

        public void Stop() { _playing = false; }

        internal override void OnCloned(Component original) { _playing = false; }
    }

    public class AudioListener : Behaviour
    {
    }
}
