// Stand-in for Unity's UnityEngine.UI.Dropdown (options, value, onValueChanged, caption refresh; no popup list).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	/// <summary>
	/// Holds the chosen index into options and writes that option's text into the caption Text when
	/// the value, the options or the caption change, and at Start.
	/// </summary>
	public class Dropdown : Selectable
	{
		[Serializable]
		public class OptionData
		{
			[SerializeField] string m_Text;
			public OptionData(string text) { m_Text = text; }
			public string text { get => m_Text; set => m_Text = value; }
		}

		[Serializable] public class DropdownEvent : UnityEvent<int> { }

		[SerializeField] Text m_CaptionText;
		[SerializeField] List<OptionData> m_Options = new List<OptionData>();
		[SerializeField] int m_Value;
		[SerializeField] DropdownEvent m_OnValueChanged = new DropdownEvent();

		public Text captionText { get => m_CaptionText; set { m_CaptionText = value; RefreshShownValue(); } }
		public List<OptionData> options { get => m_Options; set { m_Options = value; RefreshShownValue(); } }
		public DropdownEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

		// Clamped to the options; setting the same value (or any with no options) changes nothing and sends nothing.
		public int value
		{
			get => m_Value;
			set
			{
				if (value == m_Value || m_Options.Count == 0) return;
				m_Value = Mathf.Clamp(value, 0, m_Options.Count - 1);
				RefreshShownValue();
				m_OnValueChanged.Invoke(m_Value);
			}
		}

		public void RefreshShownValue()
		{
			var data = m_Options.Count > 0 ? m_Options[Mathf.Clamp(m_Value, 0, m_Options.Count - 1)] : null;
			if (m_CaptionText != null) m_CaptionText.text = data?.text ?? "";
		}

		protected override void Start() { base.Start(); RefreshShownValue(); }
	}
}
