using System;

namespace Gameplay.Enemies
{
    [Serializable]
    public class EnemiesSpawnConfiguration
    {
        public string kind;
        public int count = 1;

        public void AssertProperlyConfigurated()
        {
        }
    }
}
