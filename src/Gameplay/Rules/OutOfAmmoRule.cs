/*
 * Limits the player to a set number of shots. Initialize copies ammo into both remaining and
 * maximum ammo, CheckRule is met once remaining ammo drops to zero, and ApplyStatsToConnector
 * shows remaining over maximum on the HUD.
 */
using UnityEngine;
using Gameplay.Rules;
using States;

namespace Gameplay.Rules
{
	[System.Serializable]
	public class OutOfAmmoRule : Rule
	{
		/// <summary>
		/// Cast to int in Initialize; for example, 5 sets both remainingAmmo and maxAmmo to 5.
		/// </summary>
		public uint ammo = 5;
		
		public override int displayPriority
		{
			get
			{
				return 1;
			}
		}
		
		public override void Initialize (Stats stats)
		{
			stats.remainingAmmo = stats.maxAmmo = (int)ammo;
		}
		
		public override bool CheckRule (Stats stats)
		{
			// Using <= 0 also covers remaining ammo pushed below zero.
			return stats.remainingAmmo <= 0;
		}
		
		public override void ApplyStatsToConnector (Stats stats, GameplayStateConnector connector)
		{
			connector.ShowAmmo(stats.remainingAmmo, stats.maxAmmo);
		}
		
		public override bool AllowsScoring ()
		{
			return false;
		}
		
		public override bool ShowsPoints ()
		{
			return false;
		}
		
		public override string GetTutorialDescription ()
		{
			return "You have <b>" + ammo + "</b> shots";
		}

		public override string GetLoseDescription ()
		{
			return "OUT OF AMMO";
		}
	}
}
