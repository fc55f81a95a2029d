// Stand-in for Unity's UnityEngine.UI Graphic, MaskableGraphic, GraphicRaycaster and RectMask2D (state and raycast geometry; no rendering).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] Color m_Color = Color.white;
		[SerializeField] bool m_RaycastTarget = true;

		public virtual Color color { get => m_Color; set => m_Color = value; }
		public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
		public RectTransform rectTransform => transform as RectTransform;
		public Canvas canvas => Canvas.Of(transform);

		// A screen point hits this graphic when it lies in its rect and inside every RectMask2D above it.
		internal bool Hit(Vector2 screen, Canvas canvas)
		{
			var world = canvas.ScreenToWorld(screen);
			if (!rectTransform.ContainsWorldPoint(world)) return false;
			for (var t = transform.parent; t != null; t = t.parent)
				foreach (var m in t.GetComponents<RectMask2D>())
					if (m.isActiveAndEnabled && !m.Contains(world)) return false;
			return true;
		}
	}

	public abstract class MaskableGraphic : Graphic { }

	[RequireComponent(typeof(Canvas))]
	public class GraphicRaycaster : BaseRaycaster
	{
		Canvas Canvas => GetComponent<Canvas>();
		internal bool Overlay { get { var c = Canvas; return c == null || c.rootCanvas.renderMode == RenderMode.ScreenSpaceOverlay; } }

		// Active graphics of this canvas (not of nested enabled canvases) that are raycast targets under the point.
		public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
		{
			var canvas = Canvas;
			if (canvas == null || !canvas.isActiveAndEnabled || !Canvas.Shown(transform)) return;
			int depth = 0;
			Walk(transform, canvas, eventData.position, resultAppendList, ref depth);
		}

		void Walk(Transform t, Canvas canvas, Vector2 screen, List<RaycastResult> results, ref int depth)
		{
			if (!t.gameObject.activeInHierarchy) return;
			if (t != transform)
			{
				var nested = t.GetComponent<Canvas>();
				if (nested != null && nested.enabled) return;
			}
			foreach (var g in t.GetComponents<Graphic>())
			{
				depth++;
				if (!g.isActiveAndEnabled || !g.raycastTarget || !CanvasGroup.Allows(t, false) || !g.Hit(screen, canvas)) continue;
				results.Add(new RaycastResult
				{
					gameObject = g.gameObject, module = this, depth = depth,
					sortingLayer = SortingLayer.GetLayerValueFromID(canvas.sortingLayerID), sortingOrder = canvas.sortingOrder,
				});
			}
			for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i), canvas, screen, results, ref depth);
		}
	}

	[RequireComponent(typeof(RectTransform))]
	public class RectMask2D : UIBehaviour
	{
		[SerializeField] Vector4 m_Padding;

		// x left, y bottom, z right, w top: positive shrinks the visible area, negative widens it.
		public Vector4 padding { get => m_Padding; set => m_Padding = value; }
		public RectTransform rectTransform => transform as RectTransform;

		internal bool Contains(Vector3 world)
		{
			var local = rectTransform.InverseTransformPoint(world);
			var r = rectTransform.rect;
			return local.x >= r.xMin + m_Padding.x && local.x <= r.xMax - m_Padding.z
				&& local.y >= r.yMin + m_Padding.y && local.y <= r.yMax - m_Padding.w;
		}
	}
}
