using System;
using System.Collections;
using Common.Connection;
using UnityEngine;

namespace Common.Managers
{
    /// <summary>
    /// Sends usage events to the game's stats server. The server's address is a setting: the
    /// environment variable STATS_SERVER_URL, or serverURL, which points at this machine.
    /// </summary>
    public class StatsManager : Manager
    {
        const string GAME_NAME = "hunting";

        public string serverURL = "http://127.0.0.1:8080/";

        public Stats stats { get; private set; }
        public string homeURL { get; private set; }

        public override void Init()
        {
            string url = Environment.GetEnvironmentVariable("STATS_SERVER_URL");
            homeURL = string.IsNullOrEmpty(url) ? serverURL : url;
            if (!homeURL.EndsWith("/"))
            {
                homeURL += "/";
            }
            stats = new Stats(GAME_NAME, homeURL);
        }

        void Start()
        {
            // Registration once per install, then login on every start.
            StartCoroutine(Get<StatsManager>().stats.OnInit(this));
        }

        /// <summary>
        /// Runs one of Stats' Track coroutines, which sends its event.
        /// </summary>
        public void Track(IEnumerator trackCoroutine)
        {
            StartCoroutine(trackCoroutine);
        }

        public void RewardedAdShown()
        {
            Track(stats.TrackRewardedAdShown());
        }

        public void SeeOtherGamesClicked()
        {
            Track(stats.TrackSeeOtherGamesClicked());
        }
    }
}
