// Stand-in for Unity's UnityEngine.UI.DefaultControls (builds the standard UI objects in code).
namespace UnityEngine.UI
{
	public static class DefaultControls
	{
		public struct Resources
		{
			public Sprite standard;
		}

		public static GameObject CreateImage(Resources resources)
		{
			var go = new GameObject("Image", typeof(RectTransform));
			go.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
			go.AddComponent<Image>();
			return go;
		}
	}
}
