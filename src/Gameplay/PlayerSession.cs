using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// Counts the times the game has been started, kept in PlayerPrefs.
    /// </summary>
    public static class PlayerSession
    {
        const string SESSION_NO = "SessionNo";

        public static int sessionNo
        {
            get { return PlayerPrefs.GetInt(SESSION_NO, 0); }
        }

        public static void IncrementSessionNo()
        {
            PlayerPrefs.SetInt(SESSION_NO, sessionNo + 1);
        }
    }
}
