using Common.Managers;

namespace Gameplay.Enemies
{
    public class EnemiesSpawnersManager : Manager
    {
        public void AddSpawnConfiguration(EnemiesSpawnConfiguration config)
        {
        }

        public void Clear()
        {
        }
    }
}
