/*
 * Carries a level config into a pre-level screen state. On start the state wires the connector's
 * buttons and plays the intro sound. It then shows the player score stored in PlayerPrefs and
 * requests the player, best-friend and best overall scores from the social platform for the
 * level's ranking. Play pops this state and sets LoadSceneryState with the same config; back to
 * map only pops it.
 */
using Common.Managers;
using Common.Managers.Audio;
using Gameplay;
using Gameplay.Audio;
using UnityEngine;

namespace States
{
	public class StartLevelStateStartParameter : Common.Managers.States.StartParameter
	{
		public LevelConfig levelConfig;
	}

	/// <summary>
	/// Start level state.
	/// </summary>
	public class StartLevelState : ArcheryUIState<StartLevelStateConnector>
	{
		/// <summary>
		/// The on start sound config.
		/// </summary>
		public Sound onStartSoundConfig;
		/// <summary>
		/// The level config.
		/// </summary>
		LevelConfig levelConfig;
		/// <summary>
		/// The social manager.
		/// </summary>
		SocialPlatformManager socialManager;
		/// <summary>
		/// The ranking identifier.
		/// </summary>
		string rankingId;

		/// <summary>
		/// Starts the state.
		/// </summary>
		/// <param name="parameter">Parameter.</param>
		public override void StartState(Common.Managers.States.StartParameter parameter)
		{
			base.StartState(parameter);
			// The parameter must be a StartLevelStateStartParameter, because its levelConfig is
			// read at once.
			var startParameter = parameter as StartLevelStateStartParameter;
			levelConfig = startParameter.levelConfig;

			// Setup listeners
			connector.onRankingsButtonClicked = OnRanking;
			connector.onPlayButtonClicked = OnPlay;
			connector.onBackToMapButtonClicked = OnBackToMap;
			connector.onSoundOnOffButtonClicked = Manager.Get<Gameplay.Audio.MixersManager>().SwapMainMute;
			connector.onAchievementsButtonClicked = Social.ShowAchievementsUI;

			// Enable initial clip
			onStartSoundConfig.Play();

			// Setup ranking information
			socialManager = Manager.Get<SocialPlatformManager>();
			// One ranking id serves the three score requests, and the same id is the PlayerPrefs
			// key in GetPlayerScoreFromPrefs.
			rankingId = RankingsIdentifiers.RankingIdForLevelNo(levelConfig.levelNo);

			// Load player score from PlayerPrefs
			long prefsPlayerScore = GetPlayerScoreFromPrefs();
			Debug.Log("Prefs player score: " + prefsPlayerScore);
			// Shows the cached score before any download. The connector accepts only positive
			// scores lower than the last one it showed, so a later callback replaces it only with
			// a lower value.
			connector.SetPlayerScore(prefsPlayerScore);

			// Load player score
			socialManager.social.LoadPlayerScore(rankingId, delegate(UnityEngine.SocialPlatforms.IScore score)
			{
				long playerScore = score.value;
				Debug.Log("Downloaded player score: " + playerScore);
				connector.SetPlayerScore(playerScore);
			});

			// Load best friend score
			socialManager.social.LoadBestFriendScore(rankingId, delegate(UnityEngine.SocialPlatforms.IScore score)
			{
				long friendScore = score.value;
				connector.SetFriendScore(friendScore);
			});

			// Load best overall score
			socialManager.social.LoadBestScore(rankingId, delegate(UnityEngine.SocialPlatforms.IScore score)
			{
				long bestScore = score.value;
				connector.SetBestScore(bestScore);
			});
		}

		private long GetPlayerScoreFromPrefs() {
			var currentScoreForLevelKey = RankingsIdentifiers.RankingIdForLevelNo(levelConfig.levelNo);
			// The stored float is scaled by 1000 and rounded. For example, 12.3456 becomes 12345.6
			// and then 12346.
			return (long)Mathf.Round(PlayerPrefs.GetFloat(currentScoreForLevelKey, 0) * 1000F);
		}

		void OnRanking()
		{
			var rankingId = RankingsIdentifiers.RankingIdForLevelNo(levelConfig.levelNo);
			socialManager.social.ShowRanking(rankingId);
		}

		void OnPlay()
		{
			// Pops this state before setting the scenery-loading state with the same level config.
			Manager.Get<StateMachineManager>().PopState();
			Manager.Get<StateMachineManager>().SetState<LoadSceneryState>(new LoadSceneryStateStartParameter()
				{
					levelConfig = levelConfig
				});
		}

		void OnBackToMap()
		{
			Manager.Get<StateMachineManager>().PopState();
		}
	}
}
