/*
 * Binds the feedback screen's return, sound and send buttons to delegate fields the state assigns.
 * Each listener checks its delegate for null when clicked.
 */
using Common.Managers.States;
using Common.Managers.States.UI;
using UnityEngine.UI;

namespace States {
  public class FeedbackStateConnector : UIConnector {
    public Button returnButton;
    public Button soundOnOffButton;
    public InputField feedbackInputField;
    public Button sendButton;

    public delegate void OnSendButtonClicked(string feedback);
    public delegate void OnReturnButtonClicked();
    public delegate void OnSoundOnOffButtonClicked();

    public OnSendButtonClicked onSendButtonClicked;
    public OnReturnButtonClicked onReturnButtonClicked;
    public OnSoundOnOffButtonClicked onSoundOnOffButtonClicked;

    void Awake() {
      returnButton.onClick.AddListener(() => {
        if (onReturnButtonClicked != null) {
          onReturnButtonClicked();
        }
      });
      soundOnOffButton.onClick.AddListener(() => {
        if (onSoundOnOffButtonClicked != null) {
          onSoundOnOffButtonClicked();
        }
      });
      sendButton.onClick.AddListener(() => {
        if (onSendButtonClicked != null) {
          // The input field is read at the moment of the click, so the callback receives whatever
          // the player has typed by then.
          onSendButtonClicked(feedbackInputField.text);
        }
      });
    }

  }
}
