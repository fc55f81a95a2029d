// Stand-in for Unity's immediate-mode GUI (GUILayout.Button): a button is true in the OnGUI pass after the host clicks its label.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUILayout
	{
		static readonly List<string> clicks = new List<string>();

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Init() { Engine.Resetting += clicks.Clear; Engine.AfterFrame += clicks.Clear; }

		// Host-facing: a Button drawn with this label in the next frame returns true, once.
		public static void Click(string label) => clicks.Add(label);

		public static bool Button(string text) => clicks.Remove(text);
	}
}
