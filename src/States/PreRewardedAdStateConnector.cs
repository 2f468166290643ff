/*
 * Holds the skip-level dialog's buttons and its waiting overlay. Awake checks that three of the
 * references are assigned, then routes each button click to a delegate field that
 * PreRewardedAdState fills in. Start hides one child and sets the dialog's labels to fixed text,
 * reaching each label through a path of child indices.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using Common.Managers.States.UI;

namespace States
{
    // PreRewardedAdStateConnector.
    public class PreRewardedAdStateConnector : UIConnector
    {
        // Description:
        //     Represents OK button click callback delegate
        public delegate void OnOKButtonClicked();

        // Description:
        //     Represents return button click callback delegate
        public delegate void OnReturnButtonClicked();

        // Description:
        //     Represents sound toggle button click callback delegate
        public delegate void OnSoundOnOffButtonClicked();

        // Description:
        //     Represents achievements button click callback delegate
        public delegate void OnAchievementsButtonClicked();

        // Description:
        //     Assign button references to in editor.
        public Button returnButton;
        public Button soundOnOffButton;
        public Button okButton;
        public Button achievementsButton;
        /// <summary>
        /// Shown by PreRewardedAdState while it waits for an ad result, and hidden again on
        /// success, failure or timeout.
        /// </summary>
        public GameObject waitingOverlayGameObject;

        // Description:
        //     Assign references to callbacks from controlling class.
        public OnOKButtonClicked onOKButtonClicked;
        /// <summary>
        /// Each lambda reads its field at click time, so these can be set after Awake. While a
        /// field is null, its click is ignored.
        /// </summary>
        public OnReturnButtonClicked onReturnButtonClicked;
        public OnSoundOnOffButtonClicked onSoundOnOffButtonClicked;
        public OnAchievementsButtonClicked onAchievementsButtonClicked;

        void Awake ()
        {
            // Checks the return, sound and OK references before any listeners are attached.
            AssertNotNull(new Object[] { returnButton, soundOnOffButton, okButton });
            okButton.onClick.AddListener(() =>
            {
                if(onOKButtonClicked != null)
                {
                    onOKButtonClicked();
                }
            });
            returnButton.onClick.AddListener(() =>
            {
                if(onReturnButtonClicked != null)
                {
                    onReturnButtonClicked();
                }
            });
            soundOnOffButton.onClick.AddListener(() =>
            {
                if(onSoundOnOffButtonClicked != null)
                {
                    onSoundOnOffButtonClicked();
                }
            });
            achievementsButton.onClick.AddListener(() =>
            {
                if(onAchievementsButtonClicked != null)
                {
                    onAchievementsButtonClicked();
                }
            });
        }

		void Start () {
			// Relies on the order of children in the hierarchy. Moving or removing a child changes
			// which objects are hidden or relabelled, or throws.
			transform.GetChild (5).gameObject.SetActive (false);
			transform.GetChild (4).GetChild (0).GetChild (0).GetChild (0).GetComponent<Text> ().text = "跳过关卡";
			transform.GetChild (4).GetChild (0).GetChild (1).GetComponent<Text> ().text = "观看一段视频广告来跳过这个关卡"
				+ "\n\n你一天只能跳过一次关卡";
			transform.GetChild (4).GetChild (0).GetChild (2).GetChild (0).GetChild (0).GetComponent<Text> ().text = "好";
		}
    }
}
