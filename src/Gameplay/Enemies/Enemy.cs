using UnityEngine;

namespace Gameplay.Enemies
{
    public class Enemy : MonoBehaviour
    {
        public const int MAX_POINTS = 100;

        public bool forbiddenToShoot;

        public bool isDead { get; private set; }

        public void GotHit(Vector3 point, Vector3 direction)
        {
            isDead = true;
        }

        public int GetPointsForHitIn(Vector3 point)
        {
            return MAX_POINTS;
        }
    }
}
