/*
 * Rule met when stats.remainingTargets is zero or less, reported as "OUT OF TARGETS". Initialize
 * leaves stats untouched, so remainingTargets keeps its existing value. There is no HUD update, no
 * scoring, no points display and the tutorial text is empty.
 */
using System;
using UnityEngine;
using Gameplay.Rules;
using States;

namespace Gameplay.Rules
{
	[Serializable]
	public class OutOfTargetsRule : Rule
	{
		public override int displayPriority
		{
			get
			{
				return 4;
			}
		}
		
		public override void Initialize (Stats stats)
		{
		
		}
		
		public override bool CheckRule (Stats stats)
		{
			return stats.remainingTargets <= 0;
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
			return string.Empty;
		}

		public override string GetLoseDescription ()
		{
			return "OUT OF TARGETS";
		}
	}
}
