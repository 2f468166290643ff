/*
 * Hidden on Awake and shown by the first SetScore call, which turns the score into a time and
 * displays it formatted.
 */
using Gameplay;
using UnityEngine;
using UnityEngine.UI;

namespace States
{
    public class ScoreGroupController : MonoBehaviour
    {
        public Text scoreText;

        void Awake ()
        {
            gameObject.SetActive(false);
        }

        public void SetScore(long score)
        {
            gameObject.SetActive(true);

            string scoreStr = RankingsHelper.FormatTime(RankingsHelper.ScoreToTime(score));

            scoreText.text = scoreStr;
        }
    }
}
