using System;
using Gameplay.Audio;
using UnityEngine;

namespace Common.Managers.Audio
{
    /// <summary>
    /// A clip and how to play it: through the main mixer group, or the weapon group for weapon
    /// sounds, so that each can be muted.
    /// </summary>
    [Serializable]
    public class Sound
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool weaponSound;

        /// <summary>
        /// Plays at that object's position, or everywhere when at is null.
        /// </summary>
        public void Play(Transform at = null)
        {
            if (clip == null)
            {
                return;
            }
            var go = new GameObject("Sound " + clip.name);
            if (at != null)
            {
                go.transform.position = at.position;
            }
            var source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.spatialBlend = at != null ? 1f : 0f;
            var mixers = Manager.Get<MixersManager>();
            source.outputAudioMixerGroup = weaponSound ? mixers.weaponGroup : mixers.mainGroup;
            source.Play();
            UnityEngine.Object.Destroy(go, clip.length);
        }
    }
}
