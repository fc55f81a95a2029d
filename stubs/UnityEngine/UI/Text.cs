// Stand-in for Unity's UnityEngine.UI.Text (state, size estimated from text and font size; prints "[screen] text" when it shows on screen).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum HorizontalWrapMode { Wrap, Overflow }
}

namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		const float CharWidth = 0.5f, LineHeight = 1.2f;
		static readonly List<Text> live = new List<Text>(); // in the order they came on

		[SerializeField, TextArea] string m_Text = "";
		[SerializeField] int m_FontSize = 14;
		[SerializeField] TextAnchor m_Alignment = TextAnchor.UpperLeft;
		[SerializeField] HorizontalWrapMode m_HorizontalOverflow = HorizontalWrapMode.Wrap;
		[System.NonSerialized] string shown;

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Init()
		{
			Engine.AfterFrame += () => { foreach (var t in live.ToList()) t.Check(); };
			Engine.Resetting += () => live.Clear();
		}

		public virtual string text
		{
			get => m_Text;
			set { m_Text = value ?? ""; }
		}
		public int fontSize { get => m_FontSize; set => m_FontSize = value; }
		public TextAnchor alignment { get => m_Alignment; set => m_Alignment = value; }
		public HorizontalWrapMode horizontalOverflow { get => m_HorizontalOverflow; set => m_HorizontalOverflow = value; }

		// Estimate: 0.5 × fontSize a character of the longest line; 1.2 × fontSize a line (wrapped to the rect's width when wrapping).
		public virtual float preferredWidth => Lines(float.PositiveInfinity).Max(l => l.Length) * CharWidth * m_FontSize;
		public virtual float preferredHeight
		{
			get
			{
				if (m_Text.Length == 0) return 0;
				float width = m_HorizontalOverflow == HorizontalWrapMode.Wrap && rectTransform != null && rectTransform.rect.width > 0 ? rectTransform.rect.width : float.PositiveInfinity;
				return Lines(width).Count * LineHeight * m_FontSize;
			}
		}

		List<string> Lines(float width)
		{
			int perLine = float.IsPositiveInfinity(width) ? int.MaxValue : Mathf.Max(1, (int)(width / (CharWidth * m_FontSize)));
			var lines = new List<string>();
			foreach (var paragraph in m_Text.Replace("\r", "").Split('\n'))
			{
				string line = "";
				foreach (var word in paragraph.Split(' '))
				{
					if (line.Length == 0) line = word;
					else if (line.Length + 1 + word.Length <= perLine) line += " " + word;
					else { lines.Add(line); line = word; }
					while (line.Length > perLine) { lines.Add(line.Substring(0, perLine)); line = line.Substring(perLine); }
				}
				lines.Add(line);
			}
			return lines;
		}

		protected override void OnEnable() { base.OnEnable(); if (!live.Contains(this)) live.Add(this); }
		protected override void OnDisable() { live.Remove(this); shown = null; base.OnDisable(); }

		// At the end of a frame, prints the text if it came on screen or changed there (under a canvas, every canvas above it enabled).
		void Check()
		{
			if (destroyedOrHidden) { shown = null; return; }
			if (m_Text == shown) return;
			shown = m_Text;
			Engine.Print("[screen] " + m_Text);
		}

		bool destroyedOrHidden => this == null || !isActiveAndEnabled || m_Text.Length == 0 || Canvas.Of(transform) == null || !Canvas.Shown(transform);
	}
}
