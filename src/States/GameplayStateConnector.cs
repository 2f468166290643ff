/*
 * Drives the in-level HUD. Awake hides all HUD panels and wires the pause button. Show methods
 * reveal their panel on first use and update its text, with points and kills playing a bump
 * animation when a value changes. SetWind sets a target value, and FixedUpdate eases the wind bars
 * toward it over windAnimationDuration seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Managers.States.UI;
using Common.Utils;
using Gameplay;

namespace States {
  public class GameplayStateConnector : UIConnector {
    /// <summary>
    /// Length in seconds of the wind easing animation started by SetWind.
    /// </summary>
    const float windAnimationDuration = 1f;

    public GameObject whiteTimerGameObject;
    public GameObject redTimerGameObject;
    public GameObject ammoGameObject;
    public GameObject pointsGameObject;
    public GameObject killsGameObject;
    public Animator pointsAnimator;
    public Animator killsAnimator;
    public GameObject windGameObject;

    public Text         whiteTimerText;
    public Text         redTimerText;
    public Text         arrowsText;
    public Text         pointsText;
    public Text         killsText;

    public RectTransform windLeft;
    public RectTransform windRight;

    public Button pauseButton;

    public GameObject deathGameObject;
    public Animator deathAnimator;

    /// <summary>
    /// The sentinel -999 differs from any real wind value, so the first SetWind call always counts
    /// as a change.
    /// </summary>
    float currentWind = -999;
    float targetWind = -999;

    public delegate void OnPauseButtonClicked();

    public OnPauseButtonClicked onPauseButtonClicked;

    /// <summary>
    /// Null until the first value is shown, so the first call sets the number without playing the
    /// bump animation.
    /// </summary>
    int? lastPoints;
    int? lastKills;

    void Awake() {
      AssertNotNull(whiteTimerGameObject,
                    redTimerGameObject,
                    ammoGameObject,
                    pointsGameObject,
                    killsGameObject,
                    whiteTimerText,
                    redTimerText,
                    pointsText,
                    killsText);

      whiteTimerGameObject.SetActive(false);
      redTimerGameObject.SetActive(false);
      ammoGameObject.SetActive(false);
      pointsGameObject.SetActive(false);
      killsGameObject.SetActive(false);
      deathGameObject.SetActive(false);

      pauseButton.onClick.AddListener(() => {
        Debug.Log("pause game "); 
        if (onPauseButtonClicked != null) {
          onPauseButtonClicked();
        }
      });
    }

    public void ShowTimer(float timeRemaining) {
      // Values outside 0 to 60 seconds leave the timer untouched. Below 55 the white timer is
      // shown, and from 55 to 60 the red one. For example, 30 shows white and 57 shows red.
      if (timeRemaining < 0 || timeRemaining > 60) {
        return;
      }
      var text = RankingsHelper.FormatTime(timeRemaining);

      if (timeRemaining < 55) {
        redTimerGameObject.SetActive(false);
        whiteTimerGameObject.SetActive(true);
        whiteTimerText.text = text;
      } else {
        redTimerGameObject.SetActive(true);
        whiteTimerGameObject.SetActive(false);
        redTimerText.text = text;
      }
    }

    public void ShowAmmo(int ammo, int maxAmmo) {
      ammoGameObject.SetActive(true);
      arrowsText.text = "x" + ammo.ToString();
    }

    public void ShowPoints(int points, int targetPoints) {
      pointsGameObject.SetActive(true);
      pointsText.text = points.ToString() + " / " + targetPoints.ToString();
      // A bump plays only when the value differs from the last one shown. Going from 3 to 4
      // triggers it, while showing 4 again does not.
      if (lastPoints.HasValue && lastPoints.Value != points) {
        pointsAnimator.SetTrigger("Bump");
      }
      lastPoints = points;
    }

    public void ShowKills(int kills, int targetKills) {
      killsGameObject.SetActive(true);
      killsText.text = kills.ToString() + " / " + targetKills.ToString();
      if (lastKills.HasValue && lastKills.Value != kills) {
        killsAnimator.SetTrigger("Bump");
      }
      lastKills = kills;
    }

    float windChangeStartTime;

    public void SetWind(float wind) {
      // Repeating the current target does nothing. A zero wind hides the indicator and snaps
      // currentWind to 0, which stops the animation in FixedUpdate. Any other value restarts the
      // timing from now.
      if (targetWind != wind) {
        targetWind = wind;
        if (wind == 0) {
          windGameObject.SetActive(false);
          currentWind = targetWind;
        } else {
          windGameObject.SetActive(true);
        }
        windChangeStartTime = Time.time;
      }
    }

    public void ShowDeathAnimation() {
      deathGameObject.SetActive(true);
    }

    void FixedUpdate() {
      // The loop runs until the eased value equals targetWind exactly. delta is the fraction of
      // the duration elapsed, for example 0.5 after half a second. Easing always starts from 0,
      // not from the previous wind.
      if (currentWind != targetWind) {
        float delta = (Time.time - windChangeStartTime) / windAnimationDuration;
        currentWind = Easing.Ease(EaseType.OutBack, 0, targetWind, delta, true);
        RefreshWindScale();
      }
    }
          
    void RefreshWindScale() {
      // The sign of the wind chooses which bar stretches, by the wind's magnitude, while the other
      // bar collapses to zero width. For example, wind -2 makes the left bar 2 wide and the right
      // bar 0.
      if (currentWind < 0) {
        windLeft.localScale = new Vector3(-currentWind, 1, 1);
        windRight.localScale = new Vector3(0, 1, 1);
      } else {
        windLeft.localScale = new Vector3(0, 1, 1);
        windRight.localScale = new Vector3(currentWind, 1, 1);
      }
      if (windLeft.localScale.x != 0) {
        // The child gets the reciprocal scale, which cancels the bar's stretch so the child keeps
        // its own size. A bar scaled to 2 gives its child 0.5.
        windLeft.GetChild(0).localScale = new Vector3(1f/windLeft.localScale.x, 1f/windLeft.localScale.y, 1f/windLeft.localScale.z);
      }
      if (windRight.localScale.x != 0) {
        windRight.GetChild(0).localScale = new Vector3(1f/windRight.localScale.x, 1f/windRight.localScale.y, 1f/windRight.localScale.z);
      }
    }
  }
}
