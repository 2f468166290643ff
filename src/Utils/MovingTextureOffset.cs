/*
 * Scrolls a texture offset on the material each frame by speed times frame time. When randomized,
 * each speed drifts by up to ±0.002 on roughly 1.5% of frames.
 */
using UnityEngine;
using System.Security.Policy;

namespace Utils {
	public class MovingTextureOffset : MonoBehaviour {
		public Material material;
		public float moveSpeedX;
		public float moveSpeedY;
		public string textureName;
		public bool randomized = true;

		void Update()
		{
			Vector2 previousTextureOffset = material.GetTextureOffset(textureName);
			// At moveSpeedX 0.5 and 60 fps, x grows by about 0.0083 per frame.
			material.SetTextureOffset(textureName, new Vector2(previousTextureOffset.x + Time.deltaTime * moveSpeedX, previousTextureOffset.y + Time.deltaTime * moveSpeedY));
			if(randomized && Random.value < 0.015) {
				moveSpeedX += Random.Range(-0.002f, 0.002f);
				moveSpeedY += Random.Range(-0.002f, 0.002f);
			}
		}
	}
}
