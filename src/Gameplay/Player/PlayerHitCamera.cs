/*
 * Shows a hit for duration seconds: its points as a label over it on screen, a second camera
 * looking at it from behind and above the shot, or both. Each start pushes back the one shared
 * hide time. Update hides the camera and the label together once that time passes, and disabling
 * the component hides them at once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Gameplay.Player
{
    /// <summary>
    /// For a moment after a hit: its points shown over it, and a second camera looking at it
    /// from behind the shot.
    /// </summary>
    public class PlayerHitCamera : MonoBehaviour
    {
        public Camera hitCamera;
        public Text pointsText;
        public float duration = 1.5f;
        public float distance = 3;

        private float hideTime;

        public void ShowPoints(Vector3 position, int points)
        {
            pointsText.text = points.ToString();
            // The viewport point runs 0 to 1 across the main camera's view. Used as both anchors,
            // it pins the label over the hit on any screen size.
            pointsText.rectTransform.anchorMin = pointsText.rectTransform.anchorMax = Camera.main.WorldToViewportPoint(position);
            pointsText.gameObject.SetActive(true);
            hideTime = Time.time + duration;
        }

        public void StartHitCamera(Vector3 position, Vector3 direction)
        {
            // For example, a hit at (0, 0, 10) travelling along (0, 0, 1) with distance 3 puts the
            // camera at (0, 1, 7), which then turns to look at the hit.
            hitCamera.transform.position = position - direction * distance + Vector3.up;
            hitCamera.transform.LookAt(position);
            hitCamera.gameObject.SetActive(true);
            // A second hit within the duration extends the showing of both, rather than hiding the
            // earlier one early.
            hideTime = Time.time + duration;
        }

        public void StartHitCameraWithPoints(Vector3 position, Vector3 direction, int points)
        {
            StartHitCamera(position, direction);
            ShowPoints(position, points);
        }

        private void Update()
        {
            if (Time.time > hideTime)
            {
                Hide();
            }
        }

        private void OnDisable()
        {
            Hide();
        }

        private void Hide()
        {
            hitCamera.gameObject.SetActive(false);
            pointsText.gameObject.SetActive(false);
        }
    }
}
