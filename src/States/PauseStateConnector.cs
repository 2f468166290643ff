/*
 * Connects the pause menu's widgets to the state that owns it. Awake loads the touch sensitivity
 * from GlobalConfig into the slider and shows it as a percentage equal to the value times five. It
 * also routes each button click to a delegate field that the controlling state assigns. Moving the
 * slider writes the value back to GlobalConfig and redraws the label. Every frame, Update hides
 * one child and rewrites several labels with fixed text, reaching each one through a path of child
 * indices.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using Common.Managers.States.UI;
using Common.Managers.Audio;
using Gameplay.Audio;

namespace States
{
	// PauseStateConnector

	public class PauseStateConnector : UIConnector
	{
		// Description:
		//     Represents delegate for button clicked events.
		public delegate void OnButtonClicked();

		// Description:
		//     Assign button reference ot it in editor.
		public Button quitButton;
		public Button restartButton;
        public Button returnButton;
        public Button soundOnOffButton;
        public Button achievementsButton;
		public Slider sensitivitySlider;
		public Text sensitivityText;

        /// <summary>
        /// These are set by the controlling state. The click lambdas read the field only when the
        /// click happens, so a handler can be assigned after Awake. While a field is null, clicking
        /// its button does nothing.
        /// </summary>
        public OnButtonClicked onQuitButtonClicked;
		public OnButtonClicked onRestartButtonClicked;
        public OnButtonClicked onReturnButtonClicked;
        public OnButtonClicked onSoundOnOffButtonClicked;
        public OnButtonClicked onAchievementsButtonClicked;

        void Awake()
        {
        	// The value is set before the onValueChanged listener is added further down, so
        	// loading it here never writes back to GlobalConfig.
        	sensitivitySlider.value = Gameplay.GlobalConfig.get.rotationSpeed;
        	// The label shows the value times five, so a value of 20 reads "100%".
        	sensitivityText.text = (sensitivitySlider.value * 5).ToString() + "%";

            quitButton.onClick.AddListener(() =>
            {
                if(onQuitButtonClicked != null)
                {
                    onQuitButtonClicked();
                }
            });
			restartButton.onClick.AddListener(() =>
            {
                if(onRestartButtonClicked != null)
                {
                    onRestartButtonClicked();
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
			// Stores the slider's current value into GlobalConfig first, then builds the label
			// from the stored value with the same times-five rule.
			sensitivitySlider.onValueChanged.AddListener((float x) => {
				Gameplay.GlobalConfig.get.rotationSpeed = sensitivitySlider.value;
				sensitivityText.text = (Gameplay.GlobalConfig.get.rotationSpeed * 5).ToString() + "%";
			});
        }


		void Update ()
		{
			// The label objects are found by child position, so reordering or removing children in
			// the hierarchy changes which objects are hit or throws. This runs every frame and
			// overrides any other text set on these labels.
			transform.GetChild (2).gameObject.SetActive (false);
			transform.GetChild (3).GetChild (0).GetChild (0).GetChild (1).GetComponent<Text> ().text = "游戏";
			transform.GetChild (3).GetChild (0).GetChild (0).GetChild (2).GetComponent<Text> ().text = "暂停";
			transform.GetChild (3).GetChild (0).GetChild (1).GetChild (0).GetComponent<Text> ().text = "退出";
			transform.GetChild (3).GetChild (0).GetChild (2).GetChild (0).GetComponent<Text> ().text = "重新开始";
			transform.GetChild (3).GetChild (0).GetChild (4).GetChild (0).GetComponent<Text> ().text = "继续";
			transform.GetChild (3).GetChild (0).GetChild (3).GetComponent<Text> ().text = "触摸灵敏度";
		}
    }
}
