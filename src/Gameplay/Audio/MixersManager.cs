using Common.Managers;
using UnityEngine;
using UnityEngine.Audio;

namespace Gameplay.Audio
{
    /// <summary>
    /// The mixer's main and weapon volumes. The main mute is the player's switch and is kept in
    /// PlayerPrefs; the weapon is muted outside play.
    /// </summary>
    public class MixersManager : Manager
    {
        const string MAIN_MUTED = "MainMuted";
        const float MUTED_DB = -80f;

        public AudioMixer mixer;
        public AudioMixerGroup mainGroup;
        public AudioMixerGroup weaponGroup;

        public override void Init()
        {
            SetVolume(mainGroup, PlayerPrefs.GetInt(MAIN_MUTED, 0) == 0);
        }

        public void SwapMainMute()
        {
            bool muted = PlayerPrefs.GetInt(MAIN_MUTED, 0) == 1;
            PlayerPrefs.SetInt(MAIN_MUTED, muted ? 0 : 1);
            SetVolume(mainGroup, muted);
        }

        public void MuteWeapon()
        {
            SetVolume(weaponGroup, false);
        }

        public void UnmuteWeapon()
        {
            SetVolume(weaponGroup, true);
        }

        void SetVolume(AudioMixerGroup group, bool audible)
        {
            mixer.SetFloat(group.volumeParameter, audible ? 0f : MUTED_DB);
        }
    }
}
