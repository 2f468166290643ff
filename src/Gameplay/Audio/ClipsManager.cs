using Common.Managers;
using UnityEngine;

namespace Gameplay.Audio
{
    /// <summary>
    /// The clip of each GameSound, indexed by its value.
    /// </summary>
    public class ClipsManager : Manager
    {
        public AudioClip[] clips;

        public AudioClip GetClipFor(GameSound sound)
        {
            return clips[(int)sound];
        }
    }
}
