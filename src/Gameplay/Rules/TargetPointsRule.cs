/*
 * Point-total goal: Initialize copies targetPoints into stats, CheckRule is met once stats.points
 * reaches it, and the HUD shows points against the target. Among these rules, it is the only one
 * whose ShowsPoints returns true.
 */
using UnityEngine;
using Gameplay.Rules;
using States;

namespace Gameplay.Rules
{
	[System.Serializable]
	public class TargetPointsRule : Rule
	{
		public int targetPoints = 1;

		public override int displayPriority
		{
			get
			{
				return 0;
			}
		}
		
		public override void Initialize (Stats stats)
		{
			stats.targetPoints = targetPoints;
		}
		
		public override bool CheckRule (Stats stats)
		{
			// Example: with a target of 100, 99 points do not meet the rule but 100 do. Points are
			// added in ShootingManager.OnHitEnemy.
			return stats.points >= stats.targetPoints;
		}
		
		public override void ApplyStatsToConnector (Stats stats, GameplayStateConnector connector)
		{
			connector.ShowPoints(stats.points, stats.targetPoints);
		}
		
		public override bool AllowsScoring ()
		{
			return false;
		}
		
		public override bool ShowsPoints ()
		{
			return true;
		}
		
		public override string GetTutorialDescription ()
		{
			return "Get <b>" + targetPoints + "</b> points. Aim for the head!";
		}

		public override string GetLoseDescription ()
		{
			return string.Empty;
		}
	}
}
