// Stand-in for Unity's immediate-mode GUI (GUILayout.Button): a button is true in the OnGUI pass after the host clicks its label.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUILayout
	{
		static readonly List<string> clicks = new List<string>();

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Init() => Engine.Resetting += clicks.Clear;

		// Host-facing: the next Button drawn with this label returns true, once.
		public static void Click(string label) => clicks.Add(label);

		public static bool Button(string text) => clicks.Remove(text);
	}
}
