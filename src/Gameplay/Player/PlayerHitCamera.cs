using UnityEngine;

namespace Gameplay.Player
{
    public class PlayerHitCamera : MonoBehaviour
    {
        public void ShowPoints(Vector3 position, int points)
        {
        }

        public void StartHitCamera(Vector3 position, Vector3 direction)
        {
        }

        public void StartHitCameraWithPoints(Vector3 position, Vector3 direction, int points)
        {
        }
    }
}
