using UnityEngine;

namespace Gameplay.Player
{
    /// <summary>
    /// The on-screen stick: its base where the touch started, its knob at the finger's offset,
    /// up to the base's edge.
    /// </summary>
    public class AnalogController : MonoBehaviour
    {
        public RectTransform stick;
        public float radius = 80;

        public void SetPosition(Vector2 position)
        {
            RectTransform rect = (RectTransform)transform;
            rect.anchorMin = rect.anchorMax = new Vector2(position.x / Screen.width, position.y / Screen.height);
            stick.anchoredPosition = Vector2.zero;
        }

        public void SetFingerOffset(Vector2 offset)
        {
            stick.anchoredPosition = offset.magnitude > radius ? offset * (radius / offset.magnitude) : offset;
        }
    }
}
