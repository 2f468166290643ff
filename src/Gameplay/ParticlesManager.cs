using Common.Managers;
using UnityEngine;

namespace Gameplay
{
    public class ParticlesManager : Manager
    {
        public void Spawn(ParticleType type, Vector3 position, Quaternion rotation, Transform parent)
        {
        }
    }
}
