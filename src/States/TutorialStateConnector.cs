/*
 * Connects the tutorial buttons to per-button callback delegates. At start it relabels the
 * tutorial panel through fixed child paths and hides one child.
 */
using Common.Managers.States.UI;
using UnityEngine;
using UnityEngine.UI;

namespace States
{
    /// <summary>
    /// Holds the tutorial's buttons and the callbacks that TutorialState assigns; its listeners
    /// forward each click to them.
    /// </summary>
    public class TutorialStateConnector : UIConnector
    {
        /// <summary>
        /// Each button has its own parameterless delegate type, even though all three share the
        /// same signature.
        /// </summary>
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

        private void Awake()
        {
            // Listeners are attached in Awake and check for null at click time, so a click before
            // TutorialState assigns a callback does nothing.
            soundOnOffButton.onClick.AddListener(
                delegate
                {
                    if (onSoundOnOffButtonClicked != null)
                    {
                        onSoundOnOffButtonClicked();
                    }
                }
            );
            startButton.onClick.AddListener(
                delegate
                {
                    if (onStartButtonClicked != null)
                    {
                        onStartButtonClicked();
                    }
                }
            );

            achievementsButton.onClick.AddListener(
                delegate
                {
                    if (onAchievementsButtonClicked != null)
                    {
                        onAchievementsButtonClicked();
                    }
                }
            );
        }

        void Start()
        {
            // All of these labels sit under child 4, and the paths assume a fixed prefab layout; a
            // changed index makes GetChild throw or changes the wrong Text.
            transform.GetChild(4).GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "如何操作";
            transform.GetChild(4).GetChild(0).GetChild(1).GetChild(0).GetChild(1).GetComponent<Text>().text =
                "如何瞄准";
            transform.GetChild(4).GetChild(0).GetChild(1).GetChild(1).GetChild(1).GetComponent<Text>().text = "移动瞄准目标";
            transform.GetChild(4).GetChild(0).GetChild(1).GetChild(2).GetChild(1).GetComponent<Text>().text = "松开并开枪";
            // The start button label lives under the third child of the same panel.
            transform.GetChild(4).GetChild(0).GetChild(2).GetChild(0).GetChild(0).GetComponent<Text>().text = "开始";
            // Hides child 5, a sibling of the label panel.
            transform.GetChild(5).gameObject.SetActive(false);
        }
    }
}
