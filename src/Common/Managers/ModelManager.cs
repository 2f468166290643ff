using System;
using System.Collections.Generic;
using UnityEngine;

namespace Common.Managers
{
    /// <summary>
    /// The game's tunable model: when ads, the rating prompt, the banner and the other-games entry
    /// appear, and what each weapon costs. Plain fields with defaults.
    /// </summary>
    public class ModelManager : Manager
    {
        [Serializable]
        public class SeeOtherGames
        {
            public bool enabled = true;
            public string url = "market://search?q=hunting+games";

            public bool IsSOGEnabled()
            {
                return enabled;
            }

            public string GetSOGURL()
            {
                return url;
            }
        }

        [Serializable]
        public class Crosspromo
        {
            public bool enabled = true;
            public string url = "market://details?id=com.example.promoted";
        }

        [Serializable]
        public class GlobalBanner
        {
            public bool show = true;

            public bool HasToShowGlobalBanner()
            {
                return show;
            }
        }

        /// <summary>
        /// The rating prompt is due after minutesOfPlay minutes of play, counted across runs since
        /// the first start, until the player has rated.
        /// </summary>
        [Serializable]
        public class TimeBasedRateUs
        {
            const string PLAYED_SECONDS = "rateUsPlayedSeconds";
            const string RATED = "rateUsRated";

            public float minutesOfPlay = 5;

            public void AddPlayedSeconds(float seconds)
            {
                float before = PlayerPrefs.GetFloat(PLAYED_SECONDS, 0);
                PlayerPrefs.SetFloat(PLAYED_SECONDS, before + seconds);
            }

            public bool HasToShowRateUs()
            {
                return PlayerPrefs.GetInt(RATED, 0) == 0 && PlayerPrefs.GetFloat(PLAYED_SECONDS, 0) >= minutesOfPlay * 60;
            }

            public void RatedAlready()
            {
                PlayerPrefs.SetInt(RATED, 1);
            }
        }

        /// <summary>
        /// An interstitial is due in a listed context once firstLevel is reached and then every
        /// everyLevels levels, after at least minLevelsFinished finished levels.
        /// </summary>
        [Serializable]
        public class LevelBasedAdRequirements
        {
            public List<string> contexts = new List<string> { "success", "failure", "loadscenery" };
            public int minLevelsFinished = 1;
            public int firstLevel = 2;
            public int everyLevels = 2;

            public bool HasToShowAdForContext(string context, int levelsFinished, int levelNo)
            {
                return contexts.Contains(context)
                    && levelsFinished >= minLevelsFinished
                    && levelNo >= firstLevel
                    && (levelNo - firstLevel) % everyLevels == 0;
            }
        }

        /// <summary>
        /// Rewarded videos to watch before a weapon unlocks, by weapon level from 1.
        /// </summary>
        [Serializable]
        public class ItemBasedAdRequirements
        {
            public int[] weaponPrices = { 0, 3, 6, 10 };

            public int GetRewardedAdPriceForWeapon(int weaponLevel)
            {
                return weaponPrices[weaponLevel - 1];
            }
        }

        const float SAVE_PLAYED_TIME_EVERY = 10;

        public SeeOtherGames sog = new SeeOtherGames();
        public Crosspromo crosspromo = new Crosspromo();
        public GlobalBanner globalBanner = new GlobalBanner();
        public TimeBasedRateUs timeBasedRateUs = new TimeBasedRateUs();
        public LevelBasedAdRequirements levelBasedAdRequirements = new LevelBasedAdRequirements();
        public ItemBasedAdRequirements itemBasedAdRequirements = new ItemBasedAdRequirements();

        float unsavedPlayedSeconds;

        void Update()
        {
            // Played time is kept in PlayerPrefs in steps, not every frame.
            unsavedPlayedSeconds += Time.unscaledDeltaTime;
            if (unsavedPlayedSeconds >= SAVE_PLAYED_TIME_EVERY)
            {
                timeBasedRateUs.AddPlayedSeconds(unsavedPlayedSeconds);
                unsavedPlayedSeconds = 0;
            }
        }
    }
}
