// An object's event script: plain XML (src/Resources/Events/*.xml, set in Script), e.g.:
//
//   <event>
//     <page>                                  the page with no condition: always holds
//       <say key="hello"/>                    a line of this object's TranslationManager, said by it;
//       <say key="hmm" speaker="player" think="true"/>   or by the player (or a named object);
//                                             keep="true" leaves the balloon up for the next line
//     </page>
//     <page if="S[10] &amp;&amp; V[3] &lt; 2">   Evaluator conditions (XML escapes & and <)
//       <eval op="V[3]+=1"/>                  an Evaluator operation (_[n]: this event's self switch)
//       <run method="Grow" object="Mushroom"/>  a coroutine of a behaviour on that object (or on
//                                             this one without object), run to its end
//       <icon id="1" subject="Mushroom"/>     the balloon icon shown after the event (0: none;
//                                             subject: this object without it, "player", or a name)
//       <item id="2" add="1"/>                the player gets (or, negative, gives) that many of item 2
//       <item id="2" hide="1"/>               or gives them as lost: a game over gives them back,
//                                             until the guide opens a path (PlayerState.SetItemHidden)
//     </page>
//     <page item="5">...</page>               runs when item 5 is held
//   </event>
//
// StartEvent runs the last page whose condition holds: among the item's pages when an item is held
// (none: DefaultItemDialoguesProvider's lines; the item is then put away), else among the others.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using UnityEngine;

public class XMLInterpreter : InterpreterEvent
{
	public TextAsset Script;

	XElement root;
	TextAsset parsed;

	void Start()
	{
		Global<Interpreter>.Instance.events[id] = name;
	}

	/// <summary>
	/// With an item in hand the event starts at once; otherwise the player walks there first.
	/// </summary>
	public bool CheckItemInHand()
	{
		return Global<Interpreter>.Instance.GetItem() != -1;
	}

	/// <summary>
	/// Turns the player towards this object.
	/// </summary>
	public void AdjustOrientation()
	{
		var player = Globals.Player;
		if (player == null) return;
		var mapEvent = player.GetComponent<MapEvent>();
		if (mapEvent == null) return;
		float dx = transform.position.x - player.transform.position.x;
		if ((dx < 0f && !mapEvent.FacingLeft) || (dx > 0f && mapEvent.FacingLeft))
			mapEvent.Flip(false);
	}

	public IEnumerator StartEvent()
	{
		var interpreter = Global<Interpreter>.Instance;
		interpreter.State = Interpreter.STATE.EVENT;
		// Coming to the one the icon points at answers it.
		if (interpreter.IconSubject == name)
		{
			interpreter.IconID = 0;
			interpreter.IconSubject = null;
		}

		int item = interpreter.GetItem();
		XElement page = FindPage(item);
		if (page != null)
		{
			foreach (var command in page.Elements())
				yield return StartCoroutine(Run(command));
		}
		else if (item != -1)
		{
			var provider = FindObjectOfType<DefaultItemDialoguesProvider>();
			if (provider != null)
				yield return provider.StartCoroutine(provider.StandardItemMessage());
		}

		if (item != -1)
			interpreter.UnsetItem();
		if (interpreter.State == Interpreter.STATE.EVENT)
			interpreter.State = Interpreter.STATE.NONE;
	}

	XElement FindPage(int item)
	{
		var script = Root;
		if (script == null) return null;
		string wanted = item == -1 ? null : item.ToString();
		return script.Elements("page")
			.Where(p => (string)p.Attribute("item") == wanted)
			.LastOrDefault(p => Evaluator.EvalConditions((string)p.Attribute("if"), id));
	}

	XElement Root
	{
		get
		{
			if (Script == null) return null;
			if (root == null || parsed != Script)
			{
				root = XDocument.Parse(Script.text).Root;
				parsed = Script;
			}
			return root;
		}
	}

	IEnumerator Run(XElement command)
	{
		switch (command.Name.LocalName)
		{
			case "say":
				{
					string key = (string)command.Attribute("key");
					var translation = GetComponentInParent<TranslationManager>();
					string line = translation != null ? translation[key] : key;
					yield return StartCoroutine(MessageFacade.Instance.SetDialogue(
						FindObject((string)command.Attribute("speaker"), true),
						line,
						(bool?)command.Attribute("keep") ?? false,
						(bool?)command.Attribute("think") ?? false));
					break;
				}
			case "eval":
				Evaluator.EvalOperation((string)command.Attribute("op"), id);
				break;
			case "run":
				{
					string method = (string)command.Attribute("method");
					var target = FindObject((string)command.Attribute("object"), false);
					if (target == null)
						throw new InvalidOperationException(name + ": no object " + command.Attribute("object"));
					foreach (var behaviour in target.GetComponentsInChildren<MonoBehaviour>())
					{
						var routine = FindRoutine(behaviour.GetType(), method);
						if (routine == null) continue;
						yield return behaviour.StartCoroutine((IEnumerator)routine.Invoke(behaviour, null));
						yield break;
					}
					throw new InvalidOperationException(name + ": no coroutine " + method + " on " + target.name);
				}
			case "icon":
				{
					var interpreter = Global<Interpreter>.Instance;
					interpreter.IconID = (int?)command.Attribute("id") ?? 0;
					string subject = (string)command.Attribute("subject");
					interpreter.IconSubject = subject == "player" ? null : (subject ?? name);
					break;
				}
			case "item":
				{
					var owned = Global<PlayerState>.Instance;
					int item = (int)command.Attribute("id");
					if (command.Attribute("hide") != null)
						owned.SetItemHidden(item, owned.GetItemHidden(item) + (int)command.Attribute("hide"));
					else
						owned.SetItem(item, owned.GetItem(item) + ((int?)command.Attribute("add") ?? 1));
					break;
				}
			default:
				throw new InvalidOperationException(name + ": unknown command " + command.Name.LocalName);
		}
	}

	// "player" is the player's sprite (or object), none or "self" this object, else the one so named.
	GameObject FindObject(string who, bool sprite)
	{
		if (who == "player")
			return sprite ? Globals.PlayerSprite : Globals.Player;
		if (string.IsNullOrEmpty(who) || who == "self")
			return gameObject;
		return GameObject.Find(who);
	}

	static MethodInfo FindRoutine(Type type, string method)
	{
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
		{
			var found = type.GetMethod(method, flags, null, Type.EmptyTypes, null);
			if (found != null && typeof(IEnumerator).IsAssignableFrom(found.ReturnType))
				return found;
		}
		return null;
	}
}
