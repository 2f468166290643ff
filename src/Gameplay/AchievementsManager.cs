/*
 * Reports achievements to the social platform as play tells it about hits, misses, level starts
 * and level results. Hits in a row are counted between misses. A lost level number is remembered
 * until the next level starts. Report sends each achievement id at most once for as long as this
 * manager lives.
 */
using System.Collections.Generic;
using Common.Managers;
using Gameplay.Enemies;
using Gameplay.Rules;

namespace Gameplay
{
    /// <summary>
    /// Unlocks the game's achievements, each once a run, from what play tells it.
    /// </summary>
    public class AchievementsManager : Manager
    {
        const int HITS_IN_A_ROW = 5;

        /// <summary>
        /// This holds the ids already sent, so repeated unlocks are skipped.
        /// </summary>
        HashSet<string> reported = new HashSet<string>();
        int hitsInARow;
        /// <summary>
        /// A value of -1 means no lost level is waiting to be retried.
        /// </summary>
        int lostLevelNo = -1;

        public void NotifyHit(int points)
        {
            if (points >= Enemy.MAX_POINTS)
            {
                Report(GooglePlayGamesConstants.achievement_bulls_eye);
            }
            // The count is reset only by NotifyMiss. For example, five hits with no miss between
            // them report the achievement on the fifth hit, and so does every hit after that until
            // a miss.
            hitsInARow++;
            if (hitsInARow >= HITS_IN_A_ROW)
            {
                Report(GooglePlayGamesConstants.achievement_legolas_is_that_you);
            }
        }

        public void NotifyMiss()
        {
            hitsInARow = 0;
            Report(GooglePlayGamesConstants.achievement_facepalm);
        }

        /// <summary>
        /// A level starts; starting again the level just lost is worth an achievement.
        /// </summary>
        public void NotifyNewSession()
        {
            // The lost level is cleared after this check, so only the start that follows a loss
            // can earn the achievement.
            if (lostLevelNo == Get<LevelsManager>().lastPlayedLevelNo)
            {
                Report(GooglePlayGamesConstants.achievement_thank_you_please_come_again);
            }
            lostLevelNo = -1;
        }

        /// <summary>
        /// Told before the level's result is recorded.
        /// </summary>
        public void NotifyLevelFinished(int levelNo, bool success)
        {
            if (!success)
            {
                lostLevelNo = levelNo;
                // A loss with hit points at zero or below counts as a heart attack.
                if (Get<RulesManager>().stats.hp <= 0)
                {
                    Report(GooglePlayGamesConstants.achievement_heart_attack);
                }
                return;
            }
            Report(GooglePlayGamesConstants.achievement_rookie_balboa);
            var levelsManager = Get<LevelsManager>();
            // The result isn't recorded yet, so levelsFinished excludes this level. One is added
            // unless the level was already FINISHED.
            bool newlyFinished = levelsManager.GetStateFor(levelsManager.GetConfigWithNo(levelNo)) != LevelsManager.LevelState.FINISHED;
            int finished = levelsManager.levelsFinished + (newlyFinished ? 1 : 0);
            // This means at least half the levels are finished. For example, with 7 levels, 4
            // finished gives 8 >= 7.
            if (finished * 2 >= levelsManager.levels.Count)
            {
                Report(GooglePlayGamesConstants.achievement_half_man_half_game);
            }
        }

        void Report(string achievementId)
        {
            // HashSet.Add returns false for an id already present, which skips the report.
            if (reported.Add(achievementId))
            {
                Get<SocialPlatformManager>().social.ReportAchievement(achievementId);
            }
        }
    }
}
