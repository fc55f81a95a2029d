// Stand-in for Unity's Canvas, CanvasGroup, RenderMode and RectTransformUtility (state and screen-point geometry; no rendering).
namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		[SerializeField] RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
		[SerializeField] Camera m_Camera;
		[SerializeField] int m_SortingOrder;
		[SerializeField] int m_SortingLayerID;
		[SerializeField] bool m_OverrideSorting;

		public RenderMode renderMode { get => m_RenderMode; set => m_RenderMode = value; }
		public int sortingOrder { get => overrideOrRoot.m_SortingOrder; set => m_SortingOrder = value; }
		public int sortingLayerID { get => overrideOrRoot.m_SortingLayerID; set => m_SortingLayerID = value; }
		public string sortingLayerName { get => SortingLayer.IDToName(sortingLayerID); set => m_SortingLayerID = SortingLayer.NameToID(value); }
		public bool overrideSorting { get => m_OverrideSorting; set => m_OverrideSorting = value; }

		public bool isRootCanvas => ParentCanvas == null;
		public Canvas rootCanvas { get { var c = this; for (var p = c.ParentCanvas; p != null; p = p.ParentCanvas) c = p; return c; } }
		Canvas overrideOrRoot => isRootCanvas || m_OverrideSorting ? this : ParentCanvas.overrideOrRoot;

		Canvas ParentCanvas
		{
			get
			{
				for (var t = transform.parent; t != null; t = t.parent)
				{
					var c = t.GetComponent<Canvas>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		// Where a screen point lies in this canvas's world space: overlay canvases use screen pixels as world units.
		internal Vector3 ScreenToWorld(Vector2 screen)
		{
			var root = rootCanvas;
			var cam = root.m_Camera;
			if (root.m_RenderMode == RenderMode.ScreenSpaceOverlay || cam == null) return new Vector3(screen.x, screen.y, 0);
			return cam.ScreenToWorldPoint(new Vector3(screen.x, screen.y, root.transform.position.z - cam.transform.position.z));
		}

		// True when this canvas and every canvas above it are enabled.
		internal static bool Shown(Transform t)
		{
			for (; t != null; t = t.parent)
			{
				var c = t.GetComponent<Canvas>();
				if (c != null && !c.enabled) return false;
			}
			return true;
		}

		internal static Canvas Of(Transform t)
		{
			for (; t != null; t = t.parent)
			{
				var c = t.GetComponent<Canvas>();
				if (c != null && c.enabled) return c;
			}
			return null;
		}
	}

	public sealed class CanvasGroup : Behaviour
	{
		[SerializeField] float m_Alpha = 1;
		[SerializeField] bool m_Interactable = true;
		[SerializeField] bool m_BlocksRaycasts = true;

		public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }

		/// <summary>
		/// Every enabled group on the way to the root counts. This stub has no ignoreParentGroups,
		/// which in Unity stops the walk at a group that sets it.
		/// </summary>
		internal static bool Allows(Transform t, bool forInteraction)
		{
			for (; t != null; t = t.parent)
				foreach (var g in t.GetComponents<CanvasGroup>())
					if (g.enabled && !(forInteraction ? g.m_Interactable : g.m_BlocksRaycasts)) return false;
			return true;
		}
	}

	public static class RectTransformUtility
	{
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) => RectangleContainsScreenPoint(rect, screenPoint, null);

		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			if (rect == null) return false;
			Vector3 world;
			var canvas = Canvas.Of(rect);
			// Under a canvas, the cam argument is ignored and the root canvas's own camera
			// decides. Unity uses the camera passed in, which is null for overlay canvases.
			if (canvas != null) world = canvas.ScreenToWorld(screenPoint);
			else if (cam != null) world = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z - cam.transform.position.z));
			else world = new Vector3(screenPoint.x, screenPoint.y, 0);
			return rect.ContainsWorldPoint(world);
		}
	}
}
