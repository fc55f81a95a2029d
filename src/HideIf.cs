using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hides its object (renderers and colliders, children's too) while Condition holds, checked at Start
/// and on each interpreter state change. The object stays active, so it still gets its events.
/// Self switches (_[n]) are those of the XMLInterpreter above it, if any.
/// </summary>
public class HideIf : MonoBehaviour
{
	public string Condition;

	readonly List<Renderer> hiddenRenderers = new List<Renderer>();
	readonly List<Collider2D> hiddenColliders = new List<Collider2D>();
	bool hidden;

	void Start()
	{
		Interpreter.StateChanged += EvaluateCondition;
		EvaluateCondition(null, null);
	}

	void OnDestroy()
	{
		Interpreter.StateChanged -= EvaluateCondition;
	}

	public void EvaluateCondition(object sender, EventArgs e)
	{
		if (this == null) return;
		var owner = GetComponentInParent<XMLInterpreter>();
		bool hide = Evaluator.EvalConditions(Condition, owner != null ? owner.id : 0);
		if (hide && !hidden)
			Hide();
		else if (!hide && hidden)
			Show();
	}

	// Only what was shown is hidden, so showing again leaves alone what others had turned off.
	void Hide()
	{
		hidden = true;
		foreach (var r in GetComponentsInChildren<Renderer>(true))
			if (r.enabled)
			{
				r.enabled = false;
				hiddenRenderers.Add(r);
			}
		foreach (var c in GetComponentsInChildren<Collider2D>(true))
			if (c.enabled)
			{
				c.enabled = false;
				hiddenColliders.Add(c);
			}
	}

	void Show()
	{
		hidden = false;
		foreach (var r in hiddenRenderers)
			if (r != null) r.enabled = true;
		foreach (var c in hiddenColliders)
			if (c != null) c.enabled = true;
		hiddenRenderers.Clear();
		hiddenColliders.Clear();
	}
}
