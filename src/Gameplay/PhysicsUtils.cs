using UnityEngine;

namespace Gameplay
{
    public static class PhysicsUtils
    {
        const float searchHeight = 1000f;

        /// <summary>
        /// The point on the first collider straight below or above pos; pos itself when there is
        /// none.
        /// </summary>
        public static Vector3 FindGroundAtPos(Vector3 pos)
        {
            RaycastHit hit;
            if (Physics.Raycast(pos + Vector3.up * searchHeight, Vector3.down, out hit, searchHeight * 2))
            {
                return hit.point;
            }
            return pos;
        }
    }
}
