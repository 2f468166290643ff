using UnityEngine;

namespace Gameplay.Player
{
    /// <summary>
    /// Turns the main camera with the weapon and zooms it in while the weapon aims.
    /// </summary>
    public class PlayerMainCamera : MonoBehaviour
    {
        public Camera mainCamera;
        /// <summary>
        /// The camera's turn when the weapon is at its bounds; the weapon's own bounds keep the
        /// crosshair at the centre.
        /// </summary>
        public Vector2 followAngles = new Vector2(30, 30);
        public float zoomedFieldOfView = 40;
        public float zoomSpeed = 5;

        private float normalFieldOfView;
        private PlayerWeapon playerWeapon;
        private PlayerWeaponAnimator playerWeaponAnimator;

        private void Awake()
        {
            normalFieldOfView = mainCamera.fieldOfView;
            playerWeapon = GetComponent<PlayerWeapon>();
            playerWeaponAnimator = GetComponent<PlayerWeaponAnimator>();
        }

        private void Update()
        {
            mainCamera.transform.localEulerAngles = new Vector3(
                playerWeapon.GetCurrentXRotationFactor() * followAngles.x,
                playerWeapon.GetCurrentYRotationFactor() * followAngles.y,
                0);

            float fieldOfView = playerWeaponAnimator.CanApplyZoomIn() ? zoomedFieldOfView : normalFieldOfView;
            mainCamera.fieldOfView = Mathf.Lerp(mainCamera.fieldOfView, fieldOfView, Time.deltaTime * zoomSpeed);
        }
    }
}
