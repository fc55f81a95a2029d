using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The story's state: switches, variables, self switches, the held item and what the player may do.
/// </summary>
public class Interpreter : Global<Interpreter>
{
	public enum STATE { NONE, EVENT, MENU, TELEPORTING }

	/// <summary>
	/// The part that is saved with the game.
	/// </summary>
	[XmlRoot("MapData")]
	public class InterpreterData
	{
		public SerializableDictionary<int, int> switches;
		public SerializableDictionary<int, int> variables;
		public SerializableDictionary<string, int> selfSwitches;
		public int item;

		public InterpreterData()
		{
			switches = new SerializableDictionary<int, int>();
			variables = new SerializableDictionary<int, int>();
			selfSwitches = new SerializableDictionary<string, int>();
			item = -1;
		}
	}

	// The canvas scales to this height whatever the screen.
	private const float UI_HEIGHT = 1080f;

	public static event EventHandler StateChanged;

	/// <summary>
	/// Event id to the name of its GameObject in the current map; 0 is the player.
	/// </summary>
	public Dictionary<int, string> events = new Dictionary<int, string>();

	public int IconID { get; set; }
	public string IconSubject { get; set; }

	private InterpreterData data = new InterpreterData();
	private STATE state = STATE.NONE;


	public STATE State
	{
		get { return state; }
		set
		{
			if (state == value) return;
			state = value;
			if (StateChanged != null) StateChanged(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// True while something else runs (event, menu, teleport): the player may not act.
	/// </summary>
	public bool Idling
	{
		get { return state != STATE.NONE; }
	}

	public int GetSwitch(int id)
	{
		int value;
		return data.switches.TryGetValue(id, out value) ? value : 0;
	}

	public void SetSwitch(int id, int value)
	{
		data.switches[id] = value;
	}

	public int GetVariable(int id)
	{
		int value;
		return data.variables.TryGetValue(id, out value) ? value : 0;
	}

	public void SetVariable(int id, int value)
	{
		data.variables[id] = value;
	}

	/// <summary>
	/// The map the self switches of this scene belong to.
	/// </summary>
	public int MapId
	{
		get { return SceneManager.GetActiveScene().buildIndex; }
	}

	static string SelfSwitchKey(int eventId, int mapId, InterpreterEvent.SELF_SWITCH_ID id)
	{
		return eventId + "_" + mapId + "_" + id;
	}

	public int GetSelfSwitch(int eventId, int mapId, InterpreterEvent.SELF_SWITCH_ID id)
	{
		int value;
		return data.selfSwitches.TryGetValue(SelfSwitchKey(eventId, mapId, id), out value) ? value : 0;
	}

	public void SetSelfSwitch(int eventId, int mapId, InterpreterEvent.SELF_SWITCH_ID id, int value)
	{
		data.selfSwitches[SelfSwitchKey(eventId, mapId, id)] = value;
	}

	/// <summary>
	/// The item in hand, -1 when none.
	/// </summary>
	public int GetItem()
	{
		return data.item;
	}

	public void SetItem(int item)
	{
		data.item = item;
	}

	public void UnsetItem()
	{
		data.item = -1;
	}

	public InterpreterData GetData()
	{
		return data;
	}

	/// <summary>
	/// Keeps the given object itself, so GetData returns that same instance.
	/// </summary>
	public void SetData(InterpreterData newData)
	{
		data = newData ?? new InterpreterData();
		if (data.switches == null) data.switches = new SerializableDictionary<int, int>();
		if (data.variables == null) data.variables = new SerializableDictionary<int, int>();
		if (data.selfSwitches == null) data.selfSwitches = new SerializableDictionary<string, int>();
	}

	/// <summary>
	/// Screen pixels to UI canvas units (origin bottom-left, like the screen).
	/// </summary>
	public static Vector2 ScreenToUIPoint(Vector2 screen)
	{
		return screen * (UI_HEIGHT / Screen.height);
	}

	public static float ScreenWidth
	{
		get { return Screen.width * (UI_HEIGHT / Screen.height); }
	}
}
