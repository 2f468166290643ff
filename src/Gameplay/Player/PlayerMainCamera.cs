using UnityEngine;

namespace Gameplay.Player
{
    public class PlayerMainCamera : MonoBehaviour
    {
    }
}
