/*
 * Reports game events to a stats server by posting small HTTP forms from Unity coroutines. Every
 * tracking method builds the same base form through CreateCommonWWWForm and adds its own fields.
 * It then posts the form to the stored base URL plus a "stats/..." path and yields the request, so
 * a caller running it as a coroutine waits until it finishes. No response body or error is ever
 * read. OnInit is the one method that chains others: it sends a registration event once per saved
 * preferences and then a login event, running both through a MonoBehaviour because this class is
 * not one.
 */
using System.Collections;
using UnityEngine;

namespace Common.Connection
{
    public class Stats
    {
        /// <summary>
        /// PlayerPrefs key whose presence alone marks the device as registered; the value stored
        /// under it is never read here.
        /// </summary>
        private const string REGISTRATION_TS = "registrationTs";

        private string gamename;
        /// <summary>
        /// Every path is added to this by plain concatenation, so it must end with a slash. A base
        /// ending in "/api/" gives ".../api/stats/login", while one ending in "/api" gives
        /// ".../apistats/login".
        /// </summary>
        private string homeURL;
        public Stats(string gamename, string homeURL)
        {
            this.gamename = gamename;
            this.homeURL = homeURL;
        }

        /// <summary>
        /// Holds the fields shared by every event; callers add event-specific fields to the
        /// returned form before posting. The platform is fixed to "android" on any device, and the
        /// player is identified by the device's unique identifier rather than by an account.
        /// </summary>
        public WWWForm CreateCommonWWWForm()
        {
            WWWForm wForm = new WWWForm();
            wForm.AddField("platform", "android");
            wForm.AddField("gamename", gamename);
            wForm.AddField("playerId", SystemInfo.deviceUniqueIdentifier);
            return wForm;
        }

        /// <summary>
        /// Private, so it is only reached through OnInit. Like every method here, the body is an
        /// iterator, and nothing is sent until it is enumerated, typically by StartCoroutine.
        /// Calling it and dropping the result sends nothing.
        /// </summary>
        IEnumerator TrackLogin()
        {
            WWWForm wForm = CreateCommonWWWForm();
            WWW www = new WWW(homeURL + "stats/login", wForm);
            // Yielding the WWW suspends the coroutine until the request is done, whether it
            // succeeded or failed.
            yield return www;
        }

        IEnumerator TrackRegistration()
        {
            WWWForm wForm = CreateCommonWWWForm();
            WWW www = new WWW(homeURL + "stats/registration", wForm);
            yield return www;
        }

        /// <summary>
        /// Must itself be started as a coroutine. coroutinesProvider runs the nested requests and
        /// bounds their lifetime, since Unity stops a MonoBehaviour's coroutines when it is
        /// destroyed or deactivated.
        /// </summary>
        public IEnumerator OnInit(MonoBehaviour coroutinesProvider)
        {
            if (!PlayerPrefs.HasKey(REGISTRATION_TS))
            {
                // The key is written before the registration request is sent. A later launch
                // therefore skips registration even if this request failed; only clearing the
                // saved preferences makes it send again.
                PlayerPrefs.SetInt(REGISTRATION_TS, Common.Util.now());
                // Waiting here keeps registration ahead of login on the first run; later runs send
                // only login.
                yield return coroutinesProvider.StartCoroutine(TrackRegistration());
            }
            yield return coroutinesProvider.StartCoroutine(TrackLogin());
        }

        public IEnumerator TrackSeeOtherGamesClicked()
        {
            WWWForm wForm = CreateCommonWWWForm();
            WWW www = new WWW(homeURL + "stats/clickedSeeOtherGames", wForm);
            yield return www;
        }

        /// <summary>
        /// stepnumber goes through the int overload of AddField, which posts the number's text just
        /// as the ToString calls elsewhere do.
        /// </summary>
        public IEnumerator TrackWaterfallStepTried(string stepid, int stepNumber, string type)
        {
            WWWForm wForm = CreateCommonWWWForm();
            wForm.AddField("stepid", stepid);
            wForm.AddField("stepnumber", stepNumber);
            wForm.AddField("steptype", type);
            WWW www = new WWW(homeURL + "stats/waterfallStepTried", wForm);
            // Logged when the request is created and before it completes, so this line does not
            // show that the tracking reached the server.
            Debug.Log("Trying to track stepid: " + stepid);
            yield return www;
        }

        public IEnumerator TrackAdShown()
        {
            WWWForm wForm = CreateCommonWWWForm();
            WWW www = new WWW(homeURL + "stats/shownAd", wForm);
            yield return www;
        }

        public IEnumerator TrackAdShownWithReason(string reason)
        {
            WWWForm wForm = CreateCommonWWWForm();
            wForm.AddField("adReason", reason);
            WWW www = new WWW(homeURL + "stats/shownAdWithReason", wForm);
            yield return www;
        }

        /// <summary>
        /// Sends the same stepid field as the time-based variant below; only the path tells the
        /// server how success was detected.
        /// </summary>
        public IEnumerator TrackAdShownSuccessBasedOnCallbacks(string stepid)
        {
            WWWForm wForm = CreateCommonWWWForm();
            wForm.AddField("stepid", stepid);
            WWW www = new WWW(homeURL + "stats/shownAdSuccessFromCallback", wForm);
            yield return www;
        }

        public IEnumerator TrackAdShownSuccessBasedOnTime(string stepid)
        {
            WWWForm wForm = CreateCommonWWWForm();
            wForm.AddField("stepid", stepid);
            WWW www = new WWW(homeURL + "stats/shownAdSuccessFromTime", wForm);
            yield return www;
        }

        public IEnumerator TrackAdClicked()
        {
            WWWForm wForm = CreateCommonWWWForm();
            WWW www = new WWW(homeURL + "stats/clickedAd", wForm);
            yield return www;
        }

        public IEnumerator TrackRewardedAdShown()
        {
            WWWForm wForm = CreateCommonWWWForm();
            WWW www = new WWW(homeURL + "stats/rewardedAdShown", wForm);
            yield return www;
        }

        public IEnumerator TrackQuestStarted(int questNo)
        {
            WWWForm wForm = CreateCommonWWWForm();
            // ToString and the int overload of AddField give the same field text, e.g. quest 3
            // posts "3".
            wForm.AddField("quest", questNo.ToString());
            WWW www = new WWW(homeURL + "stats/questStarted", wForm);
            yield return www;
        }

        public IEnumerator TrackQuestCompleted(int questNo)
        {
            WWWForm wForm = CreateCommonWWWForm();
            wForm.AddField("quest", questNo.ToString());
            WWW www = new WWW(homeURL + "stats/questCompleted", wForm);
            yield return www;
        }

        public IEnumerator TrackQuestCompletedWithStars(int questNo, int stars)
        {
            WWWForm wForm = CreateCommonWWWForm();
            wForm.AddField("quest", questNo.ToString());
            wForm.AddField("stars", stars.ToString());
            WWW www = new WWW(homeURL + "stats/questCompletedWithStars", wForm);
            yield return www;
        }

        /// <summary>
        /// Sends exactly the fields of TrackQuestCompletedWithStars. The client does no
        /// deduplication, so only the path differs.
        /// </summary>
        public IEnumerator TrackQuestCompletedWithStarsUnique(int questNo, int stars)
        {
            WWWForm wForm = CreateCommonWWWForm();
            wForm.AddField("quest", questNo.ToString());
            wForm.AddField("stars", stars.ToString());
            WWW www = new WWW(homeURL + "stats/questCompletedWithStarsUnique", wForm);
            yield return www;
        }

        /// <summary>
        /// count is posted as given, including zero or negative values; nothing is checked here.
        /// </summary>
        public IEnumerator TrackErrorsOccurred(int count)
        {
            WWWForm wForm = CreateCommonWWWForm();
            wForm.AddField("count", count.ToString());
            WWW www = new WWW(homeURL + "stats/errorsOccurred", wForm);
            yield return www;
        }

        public IEnumerator TrackNotificationsAccepted()
        {
            WWWForm wForm = CreateCommonWWWForm();
            WWW www = new WWW(homeURL + "stats/notificationsAccepted", wForm);
            yield return www;
        }

        public IEnumerator TrackNotificationOpened(string type)
        {
            WWWForm wForm = CreateCommonWWWForm();
            wForm.AddField("notificationtype", type);
            WWW www = new WWW(homeURL + "stats/notificationOpened", wForm);
            yield return www;
        }

        /// <summary>
        /// Builds the same form as TrackNotificationOpened apart from the path; nothing here limits
        /// it to one call.
        /// </summary>
        public IEnumerator TrackNotificationOpenedUnique(string type)
        {
            WWWForm wForm = CreateCommonWWWForm();
            wForm.AddField("notificationtype", type);
            WWW www = new WWW(homeURL + "stats/notificationOpenedUnique", wForm);
            yield return www;
        }

        public IEnumerator TrackItemBought(string itemId, int count)
        {
            WWWForm wForm = CreateCommonWWWForm();
            wForm.AddField("itemid", itemId);
            wForm.AddField("count", count.ToString());
            WWW www = new WWW(homeURL + "stats/itemBought", wForm);
            yield return www;
        }

        public IEnumerator TrackRemoveAdsClicked()
        {
            WWWForm wForm = CreateCommonWWWForm();
            WWW www = new WWW(homeURL + "stats/clickedRemoveAds", wForm);
            yield return www;
        }

        public IEnumerator TrackCrosspromoShown()
        {
            WWWForm wForm = CreateCommonWWWForm();
            WWW www = new WWW(homeURL + "stats/crosspromoShown", wForm);
            yield return www;
        }

        public IEnumerator TrackCrosspromoClicked()
        {
            WWWForm wForm = CreateCommonWWWForm();
            WWW www = new WWW(homeURL + "stats/crosspromoClicked", wForm);
            yield return www;
        }

        /// <summary>
        /// Uses the same productId field as TrackPaymentSuccess. Nothing here links the two calls
        /// beyond that value.
        /// </summary>
        public IEnumerator TrackPaymentInit(string productId)
        {
            WWWForm wForm = CreateCommonWWWForm();
            wForm.AddField("productId", productId);
            WWW www = new WWW(homeURL + "stats/paymentInit", wForm);
            yield return www;
        }

        public IEnumerator TrackPaymentSuccess(string productId)
        {
            WWWForm wForm = CreateCommonWWWForm();
            wForm.AddField("productId", productId);
            WWW www = new WWW(homeURL + "stats/paymentSuccess", wForm);
            yield return www;
        }

        public IEnumerator TrackAdditionalButtonClicked(int buttonNo)
        {
            WWWForm wForm = CreateCommonWWWForm();
            wForm.AddField("buttonNo", buttonNo);
            WWW www = new WWW(homeURL + "stats/additionalButtonClicked", wForm);
            yield return www;
        }

		/// <summary>
		/// Posts an int field named "count", the same name TrackErrorsOccurred and TrackItemBought
		/// use, so the path alone separates them.
		/// </summary>
		public IEnumerator TrackXCraftBlocksPlaced(int count)
		{
			WWWForm wForm = CreateCommonWWWForm();
			wForm.AddField("count", count);
			WWW www = new WWW(homeURL + "stats/xcraftBlocksPlaced", wForm);
			yield return www;
		}

		public IEnumerator TrackChatbotLaunched()
		{
			WWWForm wForm = CreateCommonWWWForm();
			WWW www = new WWW(homeURL + "stats/chatbotLaunched", wForm);
			yield return www;
		}

		public IEnumerator TrackChatbotMessageSend()
		{
			WWWForm wForm = CreateCommonWWWForm();
			WWW www = new WWW(homeURL + "stats/chatbotMessageSend", wForm);
			yield return www;
		}

        public IEnumerator TrackPing()
        {
            WWWForm wForm = CreateCommonWWWForm();
            WWW www = new WWW(homeURL + "stats/ping", wForm);
            yield return www;
            // Runs after the request finishes, whether it succeeded or failed, so it marks
            // completion rather than delivery. By contrast, the log in TrackWaterfallStepTried is
            // written before waiting.
            Debug.Log("pinged");
        }

        public IEnumerator TrackShareClicked()
        {
            WWWForm wForm = CreateCommonWWWForm();
            WWW www = new WWW(homeURL + "stats/shareClicked", wForm);
            yield return www;
        }

        /// <summary>
        /// category is sent as a bare number; no mapping to names happens here.
        /// </summary>
        public IEnumerator TrackDrawingStarted(int category)
        {
            WWWForm wForm = CreateCommonWWWForm();
            wForm.AddField("category", category);
            WWW www = new WWW(homeURL + "stats/drawingStarted", wForm);
            yield return www;
        }
    }
}
