/*
 * Dispatches mouse presses to the topmost sprite under the cursor. A small state machine turns
 * button events into press, drag and release phases. On a press, the collider with the highest
 * sortingOrder becomes the target, which then receives OnMultilevelMouseDrag and
 * OnMultilevelMouseUp until release. Messages reach every MonoBehaviour on the target through
 * reflection.
 */
using UnityEngine;
using System.Linq;
using System.Reflection;

public class OverlappingLayer : SingletonBehaviour<OverlappingLayer> {
	public bool Disabled;

	private bool isPressed;
	private Vector3 mousePosition;
	private bool isDragging;

	enum mouse_state
	{
		NONE,
		START_PRESSING,
		PRESSING,
		DRAGGING,
		END_PRESSING
	}

	private mouse_state MouseState;

	private GameObject currentTarget;


	void Start () {
		currentTarget = null;
	}
	
	void Update () {
		if (Disabled) { return;}
		
		// The state machine runs before mousePosition is refreshed, so drag detection compares the
		// cursor with last frame's position.
		MachineState();
		mousePosition = IControl.mousePosition;
		Vector2 worldPosition = Camera.main.ScreenToWorldPoint(IControl.mousePosition);
		if (currentTarget != null)
		{
			if(MouseState == mouse_state.DRAGGING)
			{
				this.NotifyScripts(currentTarget, "OnMultilevelMouseDrag");
			}
			else if(MouseState == mouse_state.END_PRESSING)
			{
				this.NotifyScripts(currentTarget, "OnMultilevelMouseUp");
				currentTarget = null;
			}
		}
		else if (MouseState == mouse_state.START_PRESSING)
		{
			currentTarget = FindTarget(worldPosition);
			this.NotifyScripts(currentTarget, "OnMultilevelMouseDown");
		}
	}

	void MachineState()
	{
		switch (MouseState) {
			case mouse_state.NONE:
				if (IControl.GetMouseButtonDown(0))
				{
					MouseState = mouse_state.START_PRESSING;
				}
				break;
			case mouse_state.START_PRESSING:
				// START_PRESSING lasts one frame, which lets Update pick the target exactly once
				// per press.
				MouseState = IControl.GetMouseButtonUp(0) ? mouse_state.END_PRESSING : mouse_state.PRESSING;
				break;
			case mouse_state.PRESSING:
				if (IControl.GetMouseButtonUp(0))
				{
					MouseState = mouse_state.END_PRESSING;
				}else if(mousePosition != IControl.mousePosition){
					MouseState = mouse_state.DRAGGING;
				}
				break;
			case mouse_state.DRAGGING:
				if (IControl.GetMouseButtonUp(0))
				{
					MouseState = mouse_state.END_PRESSING;
				}else 	if(mousePosition == IControl.mousePosition){
					MouseState = mouse_state.PRESSING;
				}
				break;
			case mouse_state.END_PRESSING:
				MouseState = IControl.GetMouseButtonDown(0) ? mouse_state.START_PRESSING : mouse_state.NONE;
				break;
		}
	}

	GameObject FindTarget(Vector2 position) {
		// A zero-direction cast returns every collider at the point; the highest sortingOrder
		// wins, and the first hit breaks ties.
		var hits = Physics2D.RaycastAll(position, Vector2.zero); 
		if (hits.Any())
		{
			int maxOrder = hits.Max(x => x.collider.gameObject.GetComponent<Renderer>().sortingOrder);
			var hit = hits.First(x => x.collider.gameObject.GetComponent<Renderer>().sortingOrder == maxOrder);
			return hit.collider.gameObject;
		}
		return null;
	}

	void NotifyScripts(GameObject subject,string method)
	{
		if (subject == null) {
			return;
		}
		MonoBehaviour[] scripts = subject.GetComponents<MonoBehaviour>();
		foreach(MonoBehaviour script in scripts) 
		{
			CallMethod(script, method);
		}
	}

	 void CallMethod(MonoBehaviour script, string name)
	{
		// GetMethod by name finds public methods only, and each match is invoked with no
		// arguments.
		var method = script.GetType().GetMethod(name);
		if (method != null)
		{
			method.Invoke(script, null);
		}
	}
}
