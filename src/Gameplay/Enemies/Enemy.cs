using Common.Managers;
using Gameplay.Rules;
using UnityEngine;

namespace Gameplay.Enemies
{
    /// <summary>
    /// An animal: any hit kills it, and it is worth the most points at its head.
    /// </summary>
    public class Enemy : MonoBehaviour
    {
        public const int MAX_POINTS = 100;

        public bool forbiddenToShoot;
        /// <summary>
        /// Runs at the player instead of standing or walking.
        /// </summary>
        public bool attacker;
        public SphereCollider head;

        public bool isDead { get; private set; }

        public void GotHit(Vector3 point, Vector3 direction)
        {
            isDead = true;
            if (forbiddenToShoot)
            {
                Manager.Get<RulesManager>().stats.killedForbiddenTarget = true;
            }
        }

        /// <summary>
        /// Full points anywhere on the head, 40 fewer a metre beyond it, 10 at least.
        /// </summary>
        public int GetPointsForHitIn(Vector3 point)
        {
            float beyondHead = Vector3.Distance(point, head.transform.position) - head.radius;
            return Mathf.Clamp(MAX_POINTS - Mathf.RoundToInt(beyondHead * 40), 10, MAX_POINTS);
        }
    }
}
