/*
 * Runs the common life of a UI state on the canvas. StartState adds an optional white background
 * and a half-black overlay as new layers, then copies the connector prefab above them and may show
 * an interstitial ad. Freeze and Unfreeze toggle the copy's CanvasGroup, and FinishState destroys
 * what StartState made. Freeze, Unfreeze and Finish need StartState to have run first, because
 * connector is null until then.
 */
using Common.Managers;
using Common.Managers.States;
using Common.Managers.States.UI;
using Common.Waterfall;
using Gameplay;
using UnityEngine;
using UnityEngine.UI;

namespace States
{
    /// <summary>
    /// A state shown on the canvas: StartState instantiates connectorPrefab there, over a background
    /// and a dimming overlay when the state has them, and FinishState destroys them. A frozen
    /// state's connector stays beneath the one pushed over it, no longer interactable.
    /// </summary>
    public class ArcheryUIState<T> : State where T : UIConnector
    {
        public T connectorPrefab;

        protected T connector;

        /// <summary>
        /// These stay null when the matching flag is false, which FinishState checks.
        /// </summary>
        GameObject background;
        GameObject backgroundOverlay;

        protected virtual bool hasBackground { get { return true; } }
        protected virtual bool hasBackgroundOverlay { get { return true; } }
        protected virtual bool autoShowAds { get { return false; } }

        public override void StartState(StartParameter parameter)
        {
            Transform canvas = Manager.Get<CanvasManager>().canvas.transform;
            if (hasBackground)
            {
                // Layers are appended to the canvas in order, so the connector added last draws
                // over the overlay, and the overlay over the background.
                background = CreateLayer("Background", Color.white, canvas);
                background.AddComponent<BackgroundController>();
                background.SetActive(true);
            }
            if (hasBackgroundOverlay)
            {
                backgroundOverlay = CreateLayer("BackgroundOverlay", new Color(0, 0, 0, 0.5f), canvas);
                backgroundOverlay.SetActive(true);
            }
            connector = Instantiate(connectorPrefab, canvas, false);
            // Clears the (Clone) suffix that Unity adds, so the copy keeps the prefab's name.
            connector.name = connectorPrefab.name;
            connector.gameObject.AddComponent<CanvasGroup>();

            if (autoShowAds)
            {
                string context = AdsContext.StateToStringId(this);
                var levelsManager = Manager.Get<LevelsManager>();
                // The ad check passes the next level's number: after level 4 it passes 5.
                if (Manager.Get<ModelManager>().levelBasedAdRequirements.HasToShowAdForContext(
                        context, levelsManager.levelsFinished, levelsManager.lastPlayedLevelNo + 1))
                {
                    AdWaterfall.I.ShowInterstitialAd(context.ToTitleCase());
                }
            }
        }

        static GameObject CreateLayer(string name, Color color, Transform canvas)
        {
            var layer = new GameObject(name, typeof(RectTransform));
            // The layer is inactive while its Image is added, and the caller activates it.
            layer.SetActive(false);
            layer.transform.SetParent(canvas, false);
            layer.AddComponent<Image>().color = color;
            return layer;
        }

        public override void FreezeState()
        {
            connector.GetComponent<CanvasGroup>().interactable = false;
        }

        public override void UnfreezeState()
        {
            connector.GetComponent<CanvasGroup>().interactable = true;
        }

        public override void FinishState()
        {
            Destroy(connector.gameObject);
            if (background != null)
            {
                Destroy(background);
            }
            if (backgroundOverlay != null)
            {
                Destroy(backgroundOverlay);
            }
        }
    }
}
