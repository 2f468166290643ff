/*
 * Kill-count goal: Initialize copies targetKills into stats, CheckRule is met once stats.kills
 * reaches it, and the HUD shows kills against the target. The lose description is empty.
 */
using UnityEngine;
using Gameplay.Rules;
using States;

namespace Gameplay.Rules
{
	[System.Serializable]
	public class TargetKillsRule : Rule
	{
		public int targetKills = 1;
		
		public override int displayPriority
		{
			get
			{
				return 0;
			}
		}
		
		public override void Initialize (Stats stats)
		{
			stats.targetKills = targetKills;
		}
		
		public override bool CheckRule (Stats stats)
		{
			// Example: with a target of 3, the rule is met once kills is 3 or more.
			return stats.kills >= stats.targetKills;
		}
		
		public override void ApplyStatsToConnector (Stats stats, GameplayStateConnector connector)
		{
			connector.ShowKills(stats.kills, stats.targetKills);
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
			return "Hunt <b>" + targetKills + "</b> animals";
		}

		public override string GetLoseDescription ()
		{
			return string.Empty;
		}
	}
}
