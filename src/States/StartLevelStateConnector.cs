using Common.Managers.States.UI;
using UnityEngine;
using UnityEngine.UI;
using Gameplay;

namespace States
{
	/// <summary>
	/// Start level state connector.
	/// </summary>
	public class StartLevelStateConnector : UIConnector
	{
		public delegate void OnAchievementsButtonClicked();
		public delegate void OnBackToMapButtonClicked();
		public delegate void OnPlayButtonClicked();
		public delegate void OnRankingsButtonClicked();
		public delegate void OnSoundOnOffButtonClicked();

		/// <summary>
		/// The player score group.
		/// </summary>
		public ScoreGroupController playerScoreGroup;
		/// <summary>
		/// The best score group.
		/// </summary>
		public ScoreGroupController bestScoreGroup;
		/// <summary>
		/// The friend score group.
		/// </summary>
		public ScoreGroupController friendScoreGroup;
		/// <summary>
		/// The throbbler.
		/// </summary>
		public GameObject throbbler;
		/// <summary>
		/// The rankings button.
		/// </summary>
		public Button rankingsButton;
		/// <summary>
		/// The play button.
		/// </summary>
		public Button playButton;
		/// <summary>
		/// The back to map button.
		/// </summary>
		public Button backToMapButton;
		/// <summary>
		/// The sound on off button.
		/// </summary>
		public Button soundOnOffButton;
		/// <summary>
		/// The achievements button.
		/// </summary>
		public Button achievementsButton;

		/// <summary>
		/// The on back to map button clicked.
		/// </summary>
		public OnBackToMapButtonClicked onBackToMapButtonClicked;
		/// <summary>
		/// The on sound on off button clicked.
		/// </summary>
		public OnSoundOnOffButtonClicked onSoundOnOffButtonClicked;
		/// <summary>
		/// The on rankings button clicked.
		/// </summary>
		public OnRankingsButtonClicked onRankingsButtonClicked;
		/// <summary>
		/// The on play button clicked.
		/// </summary>
		public OnPlayButtonClicked onPlayButtonClicked;
		/// <summary>
		/// The on achievements button clicked.
		/// </summary>
		public OnAchievementsButtonClicked onAchievementsButtonClicked;

		/// <summary>
		/// Starting at long.MaxValue lets the first positive score always pass the lower-only check
		/// in SetPlayerScore.
		/// </summary>
		long lastPlayerScore = long.MaxValue;

		void Awake() {

			backToMapButton.onClick.AddListener(delegate() {
				if (onBackToMapButtonClicked != null) {
					onBackToMapButtonClicked();
				}
			});

			rankingsButton.onClick.AddListener(delegate() {
				if (onRankingsButtonClicked != null) {
					onRankingsButtonClicked();
				}
			});

			playButton.onClick.AddListener(delegate() {
				if (onPlayButtonClicked != null) {
					onPlayButtonClicked();
				}
			});

			soundOnOffButton.onClick.AddListener(delegate() {
				if (onSoundOnOffButtonClicked != null) {
					onSoundOnOffButtonClicked();
				}
			});

			achievementsButton.onClick.AddListener(delegate() {
				if (onAchievementsButtonClicked != null) {
					onAchievementsButtonClicked();
				}
			});
		}

		/// <summary>
		/// Sets the player score.
		/// </summary>
		/// <param name="score">Score.</param>
		public void SetPlayerScore(long score)
		{
			// Player score should only go down
			if (score < lastPlayerScore && score > 0) {
				playerScoreGroup.SetScore (score);

				// Any score that arrives hides the loading indicator, even if the other loads are
				// still pending.
				throbbler.SetActive(false);
				lastPlayerScore = score;
			}
		}

		/// <summary>
		/// Sets the best score.
		/// </summary>
		/// <param name="score">Score.</param>
		public void SetBestScore(long score)
		{
			// Best and friend scores are shown as they arrive without the positive or lower-only
			// checks used for the player score.
			bestScoreGroup.SetScore (score);
			throbbler.SetActive(false);
		}

		/// <summary>
		/// Sets the friend score.
		/// </summary>
		/// <param name="score">Score.</param>
		public void SetFriendScore(long score)
		{
			friendScoreGroup.SetScore(score);
			throbbler.SetActive(false);
		}

		/// <summary>
		/// Sets the score at group game object.
		/// </summary>
		/// <param name="go">Game object.</param>
		/// <param name="tex">Texture.</param>
		/// <param name="score">Score.</param>
		private void SetScore(GameObject go, Texture tex, long score)
		{
			// The group is activated before the texture and text are set; with a null texture only
			// the image child is hidden while the time text still shows.
			go.SetActive(true);
			var texObj = go.GetComponentInChildren<RawImage>(); // texture object
			// Set proper texture on object
			if (texObj != null)
			{
				if (tex != null)
				{
					texObj.gameObject.SetActive(true);
					texObj.texture = tex;
				}
				else
				{
					texObj.gameObject.SetActive(false);
				}
			}
			// Gets formatted time
			var formattedTime = RankingsHelper.FormatTime(RankingsHelper.ScoreToTime(score));
			go.GetComponentInChildren<Text>().text = formattedTime;
		}
	}
}
