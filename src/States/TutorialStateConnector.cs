using Common.Managers.States.UI;
using UnityEngine;
using UnityEngine.UI;

namespace States
{
    /// <summary>
    /// Holds the tutorial's buttons and the callbacks that TutorialState assigns. This class adds
    /// no click listeners of its own.
    /// </summary>
    public class TutorialStateConnector : UIConnector
    {
        public delegate void OnStartButtonClicked();
        public delegate void OnSoundOnOffButtonClicked();
        public delegate void OnAchievementsButtonClicked();

        public Button startButton;
        public Button soundOnOffButton;
        public Button achievementsButton;
        public Button menuButton;

        public OnStartButtonClicked onStartButtonClicked;
        public OnSoundOnOffButtonClicked onSoundOnOffButtonClicked;
        public OnAchievementsButtonClicked onAchievementsButtonClicked;
    }
}
