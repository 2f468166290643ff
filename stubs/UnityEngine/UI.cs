// Stand-in for Unity's UI (UnityEngine.UI, .EventSystems, .Events): a Canvas placed in front of
// its camera like a Screen Space - Camera canvas, graphics that hold their text, sprite and color,
// buttons, sliders and input fields with their events. Nothing is drawn; the player lists the UI.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
    }

    /// <summary>Runtime listeners, called in the order they were added.</summary>
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IEventSystemHandler { }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace
    }

    /// <summary>
    /// Placed each frame in front of its camera (the main camera when none is set), at the
    /// distance where one world unit is one screen pixel, as on an overlay canvas.
    /// </summary>
    public class Canvas : Behaviour
    {
        [NonSerialized] static List<Canvas> all = new List<Canvas>();

        /// <summary>
        /// Unity's default for a new Canvas is Screen Space - Overlay. The stub starts at
        /// ScreenSpaceCamera.
        /// </summary>
        public RenderMode renderMode = RenderMode.ScreenSpaceCamera;
        public Camera worldCamera;

        public Canvas() { all.Add(this); }

        public static void PlaceAll()
        {
            all.RemoveAll(c => c.destroyed);
            foreach (Canvas c in all)
            {
                if (c.gameObject == null || c.transform.parent != null || c.renderMode != RenderMode.ScreenSpaceCamera) continue;
                Camera cam = c.worldCamera != null ? c.worldCamera : Camera.main;
                if (cam == null) continue;
                float tanHalf = Mathf.Sin(cam.fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
                float distance = Screen.height / (2f * tanHalf);
                // Unity puts a Screen Space - Camera canvas at its planeDistance and scales it to
                // fill the view. This stub sets a fixed distance and scale one.
                c.transform.rotation = cam.transform.rotation;
                c.transform.position = cam.transform.position + cam.transform.forward * distance;
                c.transform.localScale = Vector3.one;
            }
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;

        public Image image
        {
            get { return targetGraphic as Image; }
            set { targetGraphic = value; }
        }

        /// <summary>Interactable unless it, or a CanvasGroup above it, says otherwise.</summary>
        public bool IsInteractable()
        {
            if (!interactable) return false;
            // Every enabled group up to the root counts here, because this stub has no
            // ignoreParentGroups to stop the walk as Unity does.
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup g = t.gameObject.GetComponent<CanvasGroup>();
                if (g != null && g.enabled && !g.interactable) return false;
            }
            return true;
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>The player's click: pointer down and up on the object, then onClick when interactable.</summary>
        public void Press()
        {
            var data = new PointerEventData(null) { position = Camera.main != null ? (Vector2)Camera.main.WorldToScreenPoint(transform.position) : Vector2.zero };
            foreach (IPointerDownHandler h in gameObject.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
            foreach (IPointerUpHandler h in gameObject.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
            if (IsActive() && IsInteractable()) onClick.Invoke();
        }

        bool IsActive() { return enabled && gameObject.activeInHierarchy; }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        /// <summary>
        /// These are plain fields, so changing a bound does not clamp the current value again,
        /// unlike Unity's Slider.
        /// </summary>
        public float minValue;
        public float maxValue = 1f;
        public bool wholeNumbers;
        public SliderEvent onValueChanged = new SliderEvent();
        [SerializeField] float m_Value;

        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers) v = Mathf.Round(v);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }

        public OnChangeEvent onValueChanged = new OnChangeEvent();
        [SerializeField] string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set
            {
                if (m_Text == value) return;
                m_Text = value ?? "";
                onValueChanged.Invoke(m_Text);
            }
        }
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
        /// <summary>
        /// Setting this only stores the number; Unity's ScrollRect would move the content to match.
        /// </summary>
        public float verticalNormalizedPosition;
    }

    /// <summary>
    /// The stub's grid arranges nothing, whereas Unity's lays out the children in cells.
    /// </summary>
    public class GridLayoutGroup : Behaviour
    {
    }
}
