/*
 * Rule met as soon as stats.killedForbiddenTarget is true. It sends nothing to the HUD, disallows
 * scoring and hides points, and uses the albino warning as its tutorial and lose text.
 */
using System;
using UnityEngine;
using Gameplay.Rules;
using States;

namespace Gameplay.Rules
{
	[Serializable]
	public class ForbiddenTargetKilledRule : Rule
	{
		public override int displayPriority
		{
			get
			{
				return 3;
			}
		}
		
		public override void Initialize (Stats stats)
		{
			// Clearing the flag means a value left over from an earlier run does not satisfy
			// CheckRule at the start of a new one.
			stats.killedForbiddenTarget = false;
		}
		
		public override bool CheckRule (Stats stats)
		{
			return stats.killedForbiddenTarget;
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
			return "Don't hit the albino!";
		}

		public override string GetLoseDescription ()
		{
			return "YOU HIT THE ALBINO";
		}
	}
}
