using System.Collections;
using UnityEngine;

namespace Common.Managers
{
    /// <summary>
    /// Posts the player's feedback, with the fields common to every event, to the stats server.
    /// </summary>
    public class FeedbackManager : Manager
    {
        public void SendFeedback(string feedback)
        {
            StartCoroutine(Post(feedback));
        }

        IEnumerator Post(string feedback)
        {
            var statsManager = Get<StatsManager>();
            WWWForm form = statsManager.stats.CreateCommonWWWForm();
            form.AddField("feedback", feedback);
            yield return new WWW(statsManager.homeURL + "stats/feedback", form);
        }
    }
}
