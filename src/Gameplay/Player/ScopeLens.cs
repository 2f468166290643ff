/*
 * Finds the first material on this object's Renderers that uses the "_X/Crossbow Scope" shader and
 * sets its "_Opacity" float. The search runs once, in Awake or on the first SetScopeOpacity call,
 * whichever comes first.
 */
using UnityEngine;

namespace Gameplay.Player
{
	public class ScopeLens : MonoBehaviour
	{
		Material material;
		bool initialized;

		void Awake ()
		{
			TryToInitialize();
		}

		void TryToInitialize()
		{
			if (initialized) return;

			FindMaterial();

			if (material == null)
				Debug.LogError("Couldn't find material with '_X/Crossbow Scope' shader on ScopeLens's gameObject!");

			initialized = true;
		}

		void FindMaterial()
		{
			// Renderer.materials gives per-renderer instances, so the opacity change affects only
			// this lens.
			foreach(var renderer in GetComponents<Renderer>())
				foreach(var mat in renderer.materials)
			{
				if (mat.shader.name == "_X/Crossbow Scope")
				{
					material = mat;
					return;
				}
			}


		}

		public void SetScopeOpacity(float opacity)
		{
			TryToInitialize();

			// Values below 0.2 become 0.2 and values above 1 become 1; for example, 0 becomes 0.2.
			opacity = Mathf.Clamp(opacity,0.2f,1);
			material.SetFloat("_Opacity",opacity);
		}

	}
}
