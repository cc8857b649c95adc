// Stand-in for UnityEngine.AudioSource and AudioClip (the engine is not rebuilt here): playing state only, no sound.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        private bool _paused;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1;

        public float pitch { get; set; } = 1;

        public bool loop { get; set; }

        public bool mute { get; set; }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            // Playing is only a flag, set when a clip exists; Unity would also output the sound.
            isPlaying = clip;
            _paused = false;
        }

        public void Stop()
        {
            isPlaying = _paused = false;
        }

        public void Pause()
        {
            _paused = isPlaying;
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying = _paused;
            _paused = false;
        }
    }
}
