/*
 * Converts level times to integer leaderboard scores in milliseconds and back, and formats times
 * as MM:SS.
 */
using Common.Managers;

namespace Gameplay
{
	public static class RankingsHelper
	{
		public const float TIME_DIVIDER = 1000.0f;

		public static long TimeToScore(float time)
		{
			// Floors the value, so 12.3456 s becomes 12345.
			long score = UnityEngine.Mathf.FloorToInt(time * TIME_DIVIDER);
			return score;
		}

		public static float ScoreToTime(long score)
		{
			float time = (float)score / TIME_DIVIDER;
			return time;
		}

		public static string FormatTime(float time)
		{
			int seconds = UnityEngine.Mathf.FloorToInt(time);

			int minutes = seconds / 60;

			// Example: 125.9 s gives 125 seconds and 2 minutes; the remainder 5 yields "02:05".
			if (seconds >= 60)
				seconds = seconds % 60;

			return minutes.ToString("00") + ":" + seconds.ToString("00");
		}
	}
}
