// Stand-in for Unity's UnityEngine.UI.Slider (value clamped to its serialized range, onValueChanged; no dragging).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }

		[SerializeField] float m_MinValue;
		[SerializeField] float m_MaxValue = 1;
		[SerializeField] float m_Value;
		[SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

		public float value { get => m_Value; set => Set(value); }
		public SliderEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

		void Set(float input)
		{
			// Unity's Slider also rounds when wholeNumbers is set; this stub never rounds.
			float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
			if (v == m_Value) return;
			m_Value = v;
			m_OnValueChanged.Invoke(v);
		}
	}
}
