using System;
using System.Collections.Generic;
using System.Linq;
using Common.Managers;
using Gameplay.Rules;
using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// The levels of Resources/Levels.json and the player's progress through them, kept in
    /// PlayerPrefs: each finished or skipped level, the day of the last skip, and the best times
    /// of ranking levels.
    /// </summary>
    public class LevelsManager : Manager
    {
        public enum LevelState
        {
            FINISHED,
            SKIPPED,
            AVAIBLE,
            BLOCKED
        }

        [Serializable]
        class LevelList
        {
            public List<LevelConfig> levels = new List<LevelConfig>();
        }

        const string LEVEL_STATE_KEY = "LevelState_";
        const string LAST_SKIP_DAY_KEY = "LastSkipDay";

        public List<LevelConfig> levels;

        public int lastPlayedLevelNo { get; set; }

        public int levelsFinished
        {
            get { return levels.Count(l => GetStateFor(l) == LevelState.FINISHED); }
        }

        public override void Init()
        {
            levels = JsonUtility.FromJson<LevelList>(Resources.Load<TextAsset>("Levels").text).levels;
        }

        /// <summary>
        /// A level not yet finished or skipped is available when it is the first one or the one
        /// before it is done, and blocked otherwise.
        /// </summary>
        public LevelState GetStateFor(LevelConfig config)
        {
            int saved = PlayerPrefs.GetInt(LEVEL_STATE_KEY + config.levelNo, -1);
            if (saved == (int)LevelState.FINISHED || saved == (int)LevelState.SKIPPED)
            {
                return (LevelState)saved;
            }
            int index = levels.FindIndex(l => l.levelNo == config.levelNo);
            if (index <= 0)
            {
                return LevelState.AVAIBLE;
            }
            LevelState previous = GetStateFor(levels[index - 1]);
            return previous == LevelState.FINISHED || previous == LevelState.SKIPPED ? LevelState.AVAIBLE : LevelState.BLOCKED;
        }

        public LevelConfig GetConfigWithNo(int levelNo)
        {
            return levels.FirstOrDefault(l => l.levelNo == levelNo);
        }

        /// <summary>
        /// One skip a day, and only where a level follows to go on to.
        /// </summary>
        public bool IsSkippable(int levelNo)
        {
            return GetConfigWithNo(levelNo + 1) != null && PlayerPrefs.GetString(LAST_SKIP_DAY_KEY, "") != Today();
        }

        public void SkipLevel(int levelNo)
        {
            if (PlayerPrefs.GetInt(LEVEL_STATE_KEY + levelNo, -1) != (int)LevelState.FINISHED)
            {
                PlayerPrefs.SetInt(LEVEL_STATE_KEY + levelNo, (int)LevelState.SKIPPED);
            }
            PlayerPrefs.SetString(LAST_SKIP_DAY_KEY, Today());
        }

        /// <summary>
        /// Marks the level finished; on a ranking level the lowest passed time is kept, in
        /// seconds, under its ranking id, and the time is reported to its leaderboard.
        /// </summary>
        public void FinishedLevel(LevelConfig config, Stats stats)
        {
            PlayerPrefs.SetInt(LEVEL_STATE_KEY + config.levelNo, (int)LevelState.FINISHED);
            if (!RankingsIdentifiers.RankingsEnabledForLevelNo(config.levelNo))
            {
                return;
            }
            string rankingId = RankingsIdentifiers.RankingIdForLevelNo(config.levelNo);
            float best = PlayerPrefs.GetFloat(rankingId, 0);
            if (best <= 0 || stats.passedTime < best)
            {
                PlayerPrefs.SetFloat(rankingId, stats.passedTime);
            }
            Get<SocialPlatformManager>().social.ReportScore(rankingId, RankingsHelper.TimeToScore(stats.passedTime));
        }

        /// <summary>
        /// A failure changes no progress.
        /// </summary>
        public void FailedLevel(LevelConfig config)
        {
        }

        static string Today()
        {
            return DateTime.Today.ToString("yyyy-MM-dd");
        }
    }
}
