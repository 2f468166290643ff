using Common.Managers;
using UnityEngine;

namespace Gameplay.Enemies.Movements
{
    public class MovementsManager : Manager
    {
        public void InitializeWith(Transform player)
        {
        }

        public void Clear()
        {
        }
    }
}
