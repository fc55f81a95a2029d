// Stand-in for Unity's UnityEngine.UI Selectable, SpriteState and Button (interactable state, selection, pointer and submit handling).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[Serializable]
	public struct SpriteState
	{
		[SerializeField] Sprite m_PressedSprite;
		public Sprite pressedSprite { get => m_PressedSprite; set => m_PressedSprite = value; }
	}

	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
	{
		[SerializeField] bool m_Interactable = true;
		[SerializeField] Graphic m_TargetGraphic;
		[SerializeField] SpriteState m_SpriteState;

		public bool interactable
		{
			get => m_Interactable;
			set
			{
				m_Interactable = value;
				var es = EventSystem.current;
				if (!value && es != null && es.currentSelectedGameObject == gameObject) es.SetSelectedGameObject(null);
			}
		}
		public Graphic targetGraphic { get => m_TargetGraphic != null ? m_TargetGraphic : GetComponent<Graphic>(); set => m_TargetGraphic = value; }
		public Image image { get => targetGraphic as Image; set => m_TargetGraphic = value; }
		public SpriteState spriteState { get => m_SpriteState; set => m_SpriteState = value; }

		public virtual bool IsInteractable() => m_Interactable && CanvasGroup.Allows(transform, true);

		public virtual void Select()
		{
			var es = EventSystem.current;
			if (es == null || es.alreadySelecting) return;
			es.SetSelectedGameObject(gameObject);
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			// Any pointer button selects here, while Unity's Selectable reacts only to the left
			// button.
			if (IsInteractable() && EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject, eventData);
		}
		// No transitions are drawn, so these only give subclasses their hook.
		public virtual void OnPointerUp(PointerEventData eventData) { }
		public virtual void OnPointerEnter(PointerEventData eventData) { }
		public virtual void OnPointerExit(PointerEventData eventData) { }
		public virtual void OnSelect(BaseEventData eventData) { }
		public virtual void OnDeselect(BaseEventData eventData) { }
	}

	public class Button : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }

		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

		void Press()
		{
			if (!IsActive() || !IsInteractable()) return;
			m_OnClick.Invoke();
		}

		/// <summary>
		/// Any pointer button clicks here, while Unity's Button ignores all but the left button.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData eventData) => Press();

		public virtual void OnSubmit(BaseEventData eventData) => Press();
	}
}
