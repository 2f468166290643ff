/*
 * Runs the weapon shop screen, where each weapon unlocks once the rewarded-ad count saved in
 * PlayerPrefs reaches that weapon's price. Awake loads the prices from ModelManager first, because
 * the button refresh and every click handler read them. Clicking a weapon either raises
 * onWatchAdsButtonClicked while the count is too low, or equips it through SetButtonsStatus.
 * Equipping writes the level and its aiming tuning into GlobalConfig, redraws the buttons and
 * saves the level under "WeaponLevel", which AutoEquipLastWeapon reads back. Start fills labels
 * through fixed child paths, and Update shows or hides three weapon panels each frame.
 */
using Common.Managers;
using Common.Managers.States.UI;
using Gameplay;
using UnityEngine;
using UnityEngine.UI;


namespace States
{
	/// <summary>
	/// Shop state connector.
	/// - each weapon is unlocked by watching a number of rewarded ads.
	/// </summary>
	public class ShopStateConnector : UIConnector
	{
		public delegate void OnButtonClicked();

		public Button returnButton;
		public Button playButton;
		/// <summary>
		/// weaponButton, alternativeWeaponButton, currentOverlay and watchAdsButton are parallel
		/// arrays: index i is weapon level i + 1. Awake wires four entries of each array, so each
		/// needs at least four.
		/// </summary>
		public Button[] weaponButton;
		public Button[] alternativeWeaponButton;
		public GameObject[] currentOverlay;
		public Button[] overlayLockedButton;
		public GameObject[] watchAdsButton;
		/// <summary>
		/// The three sprites mark a locked weapon, the equipped weapon, and an unlocked weapon that
		/// is not equipped.
		/// </summary>
		public Sprite buttonLocked;
		public Sprite buttonCurrent;
		public Sprite buttonEquip;
		/// <summary>
		/// Read only by UpdatePlayButton, so changing it has no visible effect until Awake or the
		/// next equip.
		/// </summary>
		public bool showPlayButton;
		public bool autoEquip = true;
		/// <summary>
		/// Invoked by both the return button and the play button.
		/// </summary>
		public OnButtonClicked onReturnButtonClicked;
		public OnButtonClicked onWatchAdsButtonClicked;
		public GameObject waitingOverlayGameObject;


		// Represents the index, weapon level and the requirement
		private int[] weaponPrices;

		/// <summary>
		/// Read from PlayerPrefs on every access, with 0 when the key is absent, so ads counted
		/// elsewhere count on the next click without a refresh.
		/// </summary>
		private int numberOfWatchedAds
		{
			get
			{
				// Recupera o número de ads assistidos
				return PlayerPrefs.GetInt("NumberOfWatchedAds", 0);
			}
		}
		/// <summary>
		/// Loads prices, updates locked buttons and sets up listeners.
		/// </summary>
		void Awake()
		{
			// Garante que chamamos esse método, para certificar que carregou todos os preços
			LoadWeaponPrices();
			// Trata todos os botoes bloqueados a desbloquear os que foram possíveis
			UpdateLockedButtons();

			// Adiciona listener do botão de retorno
			returnButton.onClick.AddListener(delegate()
			{
				if (onReturnButtonClicked != null)
				{
					onReturnButtonClicked.Invoke();
				}
			});
			// Shares onReturnButtonClicked with the return button, so play and return lead to the
			// same callback.
			playButton.onClick.AddListener(delegate()
			{
				Debug.Log("Bat dau 2");

				if (onReturnButtonClicked != null)
				{
					onReturnButtonClicked.Invoke();
				}
			});

			// Trata o evento de clicar em uma Arma
			UnityEngine.Events.UnityAction weaponButtonAction1 = delegate()
			{

				// Example: with a price of 3 and 2 watched ads, 2 < 3 asks for more ads; once 3
				// ads are watched, the weapon at index 0 is equipped.
				if (numberOfWatchedAds < weaponPrices[0])
				{
					
					onWatchAdsButtonClicked.Invoke();
					return;
				}
				SetButtonsStatus(0);
			};
			UnityEngine.Events.UnityAction weaponButtonAction2 = delegate()
			{
				if (numberOfWatchedAds < weaponPrices[1])
				{
					onWatchAdsButtonClicked.Invoke();
					return;
				}
				SetButtonsStatus(1);
			};
			UnityEngine.Events.UnityAction weaponButtonAction3 = delegate()
			{
				if (numberOfWatchedAds < weaponPrices[2])
				{
					onWatchAdsButtonClicked.Invoke();
					return;
				}
				SetButtonsStatus(2);
			};
			UnityEngine.Events.UnityAction weaponButtonAction4 = delegate()
			{
				if (numberOfWatchedAds < weaponPrices[3])
				{
					onWatchAdsButtonClicked.Invoke();
					return;
				}
				SetButtonsStatus(3);
			};
			// Botões de compra normais
			weaponButton[0].onClick.AddListener(weaponButtonAction1);
			weaponButton[1].onClick.AddListener(weaponButtonAction2);
			weaponButton[2].onClick.AddListener(weaponButtonAction3);
			weaponButton[3].onClick.AddListener(weaponButtonAction4);

			// Botões outline de compra
			alternativeWeaponButton[0].onClick.AddListener(weaponButtonAction1);
			alternativeWeaponButton[1].onClick.AddListener(weaponButtonAction2);
			alternativeWeaponButton[2].onClick.AddListener(weaponButtonAction3);
			alternativeWeaponButton[3].onClick.AddListener(weaponButtonAction4);

			// Sets the play button's visibility from showPlayButton at startup, before any weapon
			// is equipped.
			UpdatePlayButton();
		}

		private void LoadWeaponPrices()
		{
			weaponPrices = new int[weaponButton.Length];
			for (var i = 0; i < weaponButton.Length; i++)
			{
				// Index i asks for the price of weapon level i + 1. For example, index 0 reads the
				// level 1 price.
				weaponPrices[i] = Manager.Get<ModelManager>().itemBasedAdRequirements.GetRewardedAdPriceForWeapon(i + 1);
			}
		}

		/// <summary>
		/// Equipa a arma do botão informado e atualiza os botões na UI
		/// </summary>
		/// <param name="activeGunIndex">Indica o index do botão ativado</param>
		private void SetButtonsStatus(int activeGunIndex)
		{
			// The GlobalConfig weapon level is 1-based, while the button index is 0-based.
			MonoBehaviourSingleton<GlobalConfig>.get.WeaponLevel = activeGunIndex + 1;

			// Resets the unlocked buttons before marking the chosen one. In the reverse order the
			// reset would overwrite the current marker.
			UnEquipWeapons();
			weaponButton[activeGunIndex].image.sprite = buttonCurrent;
			weaponButton[activeGunIndex].GetComponentInChildren<Text>().text = "已装备";
			weaponButton[activeGunIndex].GetComponentInChildren<Text>().fontSize = 58;
			currentOverlay[activeGunIndex].SetActive(true);

			// Each level gets the same curve start and end times but a different end value and
			// shoot power. For example, level 3 gives 0.5 and 150. A level outside 1–4 leaves both
			// values as they were.
			switch (MonoBehaviourSingleton<GlobalConfig>.get.WeaponLevel)
			{
				case 1:
					MonoBehaviourSingleton<GlobalConfig>.get.weaponShakeFactorByTime = AnimationCurve.EaseInOut(4.61f, 0.01f, 7.98f, 0.996f);
					MonoBehaviourSingleton<GlobalConfig>.get.arrowShootPower = 80;
					break;
				case 2:
					MonoBehaviourSingleton<GlobalConfig>.get.weaponShakeFactorByTime = AnimationCurve.EaseInOut(4.61f, 0.01f, 7.98f, 0.75f);
					MonoBehaviourSingleton<GlobalConfig>.get.arrowShootPower = 100;
					break;
				case 3:
					MonoBehaviourSingleton<GlobalConfig>.get.weaponShakeFactorByTime = AnimationCurve.EaseInOut(4.61f, 0.01f, 7.98f, 0.5f);
					MonoBehaviourSingleton<GlobalConfig>.get.arrowShootPower = 150;
					break;
				case 4:
					MonoBehaviourSingleton<GlobalConfig>.get.weaponShakeFactorByTime = AnimationCurve.EaseInOut(4.61f, 0.01f, 7.98f, 0.2f);
					MonoBehaviourSingleton<GlobalConfig>.get.arrowShootPower = 350;
					break;
				default:
					break;
			}

			UpdatePlayButton();
			// Persists the 1-based level so that AutoEquipLastWeapon can restore it.
			SetWeaponLevel(activeGunIndex + 1);
		}


		void UpdatePlayButton()
		{
			if(showPlayButton)
			{
				playButton.gameObject.SetActive(true);
				return;
			}
			playButton.gameObject.SetActive(false);

		}

		public void UnEquipWeapons()
		{
			int watchedAds = numberOfWatchedAds;
			int unlockedWeapons;

			// Finds the first weapon whose price exceeds the watched ads. For example, with prices
			// 0, 2, 5, 9 and 5 watched ads, 5 < 9 gives 3 unlocked weapons.
			if (watchedAds < weaponPrices[0])
			{
				unlockedWeapons = 0;
			} else if (watchedAds < weaponPrices[1])
			{
				unlockedWeapons = 1;
			} else if (watchedAds < weaponPrices[2])
			{
				unlockedWeapons = 2;
			} else if (watchedAds < weaponPrices[3])
			{
				unlockedWeapons = 3;
			} else 
			{
				unlockedWeapons = 4;
			}

			// Only the unlocked buttons are reset. Locked buttons keep their locked visuals.
			for (var i = 0; i < unlockedWeapons; i++)
			{
				weaponButton[i].image.sprite = buttonEquip;
				weaponButton[i].GetComponentInChildren<Text>().text = "装备";
				weaponButton[i].GetComponentInChildren<Text>().fontSize = 58;
				currentOverlay[i].SetActive(false);
			}
			
		}

		/// <summary>
		/// Atualiza os botoes que estavam bloqueados anteriormente, caso a quantidade necessária para
		/// desbloqueio tenha sido alcançado.
		/// </summary>
		public void UpdateLockedButtons()
		{
			int watchedAds = numberOfWatchedAds;
			Debug.Log("watchedAds: " + watchedAds);
			Debug.Log("watchedAds: " + this.gameObject.name);
			for (var i = 0; i < weaponButton.Length; i++)
			{
				
				// Caso a quantidade de ads assistidos eh menor que o preço
				if (watchedAds < weaponPrices[i])
				{
					// The message shows the ads still needed, price minus watched. For example, a
					// price of 5 with 2 watched shows 3.
					watchAdsButton[i].gameObject.SetActive(true);
					weaponButton[i].image.sprite = buttonLocked;
					weaponButton[i].GetComponentInChildren<Text>().text = "未解锁";
					watchAdsButton[i].GetComponentInChildren<Text>().text = "观看 " + (weaponPrices[i] - watchedAds) + " 次视频广告解锁";
				}
				else
				{
					// This also replaces the current-weapon sprite of an equipped button, but
					// leaves its overlay as it is.
					weaponButton[i].image.sprite = buttonEquip;
					weaponButton[i].GetComponentInChildren<Text>().text = "装备";
					watchAdsButton[i].gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Auto equips the last weapon.
		/// </summary>
		public void AutoEquipLastWeapon()
		{
			// recuperar o valor da PlayerPrefs
			// setar o botao para esse valor
			int lastGun = PlayerPrefs.GetInt("WeaponLevel", 0);
			// The default of 0 means no level was saved, so nothing is equipped. A saved level n
			// equips button index n - 1.
			if (lastGun < 1)
			{
				return;
			}
			SetButtonsStatus(lastGun - 1);
		}

		private void SetWeaponLevel(int activeGunIndex)
		{
			// The parameter receives the 1-based level, not a button index.
			PlayerPrefs.SetInt("WeaponLevel", activeGunIndex);
		}

		void Start()
		{
			// Labels are reached by fixed child indices: child 3, then 0, then weapon panel 0–3,
			// then 0, then slots 2–5. Reordering the hierarchy changes which texts are set, or
			// throws if a child is missing.
			gameObject.transform.GetChild(3).GetChild(0).GetChild(0).GetChild(0).GetChild(2).GetChild(0).GetComponent<Text>().text = "柯尔特";
			gameObject.transform.GetChild(3).GetChild(0).GetChild(0).GetChild(0).GetChild(3).GetChild(0).GetComponent<Text>().text = "稳定性";
			gameObject.transform.GetChild(3).GetChild(0).GetChild(0).GetChild(0).GetChild(4).GetChild(0).GetComponent<Text>().text = "装弹速度";
			gameObject.transform.GetChild(3).GetChild(0).GetChild(0).GetChild(0).GetChild(5).GetChild(0).GetComponent<Text>().text = "精准度";

			gameObject.transform.GetChild(3).GetChild(0).GetChild(1).GetChild(0).GetChild(2).GetChild(0).GetComponent<Text>().text = "十字弓";
			gameObject.transform.GetChild(3).GetChild(0).GetChild(1).GetChild(0).GetChild(3).GetChild(0).GetComponent<Text>().text = "稳定性";
			gameObject.transform.GetChild(3).GetChild(0).GetChild(1).GetChild(0).GetChild(4).GetChild(0).GetComponent<Text>().text = "装弹速度";
			gameObject.transform.GetChild(3).GetChild(0).GetChild(1).GetChild(0).GetChild(5).GetChild(0).GetComponent<Text>().text = "精准度";

			gameObject.transform.GetChild(3).GetChild(0).GetChild(2).GetChild(0).GetChild(2).GetChild(0).GetComponent<Text>().text = "来复枪";
			gameObject.transform.GetChild(3).GetChild(0).GetChild(2).GetChild(0).GetChild(3).GetChild(0).GetComponent<Text>().text = "稳定性";
			gameObject.transform.GetChild(3).GetChild(0).GetChild(2).GetChild(0).GetChild(4).GetChild(0).GetComponent<Text>().text = "装弹速度";
			gameObject.transform.GetChild(3).GetChild(0).GetChild(2).GetChild(0).GetChild(5).GetChild(0).GetComponent<Text>().text = "精准度";

			gameObject.transform.GetChild(3).GetChild(0).GetChild(3).GetChild(0).GetChild(2).GetChild(0).GetComponent<Text>().text = "散弹枪";
			gameObject.transform.GetChild(3).GetChild(0).GetChild(3).GetChild(0).GetChild(3).GetChild(0).GetComponent<Text>().text = "稳定性";
			gameObject.transform.GetChild(3).GetChild(0).GetChild(3).GetChild(0).GetChild(4).GetChild(0).GetComponent<Text>().text = "装弹速度";
			gameObject.transform.GetChild(3).GetChild(0).GetChild(3).GetChild(0).GetChild(5).GetChild(0).GetComponent<Text>().text = "精准度";
		}

		void Update(){

			// Checked every frame. Panels 1–3 are shown while ads are not removed and hidden
			// otherwise, and Escape quits only in the ads-removed branch.
			if(AdUtils.getIsRemoveAd() == false){
				gameObject.transform.GetChild(3).GetChild(0).GetChild(1).gameObject.SetActive(true);
				gameObject.transform.GetChild(3).GetChild(0).GetChild(2).gameObject.SetActive(true);
				gameObject.transform.GetChild(3).GetChild(0).GetChild(3).gameObject.SetActive(true);
			}else{
				gameObject.transform.GetChild(3).GetChild(0).GetChild(1).gameObject.SetActive(false);
				gameObject.transform.GetChild(3).GetChild(0).GetChild(2).gameObject.SetActive(false);
				gameObject.transform.GetChild(3).GetChild(0).GetChild(3).gameObject.SetActive(false);

				if(Input.GetKeyDown(KeyCode.Escape)){
					Debug.Log("back buttone clicked: " + this.gameObject.name);
					AdUtils.quitGame();
				}
			}
		}

	}
}
