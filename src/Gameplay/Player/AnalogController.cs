using UnityEngine;

namespace Gameplay.Player
{
    public class AnalogController : MonoBehaviour
    {
        public void SetPosition(Vector2 position)
        {
        }

        public void SetFingerOffset(Vector2 offset)
        {
        }
    }
}
