/*
 * Holds a display color and lazily caches the required Camera component on the first GetCamera
 * call.
 */
using UnityEngine;

namespace Behaviours {
	[RequireComponent (typeof(Camera))]
	public class PermanentCameraGizmo : MonoBehaviour {
		private Camera cam;
		
		public Color color = Color.white;
		
		public Camera GetCamera() {
			if (cam == null) {
				cam = GetComponent<Camera>();
			}
			return cam;
		}
	}
}
