// Stand-in for Unity's mouse messages to colliders (OnMouseEnter/Over/Exit/Down/Drag/Up), sent each frame before Update.
using System.Linq;

namespace UnityEngine
{
	// The object under the mouse is the topmost collider (2D or 3D; not on the Ignore Raycast layer) at
	// Camera.main.ScreenToWorldPoint(Input.mousePosition): highest sorting layer, then highest sorting
	// order of the Renderer on the collider's object (none counts as Default, 0), then the smallest z
	// (nearest the camera). Left button only, as in Unity.
	static class MouseEvents
	{
		static GameObject hover, pressed;

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Init()
		{
			Engine.BeforeUpdate += Dispatch;
			Engine.Resetting += () => { hover = null; pressed = null; };
		}

		static void Send(GameObject go, string message)
		{
			if (go != null && go.activeInHierarchy) go.SendMessage(message, null, SendMessageOptions.DontRequireReceiver);
		}

		static void Dispatch()
		{
			var target = Under();
			if (hover != target)
			{
				var left = hover;
				hover = target;
				Send(left, "OnMouseExit");
				Send(target, "OnMouseEnter");
			}
			Send(hover, "OnMouseOver");

			if (Input.GetMouseButtonDown(0))
			{
				pressed = hover;
				Send(pressed, "OnMouseDown");
			}
			else if (pressed != null && Input.GetMouseButton(0))
				Send(pressed, "OnMouseDrag");

			if (Input.GetMouseButtonUp(0) && pressed != null)
			{
				var up = pressed;
				pressed = null;
				Send(up, "OnMouseUp");
			}
			if (hover == null || !hover.activeInHierarchy) hover = null;
		}

		static GameObject Under()
		{
			var cam = Camera.main;
			if (cam == null) return null;
			Vector3 world = cam.ScreenToWorldPoint(Input.mousePosition);
			var p = new Vector2(world.x, world.y);
			var hits = Collider2D.Active.Where(c => c.gameObject.layer != 2 && c.OverlapPoint(p)).Select(c => c.gameObject)
				.Concat(Collider.Active.Where(c => c.gameObject.layer != 2 && Contains(c.bounds, p)).Select(c => c.gameObject));
			return hits.OrderByDescending(Layer).ThenByDescending(Order).ThenBy(g => g.transform.position.z).FirstOrDefault();
		}

		static bool Contains(Bounds b, Vector2 p) => p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y;

		static int Layer(GameObject g)
		{
			var r = g.GetComponent<Renderer>();
			return SortingLayer.GetLayerValueFromID(r != null ? r.sortingLayerID : 0);
		}

		static int Order(GameObject g) => g.GetComponent<Renderer>()?.sortingOrder ?? 0;
	}
}
