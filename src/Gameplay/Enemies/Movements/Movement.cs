using UnityEngine;

namespace Gameplay.Enemies.Movements
{
    /// <summary>
    /// How one animal moves; MovementsManager steps it while the animal lives.
    /// </summary>
    public abstract class Movement
    {
        public Enemy enemy;
        /// <summary>
        /// Metres a second.
        /// </summary>
        public float speed;

        public abstract void Step(Transform player, float deltaTime);
    }
}
