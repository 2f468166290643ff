using Common.Managers;
using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// Spawns effects that follow what they were spawned on and vanish after a while.
    /// </summary>
    public class ParticlesManager : Manager
    {
        /// <summary>
        /// Indexed by ParticleType.
        /// </summary>
        public GameObject[] prefabs;
        public float lifetime = 2f;

        public void Spawn(ParticleType type, Vector3 position, Quaternion rotation, Transform parent)
        {
            GameObject particles = prefabs[(int)type].Spawn(position, rotation);
            particles.transform.SetParent(parent, true);
            Destroy(particles, lifetime);
        }
    }
}
