/*
 * Shows m_TooltipTarget while the pointer is over this Selectable and hides it when the pointer
 * leaves, raising onMouseEnter or onMouseExit after each change. A submit toggles the target
 * instead. Awake hides the target first. Each handler does nothing while the component is inactive
 * or not interactable, and a null target makes showing and hiding do nothing.
 */
using System;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Serialization;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Tooltip")]
    public class Tooltip : Selectable, ISubmitHandler
    {
        public RectTransform m_TooltipTarget;

        [SerializeField]
        [FormerlySerializedAs("onMouseEnter")]
        private TooltipOverEvent m_OnMouseEnter = new TooltipOverEvent();

        [FormerlySerializedAs("onMouseExit")]
        [SerializeField]
        private TooltipOverEvent m_OnMouseExit = new TooltipOverEvent();

        public TooltipOverEvent onMouseEnter
        {
            get { return m_OnMouseEnter; }
            set { m_OnMouseEnter = value; }
        }

        public TooltipOverEvent onMouseExit
        {
            get { return m_OnMouseExit; }
            set { m_OnMouseExit = value; }
        }


        [Serializable]
        public class TooltipOverEvent : UnityEvent { }

        protected override void Awake()
        {
            base.Awake();
            Hide();
        }

        public override void OnPointerEnter(PointerEventData eventData)
        {
            // The base call runs first, so Selectable's own state change happens even when the
            // tooltip stays hidden.
            base.OnPointerEnter(eventData);
            if (!IsActive() || !IsInteractable())
                return;
            Show();
            onMouseEnter.Invoke();
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
            base.OnPointerExit(eventData);
            if (!IsActive() || !IsInteractable())
                return;
            Hide();
            onMouseExit.Invoke();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (!IsActive() || !IsInteractable())
                return;

            ShowOrHide();
        }

        void ShowOrHide()
        {
            if (m_TooltipTarget != null)
            {
                // activeSelf checks the target's own flag, not whether its parents are active.
                if (m_TooltipTarget.gameObject.activeSelf)
                {
                    m_TooltipTarget.gameObject.SetActive(false);
                }
                else
                {
                    m_TooltipTarget.gameObject.SetActive(true);
                }
            }
        }

        void Show()
        {
            if (m_TooltipTarget != null)
            {
                m_TooltipTarget.gameObject.SetActive(true);
            }
        }

        void Hide()
        {
            if (m_TooltipTarget != null)
            {
                m_TooltipTarget.gameObject.SetActive(false);
            }
        }
    }
}
