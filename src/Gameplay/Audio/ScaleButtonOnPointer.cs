/*
 * Grows this object while a pointer is held on it and restores it on release, scaling from the
 * size captured in Awake.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Gameplay.Audio
{
    /// <summary>
    /// 控制按钮按下是大小的变化
    /// </summary>
    public class ScaleButtonOnPointer : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        private Vector3 baseScale;

        /// <summary>
        /// A fraction of the base size: 0.1 turns a base scale of 1 into 1.1 on press.
        /// </summary>
        private float scaleChangeOnDown = 0.1f;

        private Button button;

        private void Awake()
        {
            this.baseScale = base.transform.localScale;
            this.button = base.GetComponent<Button>();
        }

        public void OnPointerDown(PointerEventData data)
        {
            // With no Button attached it always grows; with one it grows only while interactable.
            if (this.button == null || this.button.IsInteractable())
            {
                base.transform.localScale = this.baseScale * (1f + this.scaleChangeOnDown);
            }
        }

        public void OnPointerUp(PointerEventData data)
        {
            // This runs without the interactable check, so release always restores the base size.
            base.transform.localScale = this.baseScale;
        }
    }
}
