using UnityEngine;

namespace Common.Managers
{
    public static class SpawnExtensions
    {
        /// <summary>
        /// A new copy of the prefab at that position and rotation.
        /// </summary>
        public static GameObject Spawn(this GameObject prefab, Vector3 position, Quaternion rotation)
        {
            return Object.Instantiate(prefab, position, rotation);
        }
    }
}
