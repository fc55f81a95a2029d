// Stand-in for TextMesh Pro's TMPro.TMP_Text (text state, no layout or rendering; prints "[screen] text" when it shows on screen).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        static readonly List<TMP_Text> live = new List<TMP_Text>(); // in the order they came on

        [SerializeField, TextArea] string m_text = "";
        [SerializeField] TextAlignmentOptions m_textAlignment = TextAlignmentOptions.TopLeft;
        [System.NonSerialized] string shown;

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init()
        {
            Engine.AfterFrame += () => { foreach (var t in live.ToList()) t.Check(); };
            Engine.Resetting += () => live.Clear();
        }

        public string text
        {
            get { return m_text; }
            set { m_text = value ?? ""; }
        }

        public TextAlignmentOptions alignment
        {
            get { return m_textAlignment; }
            set { m_textAlignment = value; }
        }

        protected override void OnEnable() { base.OnEnable(); if (!live.Contains(this)) live.Add(this); }
        protected override void OnDisable() { live.Remove(this); shown = null; base.OnDisable(); }

        // At the end of a frame, prints the text if it came on screen or changed there (canvases above it enabled).
        void Check()
        {
            if (this == null || !isActiveAndEnabled || m_text.Length == 0 || !Canvas.Shown(transform)) { shown = null; return; }
            if (m_text == shown) return;
            shown = m_text;
            Engine.Print("[screen] " + m_text);
        }
    }
}
