using Common.Managers;
using Common.Managers.Audio;
using Common.Managers.States;
using Gameplay;
using Gameplay.Audio;
using Gameplay.Rules;
using UnityEngine;
using UnityEngine.UI;
using Common.Waterfall;

namespace States
{
	public class SuccessStateStartParameter : Common.Managers.States.StartParameter
	{
		/// <summary>
		/// The level config.
		/// </summary>
		public LevelConfig levelConfig;
		/// <summary>
		/// The stats.
		/// </summary>
		public Stats stats;
		/// <summary>
		/// Indicates if it's a ranking play.
		/// </summary>
		public bool rankingPlay;
	}

	/// <summary>
	/// Success state.
	/// </summary>
	public class SuccessState : ArcheryUIState<SuccessStateConnector>
	{
		/// <summary>
		/// The game sound.
		/// </summary>
		public GameSound gameSound;
		/// <summary>
		/// The on start sound config.
		/// </summary>
		public Sound onStartSoundConfig;
		/// <summary>
		/// The start parameter.
		/// </summary>
		SuccessStateStartParameter startParameter;
		/// <summary>
		/// The time of the interstitial ad.
		/// </summary>
		float showAdOn = float.MaxValue;

		/// <summary>
		/// If state has background overlay
		/// </summary>
		override protected bool hasBackgroundOverlay { get { return false; } }
		/// <summary>
		/// Should autmaotically show ads
		/// </summary>
		override protected bool autoShowAds { get { return false; } }

		/// <summary>
		/// Start the specified parameter.
		/// </summary>
		/// <param name="parameter">Parameter.</param>
		public override void StartState(Common.Managers.States.StartParameter parameter)
		{
			base.StartState(parameter);

			startParameter = parameter as SuccessStateStartParameter;

			// Setup listeners
			connector.onSoundOnOffButtonClicked = Manager.Get<MixersManager>().SwapMainMute;
			connector.onRankingButtonClicked = OnRanking;
			connector.onNextLevelButtonClicked = OnNextLevel;
			connector.onRestartButtonClicked = OnRestart;
			connector.onBackToMapButtonClicked = OnBackToMap;
			connector.onAchievementsButtonClicked = Social.ShowAchievementsUI;

			// Setup options for ranking or non ranking play
			if (startParameter.rankingPlay)
			{
				connector.SetRankingMode();
				// Passed time is rounded up, so 12.1 seconds shows as 13 points.
				connector.SetPoints(Mathf.CeilToInt(startParameter.stats.passedTime));
			}
			else
			{
				connector.SetNonRankingMode();
			}

			// Enable initial clip
			onStartSoundConfig.clip = Manager.Get<ClipsManager>().GetClipFor(gameSound);
			onStartSoundConfig.Play();

			// If needed, show an ad 
			if (Manager.Get<ModelManager>().levelBasedAdRequirements.HasToShowAdForContext(
				AdsContext.StateToStringId(this),
				Manager.Get<LevelsManager>().levelsFinished,
				startParameter.levelConfig.levelNo + 1))
			{
				// The ad is delayed by about one second of real time, so it still fires while the
				// game is paused; UpdateState shows it.
				showAdOn = Time.realtimeSinceStartup + 1;
			}

			// Start music if none playing
			if (!Manager.Get<MusicManager>().IsPlaying())
			{
				Manager.Get<MusicManager>().Play();
			}

			Common.Crosspromo.CrosspromoManager crosspromo = Manager.Get<Common.Crosspromo.CrosspromoManager>();
			crosspromo.TryToShowIconAt(Manager.Get<CanvasManager>().canvas, this, new Vector2(1, 0.5f));
		}

		public override void UpdateState() {
			base.UpdateState ();

			// Update show ad timer
			if (Time.realtimeSinceStartup > showAdOn)
			{
				var tagAd  = AdsContext.StateToStringId(this).ToTitleCase();
				AdWaterfall.get.ShowInterstitialAd(tagAd);
				// Resetting to float.MaxValue makes the ad show only once for each time this state
				// starts.
				showAdOn = float.MaxValue;
			}
		}

		/// <summary>
		/// Pushes next level's state
		/// </summary>
		void OnNextLevel()
		{
			var nextConfig = Manager.Get<LevelsManager>().GetConfigWithNo(startParameter.levelConfig.levelNo + 1);
			GotoLevel(nextConfig);
		}

		/// <summary>
		/// Goto the next level
		/// </summary>
		/// <param name="nextConfig">Next config.</param>
		void GotoLevel(LevelConfig nextConfig)
		{
			// If can't find another level, go back to map
			if (nextConfig == null)
			{
				// With no next level the player goes back to the map, but the shop below is still
				// pushed on top.
				Manager.Get<StateMachineManager>().SetState<ChooseLevelState>();
			}
			else
			{
				// Verifica se o ranking precisa ser usado
				bool rankingInLevel = RankingsIdentifiers.RankingsEnabledForLevelNo(nextConfig.levelNo);

				// Levels with rankings go through the start-level screen, which is pushed so its
				// Play and Back buttons can pop it; other levels load their scenery directly.
				if (rankingInLevel)
					Manager.Get<StateMachineManager>().PushState<StartLevelState>(new StartLevelStateStartParameter
						{
							levelConfig = nextConfig
						});
				else
				{
					Manager.Get<StateMachineManager>().SetState<LoadSceneryState>(new LoadSceneryStateStartParameter
						{
							levelConfig = nextConfig
						});
				}
			}

			// The shop is pushed last, so it appears above whichever state was set or pushed just
			// before.
			Manager.Get<StateMachineManager>().PushState<ShopState>(new ShopStateStartParameter{
				showReturnButton = false,
				autoEquipWeap = true
			});
		}

		/// <summary>
		/// Restarts the level.
		/// </summary>
		void OnRestart()
		{
			Manager.Get<StateMachineManager>().SetState<LoadSceneryState>(new LoadSceneryStateStartParameter
				{ 
					levelConfig = startParameter.levelConfig
				});
		}

		/// <summary>
		/// Backs to map.
		/// </summary>
		void OnBackToMap()
		{
			Manager.Get<StateMachineManager>().SetState<ChooseLevelState>();
		}

		/// <summary>
		/// Opens a ranking popup
		/// </summary>
		void OnRanking()
		{
			var rankingId = RankingsIdentifiers.RankingIdForLevelNo(startParameter.levelConfig.levelNo);
			Manager.Get<SocialPlatformManager>().social.ShowRanking(rankingId);
		}
	}
}
