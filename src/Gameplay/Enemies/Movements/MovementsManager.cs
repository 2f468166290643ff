using System.Collections.Generic;
using Common.Managers;
using UnityEngine;

namespace Gameplay.Enemies.Movements
{
    /// <summary>
    /// Steps the animals' movements each frame in game time, so pausing stops them; a dead
    /// animal stays where it fell.
    /// </summary>
    public class MovementsManager : Manager
    {
        Transform player;
        List<Movement> movements = new List<Movement>();

        public void InitializeWith(Transform player)
        {
            this.player = player;
        }

        public void Add(Movement movement)
        {
            movements.Add(movement);
        }

        public void Clear()
        {
            movements.Clear();
        }

        void Update()
        {
            foreach (Movement movement in movements)
            {
                if (!movement.enemy.isDead)
                {
                    movement.Step(player, Time.deltaTime);
                }
            }
        }
    }
}
