using UnityEngine;

namespace Gameplay.Player
{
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

        public void Go(ShootingManager.ShootInput input, OnHit onHitEnemy, OnHit onHitScenery)
        {
        }
    }
}
