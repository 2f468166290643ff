/*
 * Wires the success screen's buttons to public callbacks that a state assigns, and each listener
 * calls its callback only when one is set. Ranking mode shows or hides the points display and the
 * leaderboard button together, and SetPoints writes a formatted time into the points text. On
 * Start it hides one child, sets two labels through fixed child-index paths, and requests an
 * interstitial ad unless ads have been removed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace States
{
	public class SuccessStateConnector : Common.Managers.States.UI.UIConnector
	{
		public delegate void OnButtonClicked();

		public GameObject pointsGameObject;

		public Button backToMapButton;
		public Button leadershipsButton;
		public Button restartButton;
		public Button nextLevelButton;
		public Button soundOnOffButton;

		public Button achievementsButton;

		public OnButtonClicked onBackToMapButtonClicked;
		public OnButtonClicked onRankingButtonClicked;
		public OnButtonClicked onRestartButtonClicked;
		public OnButtonClicked onNextLevelButtonClicked;
		public OnButtonClicked onSoundOnOffButtonClicked;
		public OnButtonClicked onAchievementsButtonClicked;

		void Awake()
		{
			// Listeners are added once in Awake but read the callback fields at click time, so
			// callbacks assigned later still take effect.
			backToMapButton.onClick.AddListener(() => {
				if(onBackToMapButtonClicked != null)
					onBackToMapButtonClicked();
			});

			leadershipsButton.onClick.AddListener(() => {
				if(onRankingButtonClicked != null)
					onRankingButtonClicked();
			});

			restartButton.onClick.AddListener(() => {
				if(onRestartButtonClicked != null)
					onRestartButtonClicked();
			});

			nextLevelButton.onClick.AddListener(() => {
				Debug.Log("next level ------");
                // Only the next-level button ends the ad session before it forwards the click; the
                // other buttons just forward.
                AdUtils.finishSession();
				if(onNextLevelButtonClicked != null)
					onNextLevelButtonClicked();
			});

			soundOnOffButton.onClick.AddListener(() => {
				if(onSoundOnOffButtonClicked != null)
					onSoundOnOffButtonClicked();
			});

			achievementsButton.onClick.AddListener(() => {
				if(onAchievementsButtonClicked != null)
					onAchievementsButtonClicked();
			});
		}
		
		/// <summary>
		/// Non-ranking mode hides both the points display and the leaderboard button;
		/// SetRankingMode shows both again.
		/// </summary>
		public void SetNonRankingMode()
		{
			pointsGameObject.SetActive(false);
			leadershipsButton.gameObject.SetActive(false);
		}

		public void SetRankingMode()
		{
			pointsGameObject.SetActive(true);
			leadershipsButton.gameObject.SetActive(true);
		}

		public void SetPoints(float time)
		{
			string timeFormatted = Gameplay.RankingsHelper.FormatTime(time);

			// Writes to the first Text found on or under the points object.
			pointsGameObject.GetComponentInChildren<Text>().text = timeFormatted;
		}

		void Start () 
		{
			// These paths are fixed child indices, so reordering the prefab hierarchy relabels the
			// wrong element or makes GetChild throw.
			gameObject.transform.GetChild(4).gameObject.SetActive (false);
			gameObject.transform.GetChild (3).GetChild (0).GetChild (0).GetChild (0).GetComponent <Text> ().text = "成功";
			gameObject.transform.GetChild (3).GetChild (0).GetChild (3).GetChild (1).GetChild (0).GetComponent <Text> ().text = "继续";
            if(!AdUtils.getIsRemoveAd()){
                AdUtils.loadInterstitialAdBetweenScreens(gameObject.name);
            }

		}




		void onBackToMapButton()
		{
			if(onBackToMapButtonClicked != null)
				onBackToMapButtonClicked();
		}
		void onleaderboardButton()
		{
			if(onRankingButtonClicked != null)
				onRankingButtonClicked();
		}
		void onRestartButton()
		{
			if(onRestartButtonClicked != null)
				onRestartButtonClicked();
		}
		void onNextLevelButton()
		{
			Debug.Log("next level ------");
			if(onNextLevelButtonClicked != null)
				onNextLevelButtonClicked();
		}
		void onSoundButton()
		{
			if(onSoundOnOffButtonClicked != null)
				onSoundOnOffButtonClicked();
		}
		void onAchievements()
		{
			if(onAchievementsButtonClicked != null)
				onAchievementsButtonClicked();
		}
	}
}
