using UnityEngine;

namespace Common.Managers.Audio
{
    /// <summary>
    /// The menus' music, looping on its own AudioSource.
    /// </summary>
    public class MusicManager : Manager
    {
        public AudioSource source;

        public bool IsPlaying()
        {
            return source.isPlaying;
        }

        public void Play()
        {
            source.loop = true;
            source.Play();
        }

        public void Stop()
        {
            source.Stop();
        }
    }
}
