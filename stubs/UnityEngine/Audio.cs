// Stand-in for Unity's UnityEngine.AudioSource (not the real engine): there is no sound device, the source keeps its state.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip) { }
    }
}
