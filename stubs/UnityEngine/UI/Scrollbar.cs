// Stand-in for Unity's UnityEngine.UI.Scrollbar (value 0..1 snapped to numberOfSteps, size, onValueChanged; no dragging).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Scrollbar : Selectable
	{
		[Serializable] public class ScrollEvent : UnityEvent<float> { }

		[SerializeField] float m_Value;
		[SerializeField] float m_Size = 0.2f;
		[SerializeField] int m_NumberOfSteps;
		[SerializeField] ScrollEvent m_OnValueChanged = new ScrollEvent();

		public float value
		{
			get => Snap(m_Value);
			set
			{
				float old = this.value;
				m_Value = Mathf.Clamp01(value);
				// Unlike Unity's Scrollbar, no handle is moved; only the event fires.
				if (this.value != old) m_OnValueChanged.Invoke(this.value);
			}
		}
		public float size { get => m_Size; set => m_Size = Mathf.Clamp01(value); }
		public int numberOfSteps { get => m_NumberOfSteps; set { m_NumberOfSteps = value; this.value = m_Value; } }
		public ScrollEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

		float Snap(float v) => m_NumberOfSteps > 1 ? Mathf.Round(v * (m_NumberOfSteps - 1)) / (m_NumberOfSteps - 1) : v;
	}
}
