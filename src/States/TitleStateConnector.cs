/*
 * Wires the title screen's buttons to callbacks that TitleState assigns, and each listener calls
 * its callback only when one is set. Start hides several children by fixed indices. Update
 * rewrites the start label every frame and forwards the Escape key to the back callback.
 */
using UnityEngine;
using Common.Managers.States.UI;
using UnityEngine.UI;
using Gameplay.Audio;
using Common.Managers;

namespace States {
	public class TitleStateConnector : UIConnector
	{
		public delegate void OnButtonClicked();
		
		public Button soundOnOffButton;
		public Button startButton;
		public GameObject seeOtherGamesGO;
		public Button seeOtherGamesButton;
		public Button wwwButton;
		public Button achievementsButton;
		public Button adTestsButton;
		
		public OnButtonClicked onSoundOnOffButtonClicked;
		public OnButtonClicked onStartButtonClicked;
		public OnButtonClicked onSeeOtherGamesButtonClicked;
		public OnButtonClicked onAdTestsButtonClicked;
		public OnButtonClicked onAchievementsButtonClicked;
		public OnButtonClicked onBackButtonClicked;
		
		/// <summary>
		/// onBackButtonClicked gets no button listener here; only Escape in Update raises it.
		/// </summary>
		void Awake()
		{
			soundOnOffButton.onClick.AddListener(() => {
				if(onSoundOnOffButtonClicked != null)
					onSoundOnOffButtonClicked();
			});

			startButton.onClick.AddListener(() => {
				if(onStartButtonClicked != null)
					onStartButtonClicked();
			});

			seeOtherGamesButton.onClick.AddListener(() => {
				if(onSeeOtherGamesButtonClicked != null)
					onSeeOtherGamesButtonClicked();
			});

			// The ad tests listener stays registered even while TitleState hides the button.
			adTestsButton.onClick.AddListener(() => {
				if(onAdTestsButtonClicked != null)
					onAdTestsButtonClicked();
			});

			achievementsButton.onClick.AddListener(() => {
				if(onAchievementsButtonClicked != null)
					onAchievementsButtonClicked();
			});

		}


		void Start () 
		{
			// These child indices follow the prefab's fixed hierarchy, and any reordering hides
			// the wrong elements.
			gameObject.transform.GetChild (3).gameObject.SetActive (false);
			gameObject.transform.GetChild (1).GetChild (0).GetChild (3).gameObject.SetActive (false);
			gameObject.transform.GetChild (1).GetChild (0).GetChild (2).gameObject.SetActive (false);
			gameObject.transform.GetChild (1).GetChild (0).GetChild (1).gameObject.SetActive (false);
			gameObject.transform.GetChild (1).GetChild (0).GetChild (5).gameObject.SetActive (false);

		}



		void Update () 
		{
			// The label is reassigned every frame rather than once, so it overwrites any other
			// text written to it.
			gameObject.transform.GetChild (1).GetChild (0).GetChild (0).GetChild (0).GetChild (0).GetComponent <Text>().text = "开始";

			// Unity reports the Android back key as Escape; back on the title screen goes to the
			// state, which quits the game, asking for a rating first when one is due.
			if (Input.GetKeyDown (KeyCode.Escape)) {
				Debug.Log ("back buttone clicked: "+gameObject.name);
				// When no callback is assigned, Escape is only logged.
				if(onBackButtonClicked != null)
					onBackButtonClicked();
			}
		}
	} 
}
