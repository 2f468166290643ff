/*
 * Names the game's sound cues for weapon actions, hit surfaces, level results and a window slide.
 */
using UnityEngine;

namespace Gameplay.Audio
{
	public enum GameSound
	{
		WEAPON_AIM,
		WEAPON_UNAIM,
		WEAPON_SHOW,
		WEAPON_HIDE,
		WEAPON_RELOAD,
		WEAPON_SHOOT,
		HIT_DIRT,
		HIT_FLESH,
		HIT_STONE,
		HIT_WATER,
		HIT_WOOD,
		LEVEL_SUCCESS,
		LEVEL_FAILURE,
		WINDOW_SLIDE_IN,
		WEAPON_SHOOT_SNIPER,
		WEAPON_RELOAD_SNIPER,
		WEAPON_RELOAD_COLT,
		WEAPON_COLT_AIM,
		WEAPON_COLT_UNAIM
	}
}
