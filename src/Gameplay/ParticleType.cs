/*
 * Enum of particle effect kinds; BLOOD is its only member.
 */
using UnityEngine;

namespace Gameplay
{
	public enum ParticleType
	{
		BLOOD
	}
}
