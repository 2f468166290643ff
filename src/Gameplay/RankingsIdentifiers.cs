/*
 * Maps level numbers to leaderboard ids. Rankings apply only to levels divisible by five, and only
 * while the social platform reports a logged-in player.
 */
using Common.Managers;

namespace Gameplay
{
	public static class RankingsIdentifiers
	{
		public static bool RankingsEnabledForLevelNo(int levelNo)
		{
			return Manager.Get<SocialPlatformManager>().social.isLoggedIn && 
				levelNo % 5 == 0;
		}

		public static string RankingIdForLevelNo(int levelNo)
		{
			switch (levelNo)
			{
				case 5: return "LEADERBOARD_ID_LEVEL_5";
				case 10: return "LEADERBOARD_ID_LEVEL_10";
				case 15: return "LEADERBOARD_ID_LEVEL_15";
				case 20: return "LEADERBOARD_ID_LEVEL_20";
				case 25: return "LEADERBOARD_ID_LEVEL_25";
				case 30: return "LEADERBOARD_ID_LEVEL_30";
				case 35: return "LEADERBOARD_ID_LEVEL_35";
				case 40: return "LEADERBOARD_ID_LEVEL_40";

				// Multiples of five above 40, and any other number, get the level 5 id.
				default: return "LEADERBOARD_ID_LEVEL_5";
			}
		}
	}
}
