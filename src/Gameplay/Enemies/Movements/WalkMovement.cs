using UnityEngine;

namespace Gameplay.Enemies.Movements
{
    /// <summary>
    /// Walks the way it faces, round the player at its distance.
    /// </summary>
    public class WalkMovement : Movement
    {
        public override void Step(Transform player, float deltaTime)
        {
            Transform t = enemy.transform;
            Vector3 offset = t.position - player.position;
            float radius = new Vector2(offset.x, offset.z).magnitude;
            Quaternion turn = Quaternion.AngleAxis(speed * deltaTime / radius * Mathf.Rad2Deg, Vector3.up);
            t.position = player.position + turn * offset;
            t.rotation = turn * t.rotation;
        }
    }
}
