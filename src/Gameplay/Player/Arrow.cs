/*
 * Flies a projectile by hand in each physics step. Go stores the shot and its two callbacks and
 * sets the starting velocity, and nothing moves before that call. FixedUpdate then adds gravity,
 * adds the wind sideways and sweeps a line to the next position. At the first collider crossed the
 * projectile stops, hides its ArrowSmudge line if it has one, and hands a HitInfo to the enemy
 * callback or the scenery callback.
 */
using Gameplay.Enemies;
using UnityEngine;

namespace Gameplay.Player
{
    /// <summary>
    /// A shot arrow or bullet: flies from where it was spawned, falls with gravity, drifts sideways
    /// with the wind, and stays where it hits the first collider in its path.
    /// </summary>
    public class Arrow : MonoBehaviour
    {
        public class HitInfo
        {
            public GameObject hitGameObject;
            public Vector3 hitPoint;
            public Vector3 hitDir;
            public Vector3 hitNormal;
            public Arrow arrow;
        }

        public delegate void OnHit(ShootingManager.ShootInput input, HitInfo hitInfo);

        private ShootingManager.ShootInput input;
        /// <summary>
        /// Only one of the two callbacks runs, once, at the hit; it is called without a null check,
        /// so Go must pass both.
        /// </summary>
        private OnHit onHitEnemy;
        private OnHit onHitScenery;
        private Vector3 velocity;
        private bool flying;

        public void Go(ShootingManager.ShootInput input, OnHit onHitEnemy, OnHit onHitScenery)
        {
            this.input = input;
            this.onHitEnemy = onHitEnemy;
            this.onHitScenery = onHitScenery;
            // Launch velocity. Gravity bends it from here; the wind never enters it.
            velocity = input.direction * input.speed;
            flying = true;
        }

        private void FixedUpdate()
        {
            if (!flying)
            {
                return;
            }

            // The wind carries the arrow sideways at its own speed, to the right when positive.
            Vector3 side = Vector3.Cross(Vector3.up, input.direction).normalized;
            // Gravity builds up in the stored velocity, while the wind is added only to this
            // step's move. So the drift stays steady and has no effect on the rotation or on the
            // hitDir reported.
            velocity += Physics.gravity * Time.deltaTime;
            Vector3 next = transform.position + (velocity + side * input.wind) * Time.deltaTime;

            RaycastHit hit;
            // Testing the whole segment catches colliders thinner than one step's travel, which a
            // fast projectile would otherwise pass through.
            if (Physics.Linecast(transform.position, next, out hit))
            {
                flying = false;
                transform.position = hit.point;
                ArrowSmudge smudge = GetComponent<ArrowSmudge>();
                if (smudge != null)
                {
                    smudge.StopShowingLine();
                }

                HitInfo hitInfo = new HitInfo()
                {
                    hitGameObject = hit.collider.gameObject,
                    hitPoint = hit.point,
                    hitDir = velocity.normalized,
                    hitNormal = hit.normal,
                    arrow = this
                };
                // GetComponentInParent also finds an Enemy above a child collider, so an animal's
                // body or head counts as the animal.
                if (hit.collider.GetComponentInParent<Enemy>() != null)
                    onHitEnemy(input, hitInfo);
                else
                    onHitScenery(input, hitInfo);
                return;
            }

            transform.position = next;
            // Points the projectile along its velocity, so it tips down as gravity takes over.
            transform.rotation = Quaternion.LookRotation(velocity);
        }
    }
}
