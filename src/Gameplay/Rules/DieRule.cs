/*
 * Player-death rule: Initialize sets health to 1, and CheckRule is met once hp falls to 0 or
 * below. It sends nothing to the HUD, disallows scoring and hides points.
 */
using System;
using UnityEngine;
using Gameplay.Rules;
using States;

namespace Gameplay.Rules
{
	[Serializable]
	public class DieRule : Rule
	{
		public override int displayPriority
		{
			get
			{
				return 2;
			}
		}
		
		public override void Initialize (Stats stats)
		{
			// With one point of health, any damage of at least 1 satisfies CheckRule.
			stats.hp = 1;
		}
		
		public override bool CheckRule (Stats stats)
		{
			return stats.hp <= 0;
		}

		public override void ApplyStatsToConnector (Stats stats, GameplayStateConnector connector)
		{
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
			return "Don't get killed!";
		}

		public override string GetLoseDescription ()
		{
			return "YOU DIED";
		}
	}
}
