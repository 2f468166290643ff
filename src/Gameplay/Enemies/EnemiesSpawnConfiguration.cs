using System;
using Common.Managers;

namespace Gameplay.Enemies
{
    /// <summary>
    /// count animals of one kind, on the ground at distance metres from the player: the first at
    /// angle degrees right of where he faces, each next one spread degrees further. They stand
    /// broadside to him, or walk at speed metres a second; an attacker runs at him at that speed.
    /// </summary>
    [Serializable]
    public class EnemiesSpawnConfiguration
    {
        public string kind;
        public int count = 1;
        public float distance = 20;
        public float angle;
        public float spread = 10;
        public float speed;

        public void AssertProperlyConfigurated()
        {
            if (count < 1 || Manager.Get<EnemiesSpawnersManager>().GetPrefab(kind) == null)
            {
                throw new Exception("Enemies spawn configuration \"" + kind + "\" x" + count + " can't spawn");
            }
        }
    }
}
