/*
 * Holds Google Play Games achievement and leaderboard ID strings as compile-time constants. Each
 * use is copied into the calling code when it compiles, so callers in other assemblies must be
 * rebuilt to see a changed value.
 */
using UnityEngine;

public static class GooglePlayGamesConstants
{
    public const string achievement_bulls_eye = "YOUR_ACHIEVEMENT_ID_BULLS_EYE";

    public const string achievement_thank_you_please_come_again = "YOUR_ACHIEVEMENT_ID_THANK_YOU_PLEASE_COME_AGAIN";

    public const string achievement_heart_attack = "YOUR_ACHIEVEMENT_ID_HEART_ATTACK";

    public const string achievement_facepalm = "YOUR_ACHIEVEMENT_ID_FACEPALM";

    public const string achievement_half_man_half_game = "YOUR_ACHIEVEMENT_ID_HALF_MAN_HALF_GAME";

    public const string achievement_rookie_balboa = "YOUR_ACHIEVEMENT_ID_ROOKIE_BALBOA";

    public const string achievement_legolas_is_that_you = "YOUR_ACHIEVEMENT_ID_LEGOLAS_IS_THAT_YOU";

    /// <summary>
    /// Eight leaderboards, one per level milestone from 5 to 40 in steps of 5, declared out of
    /// numeric order; callers look them up by name, so the order has no effect.
    /// </summary>
    public const string leaderboard_level_5 = "YOUR_LEADERBOARD_ID_LEVEL_5";

    public const string leaderboard_level_30 = "YOUR_LEADERBOARD_ID_LEVEL_30";

    public const string leaderboard_level_20 = "YOUR_LEADERBOARD_ID_LEVEL_20";

    public const string leaderboard_level_40 = "YOUR_LEADERBOARD_ID_LEVEL_40";

    public const string leaderboard_level_25 = "YOUR_LEADERBOARD_ID_LEVEL_25";

    public const string leaderboard_level_10 = "YOUR_LEADERBOARD_ID_LEVEL_10";

    public const string leaderboard_level_15 = "YOUR_LEADERBOARD_ID_LEVEL_15";

    public const string leaderboard_level_35 = "YOUR_LEADERBOARD_ID_LEVEL_35";
}
