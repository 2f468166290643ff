/*
 * Moves an attacking animal straight at the player over flat ground each step, and once it comes
 * within reach it kills him a single time and stays where it is.
 */
using UnityEngine;

namespace Gameplay.Enemies.Movements
{
    /// <summary>
    /// Runs at the player; within reach it kills him, once, and stops.
    /// </summary>
    public class AttackMovement : Movement
    {
        public float reach = 2;
        /// <summary>
        /// Set on the killing step, so Die is called once and the animal stays put from then on.
        /// </summary>
        bool attacked;

        public override void Step(Transform player, float deltaTime)
        {
            if (attacked)
            {
                return;
            }
            Vector3 toPlayer = player.position - enemy.transform.position;
            // Height is dropped, so reach is measured flat and the animal is never tilted or
            // lifted toward the player.
            toPlayer.y = 0;
            if (toPlayer.magnitude <= reach)
            {
                attacked = true;
                player.GetComponent<Gameplay.Player.Player>().Die();
                return;
            }
            enemy.transform.rotation = Quaternion.LookRotation(toPlayer);
            enemy.transform.position += toPlayer.normalized * speed * deltaTime;
        }
    }
}
