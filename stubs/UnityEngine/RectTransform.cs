// Stand-in for Unity's RectTransform: anchors, pivot, anchoredPosition, sizeDelta and offsets over Transform's local position; rect and world corners.
namespace UnityEngine
{
	public class RectTransform : Transform
	{
		[SerializeField] Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		[SerializeField] Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
		[SerializeField] Vector2 m_SizeDelta = new Vector2(100, 100);
		[SerializeField] Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

		public RectTransform() { }

		static Vector2 Mul(Vector2 a, Vector2 b) => new Vector2(a.x * b.x, a.y * b.y);

		// The parent's rect in its local space (a non-rect parent counts as a zero-size rect at its origin).
		Rect ParentRect => parent is RectTransform p ? p.rect : new Rect(0, 0, 0, 0);

		// The point in the parent's space that anchoredPosition is measured from.
		Vector2 AnchorReference
		{
			get
			{
				var pr = ParentRect;
				var a = m_AnchorMin + Mul(m_AnchorMax - m_AnchorMin, m_Pivot);
				return new Vector2(pr.x + pr.width * a.x, pr.y + pr.height * a.y);
			}
		}

		public Vector2 anchoredPosition
		{
			get { var lp = localPosition; return new Vector2(lp.x, lp.y) - AnchorReference; }
			set { var r = AnchorReference + value; localPosition = new Vector3(r.x, r.y, localPosition.z); }
		}

		public Vector2 anchorMin { get => m_AnchorMin; set => Change(() => m_AnchorMin = value); }
		public Vector2 anchorMax { get => m_AnchorMax; set => Change(() => m_AnchorMax = value); }
		public Vector2 pivot { get => m_Pivot; set => Change(() => m_Pivot = value); }
		public Vector2 sizeDelta { get => m_SizeDelta; set => Change(() => m_SizeDelta = value); }

		public Vector2 offsetMin
		{
			get => anchoredPosition - Mul(m_SizeDelta, m_Pivot);
			set
			{
				var offset = value - offsetMin;
				var ap = anchoredPosition;
				Change(() => m_SizeDelta -= offset);
				anchoredPosition = ap + Mul(offset, Vector2.one - m_Pivot);
			}
		}

		public Vector2 offsetMax
		{
			get => anchoredPosition + Mul(m_SizeDelta, Vector2.one - m_Pivot);
			set
			{
				var offset = value - offsetMax;
				var ap = anchoredPosition;
				Change(() => m_SizeDelta += offset);
				anchoredPosition = ap + Mul(offset, m_Pivot);
			}
		}

		public Rect rect
		{
			get
			{
				var pr = ParentRect;
				var size = new Vector2(pr.width * (m_AnchorMax.x - m_AnchorMin.x), pr.height * (m_AnchorMax.y - m_AnchorMin.y)) + m_SizeDelta;
				return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
			}
		}

		internal bool ContainsWorldPoint(Vector3 world)
		{
			var local = InverseTransformPoint(world);
			var r = rect;
			return local.x >= r.xMin && local.x <= r.xMax && local.y >= r.yMin && local.y <= r.yMax;
		}

		// Keeps anchoredPosition across a change of anchors, pivot or size, and keeps descendants where their anchors put them.
		void Change(System.Action change)
		{
			var saved = new System.Collections.Generic.List<(RectTransform rt, Vector2 ap)>();
			Save(this, saved);
			change();
			foreach (var s in saved) s.rt.anchoredPosition = s.ap;
		}

		static void Save(RectTransform rt, System.Collections.Generic.List<(RectTransform, Vector2)> saved)
		{
			saved.Add((rt, rt.anchoredPosition));
			for (int i = 0; i < rt.childCount; i++)
				if (rt.GetChild(i) is RectTransform c) Save(c, saved);
		}
	}
}
