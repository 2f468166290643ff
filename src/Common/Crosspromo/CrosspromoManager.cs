/*
 * Shows one icon button for the promoted game on a given canvas while a given state stays on top,
 * and reports each showing and click to the stats server. TryToShowIconAt places the button and
 * records the state. Update hides the button once another state is current.
 */
using Common.Managers;
using Common.Managers.States;
using UnityEngine;
using UnityEngine.UI;

namespace Common.Crosspromo
{
    /// <summary>
    /// Shows the promoted game's icon button at an anchor of the canvas while a state is on top,
    /// when the model enables it. Shown and clicked are told to the stats server.
    /// </summary>
    public class CrosspromoManager : Manager
    {
        public Sprite icon;

        GameObject iconButton;
        State shownFor;

        public void TryToShowIconAt(Canvas canvas, State state, Vector2 anchor)
        {
            var crosspromo = Get<ModelManager>().crosspromo;
            if (!crosspromo.enabled)
            {
                return;
            }
            // The button is built once and reused, so the click listener is added only once.
            if (iconButton == null)
            {
                iconButton = new GameObject("crosspromoButton", typeof(RectTransform));
                iconButton.SetActive(false);
                var image = iconButton.AddComponent<Image>();
                image.sprite = icon;
                var button = iconButton.AddComponent<Button>();
                button.image = image;
                button.onClick.AddListener(OnClick);
            }
            // Each call may move the button to a different canvas; as the last sibling, it draws
            // over that canvas's other children.
            iconButton.transform.SetParent(canvas.transform, false);
            iconButton.transform.SetAsLastSibling();
            var rect = (RectTransform)iconButton.transform;
            // Anchors and pivot share one point. For example, anchor (1,0) pins the button's
            // bottom-right corner to the canvas's bottom-right corner.
            rect.anchorMin = rect.anchorMax = rect.pivot = anchor;
            iconButton.SetActive(true);
            shownFor = state;
            var statsManager = Get<StatsManager>();
            statsManager.Track(statsManager.stats.TrackCrosspromoShown());
        }

        void OnClick()
        {
            Application.OpenURL(Get<ModelManager>().crosspromo.url);
            var statsManager = Get<StatsManager>();
            statsManager.Track(statsManager.stats.TrackCrosspromoClicked());
        }

        void Update()
        {
            // An empty stack also counts as a change of state. The button is only deactivated, not
            // destroyed.
            if (iconButton != null && iconButton.activeSelf && Get<StateMachineManager>().currentState != shownFor)
            {
                iconButton.SetActive(false);
            }
        }
    }
}
