// Stand-in for Unity's EventSystem and StandaloneInputModule: selection, UI raycasts, pointer enter/exit/down/up/click and submit from UnityEngine.Input.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> systems = new List<EventSystem>();

		public static EventSystem current => systems.Count > 0 ? systems[0] : null;

		[SerializeField] bool m_sendNavigationEvents = true;
		[System.NonSerialized] GameObject selected;
		[System.NonSerialized] bool selecting;
		[System.NonSerialized] PointerEventData pointer;
		[System.NonSerialized] List<GameObject> hovered = new List<GameObject>();

		public bool sendNavigationEvents { get => m_sendNavigationEvents; set => m_sendNavigationEvents = value; }
		public GameObject currentSelectedGameObject => selected;
		public bool alreadySelecting => selecting;

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Init() => Engine.Resetting += () => { systems.Clear(); BaseRaycaster.all.Clear(); };

		protected override void OnEnable() { base.OnEnable(); systems.Add(this); }
		protected override void OnDisable() { systems.Remove(this); base.OnDisable(); }

		public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));

		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
		{
			if (selecting) { Debug.LogError("Attempting to select " + selected + " while already selecting an object."); return; }
			selecting = true;
			try
			{
				if (selected == this.selected) return;
				ExecuteEvents.Execute(this.selected, pointer, ExecuteEvents.deselectHandler);
				this.selected = selected;
				ExecuteEvents.Execute(selected, pointer, ExecuteEvents.selectHandler);
			}
			finally { selecting = false; }
		}

		// Topmost first: overlay canvases, then sorting layer, sorting order, then later in the hierarchy.
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			foreach (var module in BaseRaycaster.all.ToList())
				if (module != null && module.IsActive()) module.Raycast(eventData, raycastResults);
			// Unlike Unity's comparer, camera depth and hit distance play no part in this order.
			var sorted = raycastResults.Select((r, i) => (r, i))
				.OrderByDescending(x => x.r.module is UI.GraphicRaycaster g && g.Overlay ? 1 : 0)
				.ThenByDescending(x => x.r.sortingLayer)
				.ThenByDescending(x => x.r.sortingOrder)
				.ThenByDescending(x => x.r.depth)
				.ThenBy(x => x.i)
				.Select(x => x.r).ToList();
			raycastResults.Clear();
			raycastResults.AddRange(sorted);
		}

		/// <summary>
		/// The system reads input itself on each Update. Unity's EventSystem sends nothing without
		/// an active input module, such as StandaloneInputModule, on its object.
		/// </summary>
		protected virtual void Update()
		{
			if (current != this) return;
			ProcessPointer();
			if (sendNavigationEvents && selected != null && Input.GetButtonDown("Submit"))
				ExecuteEvents.Execute(selected, new BaseEventData(this), ExecuteEvents.submitHandler);
		}

		void ProcessPointer()
		{
			if (pointer == null) pointer = new PointerEventData(this);
			if (hovered == null) hovered = new List<GameObject>();
			pointer.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			var results = new List<RaycastResult>();
			RaycastAll(pointer, results);
			var hit = results.Count > 0 ? results[0] : default;
			var over = hit.gameObject;

			// Enter/exit along the chain from the object under the pointer up to its root.
			var chain = new List<GameObject>();
			for (var t = over == null ? null : over.transform; t != null; t = t.parent) chain.Add(t.gameObject);
			foreach (var go in hovered.ToList())
				if (!chain.Contains(go)) { hovered.Remove(go); if (go != null) ExecuteEvents.Execute(go, pointer, ExecuteEvents.pointerExitHandler); }
			for (int i = chain.Count - 1; i >= 0; i--)
				if (!hovered.Contains(chain[i])) { hovered.Add(chain[i]); ExecuteEvents.Execute(chain[i], pointer, ExecuteEvents.pointerEnterHandler); }

			// Only the left button is handled, and no drag, drop or scroll events go out, unlike
			// Unity's StandaloneInputModule.
			if (Input.GetMouseButtonDown(0))
			{
				if (ExecuteEvents.GetEventHandler<ISelectHandler>(over) != selected) SetSelectedGameObject(null, pointer);
				var press = ExecuteEvents.ExecuteHierarchy(over, pointer, ExecuteEvents.pointerDownHandler);
				pointer.pointerPress = press ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
			}
			if (Input.GetMouseButtonUp(0))
			{
				var press = pointer.pointerPress;
				ExecuteEvents.Execute(press, pointer, ExecuteEvents.pointerUpHandler);
				if (press != null && press == ExecuteEvents.GetEventHandler<IPointerClickHandler>(over))
					ExecuteEvents.Execute(press, pointer, ExecuteEvents.pointerClickHandler);
				pointer.pointerPress = null;
			}
		}
	}

	public class StandaloneInputModule : UIBehaviour
	{
		/// <summary>
		/// Nothing reads these settings, and no move events are sent. In Unity they pace repeated
		/// axis navigation.
		/// </summary>
		[SerializeField] float m_InputActionsPerSecond = 10;
		[SerializeField] float m_RepeatDelay = 0.5f;
		public float inputActionsPerSecond { get => m_InputActionsPerSecond; set => m_InputActionsPerSecond = value; }
		public float repeatDelay { get => m_RepeatDelay; set => m_RepeatDelay = value; }
	}
}
