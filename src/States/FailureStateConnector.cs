/*
 * Connects the failure screen's widgets to the state that shows it. Awake registers one click
 * listener per button, and each listener forwards to a callback field the owning state assigns
 * later. Setter methods toggle the points panel, write the formatted time and write the failure
 * reason. Start then adjusts fixed child objects by index, sets the skip button's visibility from
 * the ad setting and ends the ad session.
 */
using UnityEngine;
using Common.Managers.States.UI;
using UnityEngine.UI;
using Gameplay;


namespace States {
  public class FailureStateConnector : UIConnector {
    public GameObject pointsGameObject;
    public GameObject additionalInfoGameObject;
    public GameObject skipGameObject;
    public Button backToMapButton;
    public Button soundOnOffButton;
    public Button restartButton;
    public Button skipButton;
    public Button achievementsButton;
    public Button shopButton;
 
    /// <summary>
    /// One parameterless signature is shared by all six click callbacks, so any void method or
    /// lambda can be assigned to any of them.
    /// </summary>
    public delegate void OnButtonClick();

    /// <summary>
    /// Each callback is assigned by the owning state after this object exists. While one is null, a
    /// click on its button does nothing.
    /// </summary>
    public OnButtonClick onBackToMapButtonClicked;
    public OnButtonClick onSoundOnOffButtonClicked;
    public OnButtonClick onRestartButtonClicked;
    public OnButtonClick onSkipButtonClicked;
    public OnButtonClick onAchievementsButtonClicked;
    public OnButtonClick onShopButtonClicked;

    /// <summary>
    /// Each lambda reads its callback field when the click happens, not when it is registered. A
    /// state can therefore assign or replace callbacks at any time after Awake without
    /// re-registering listeners.
    /// </summary>
    void Awake() {
      backToMapButton.onClick.AddListener(() => {
        if (onBackToMapButtonClicked != null) {
          onBackToMapButtonClicked();
        }
      });
      soundOnOffButton.onClick.AddListener(() => {
        if (onSoundOnOffButtonClicked != null) {
          onSoundOnOffButtonClicked();
        }
      });
      restartButton.onClick.AddListener(() => {
        if (onRestartButtonClicked != null) {
          onRestartButtonClicked();
        }
      });
       skipButton.onClick.AddListener(() => {
        Debug.Log("skip 1----");
        if (onSkipButtonClicked != null) {
          Debug.Log("skip 2----");
          onSkipButtonClicked();
        }
      });
      achievementsButton.onClick.AddListener(() => {
        if (onAchievementsButtonClicked != null) {
          onAchievementsButtonClicked();
        }
      });
      shopButton.onClick.AddListener(() => {
        if (onShopButtonClicked != null) {
          onShopButtonClicked();
        }
      });
    }

    public void SetNonRankingMode() {
      pointsGameObject.SetActive(false);
    }

    public void SetRankingMode() {
      pointsGameObject.SetActive(true);
    }

    /// <summary>
    /// The time is formatted by RankingsHelper.FormatTime and written to the first Text component
    /// found under the points object.
    /// </summary>
    public void SetPoints(float time) {
      string text = RankingsHelper.FormatTime(time);

      pointsGameObject.GetComponentInChildren<UnityEngine.UI.Text>().text = text;

      Debug.Log("Text skip 1 : " + pointsGameObject.GetComponentInChildren<UnityEngine.UI.Text>().text);
    }

    /// <summary>
    /// A null or empty text leaves the previously shown text unchanged. Otherwise the text is
    /// written, then compared exactly, including case, against four known English reasons. A match
    /// is replaced with its fixed replacement string, and any other text is shown as given.
    /// </summary>
    public void SetAdditionalInfoText(string text) {
      if (!string.IsNullOrEmpty(text)) {
        additionalInfoGameObject.GetComponentInChildren<UnityEngine.UI.Text>().text = text;


        Debug.Log("Text skip 2 : " + additionalInfoGameObject.GetComponentInChildren<UnityEngine.UI.Text>().text);
        
        if (additionalInfoGameObject.GetComponentInChildren<UnityEngine.UI.Text>().text == "YOU DIED") {
          additionalInfoGameObject.GetComponentInChildren<UnityEngine.UI.Text>().text = "你阵亡了";
        }

        if (additionalInfoGameObject.GetComponentInChildren<UnityEngine.UI.Text>().text == "OUT OF AMMO") {
          additionalInfoGameObject.GetComponentInChildren<UnityEngine.UI.Text>().text = "子弹已用尽";
        }

        if (additionalInfoGameObject.GetComponentInChildren<UnityEngine.UI.Text>().text == "YOU HIT THE ALBINO") {
          additionalInfoGameObject.GetComponentInChildren<UnityEngine.UI.Text>().text = "你击中了小可爱";
        }

        if (additionalInfoGameObject.GetComponentInChildren<UnityEngine.UI.Text>().text == "OUT OF TIME") {
          additionalInfoGameObject.GetComponentInChildren<UnityEngine.UI.Text>().text = "时间用尽";
        }
      }
    }

    #region extra
    /// <summary>
    /// Start runs after Awake. It reaches objects by child index, so these lines depend on the
    /// order of children in the hierarchy, and reordering them changes which objects are hidden or
    /// retitled.
    /// </summary>
    void Start()
    {
      this.transform.GetChild(3).gameObject.SetActive(false);
      this.transform.GetChild(4).GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "游戏结束";
      this.transform.GetChild(4).GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "游戏结束";
      this.transform.GetChild(4).GetChild(0).GetChild(4).GetChild(0).GetChild(0).GetComponent<Text>().text = "跳过";
      this.transform.GetChild(4).GetChild(0).GetChild(5).GetChild(0).GetChild(0).GetComponent<Text>().text = "重新开始";

      // The skip button is shown only while AdUtils reports that ads have not been removed.
      if (!AdUtils.getIsRemoveAd())
      {
        skipButton.gameObject.SetActive(true);
      } else
      {
        skipButton.gameObject.SetActive(false);
      }

      // AdUtils.finishSession is called each time this connector starts, which means once per
      // failure screen shown.
      AdUtils.finishSession();
    }
    #endregion
  }
}
