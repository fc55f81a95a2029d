/*
 * Holds the player's save data: item quantities, items set aside as lost, the set of every item
 * ever gained, and a death count. The current prince name and dynasty number are derived from that
 * death count. PlayerData is the serialized form handed out by GetData and replaced by SetData.
 * SetItemHidden moves quantity out of items into lostItems, and RecoverItems then adds it back
 * while CommitLostItems discards it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;


public class PlayerState : Global<PlayerState> {
	/// <summary>
	/// Paired by index with ROMAN_KEYS, largest value first, for the greedy conversion in
	/// romanNumber.
	/// </summary>
	private static readonly string[] ROMAN = new string[] {
		"M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I", " "
	};
	private static readonly int[] ROMAN_KEYS = new int[] {
		1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1, 0
	};

	private static readonly string[] NAMES = new string[] {
		"Stephen",
		"Philip",
		"Edward",
		"Charles",
		"Kumara",
		"William",
		"Salim"
	};

	//Inventory consists of items with this init ID
	private const int ITEMS_COUNT = 24;

	[XmlRoot("PlayerData")]
    public class PlayerData
    {
        [XmlAttribute]
        public int dieCount;
		[XmlElement]
		public SerializableDictionary<int, int> lostItems;
		[XmlElement]
		public SerializableDictionary<int, int> items;
		[XmlElement]
		public HashSet<int> totalGainedItems;

        public PlayerData()
        {
			dieCount = 0;
			items = new SerializableDictionary<int, int>();
			lostItems = new SerializableDictionary<int, int>();
			totalGainedItems = new HashSet<int>();
        }
    }

    PlayerData playerData = new PlayerData();

	public void Reset() {
		playerData = new PlayerState.PlayerData();
	}

	/// <summary>
	/// An out-of-range id is only logged and still stored. The achievement fires once 24 distinct
	/// ids have been gained, and a quantity of 0 removes the entry and clears the selection if this
	/// item was selected.
	/// </summary>
	public void SetItem(int item, int quantity) {
		//This should check that item id is valid
		if (item >= ITEMS_COUNT)
			Debug.LogError ("WRONG ITEMS COUNT OR ITEM ID PASSED. EXPECTING < " + ITEMS_COUNT + ", GOT " + item);
		if (quantity > 0) {
			playerData.totalGainedItems.Add (item);
			if (playerData.totalGainedItems.Count >= ITEMS_COUNT)
				Achievements.GiveAchievement ("beggar");
		}
        playerData.items[item] = quantity;
		if (playerData.items [item] == 0) {
			playerData.items.Remove(item);
			if (Global<Interpreter>.Instance.GetItem () == item)
				Global<Interpreter>.Instance.UnsetItem ();
		}
	}

	public int GetItem(int item) {
        if (playerData.items.ContainsKey(item))
            return playerData.items[item];
        else
            return 0;
    }

	public void SetItemHidden(int item, int quantity) {
		// The quantity is the new hidden total, not an increment: holding 5 and hiding 2 leaves 3
		// and 2; hiding 3 next gives 3 + 2 - 3 = 2 held.
		playerData.items [item] = GetItem (item) + GetItemHidden (item) - quantity;
		playerData.lostItems [item] = quantity;
		if (playerData.lostItems [item] == 0) {
			playerData.lostItems.Remove (item);
		}
		if (Global<Interpreter>.Instance.GetItem () == item)
			Global<Interpreter>.Instance.UnsetItem ();
	}

	public int GetItemHidden(int item) {
		if (playerData.lostItems.ContainsKey (item))
			return playerData.lostItems [item];
		else
			return 0;
	}

	public void CommitLostItems() {
		playerData.lostItems = new SerializableDictionary<int, int>();
	}

	public void RecoverItems() {
		// Only items still present in items get their lost amount back; lost amounts for removed
		// items are discarded when lostItems is reset.
		foreach (var item in playerData.lostItems) {
			if (playerData.items.ContainsKey (item.Key)) {
				playerData.items [item.Key] += item.Value;
			}
		}
		playerData.lostItems = new SerializableDictionary<int, int> ();
	}

	public void die() {
		playerData.dieCount += 1;
        Global<Interpreter>.Instance.SetVariable(666, playerData.dieCount);
		Global<Interpreter>.Instance.SetVariable (667, ActualPlayer);

		// After each seventh death the index wraps to 0, and the extra call moves it on: a count
		// of 6 becomes 7, then 8, so index 0 is only ever the starting prince.
		if (ActualPlayer == 0) {
			die();
			Achievements.GiveAchievement ("dinasty_killer");
		}
	}

	public int ActualDinasty {
		get {
			// A count of 8 gives dynasty 8 / 7 + 1 = 2, so ActualName is NAMES[1] followed by II.
			return playerData.dieCount / NAMES.Length + 1;
		}
	}

	public int ActualPlayer {
		get {
			return playerData.dieCount % NAMES.Length;
		}
	}

	public string ActualName {
		get {
			return NAMES [ActualPlayer] + " " + romanNumber (ActualDinasty);
		}
	}

	/// <summary>
	/// Greedy subtraction: for 14, X leaves 4, then IV leaves 0, giving XIV; zero or negative input
	/// gives an empty string.
	/// </summary>
	string romanNumber(int number) {
		var roman = string.Empty;
		var i = 0;
		while (i < ROMAN.Length && number > 0) {
			var diff = number - ROMAN_KEYS [i];
			if (diff >= 0) {
				roman += ROMAN [i];
				number = diff;
			} else {
				i++;
			}
		}
		return roman;
	}

	public int PrincesUnlocked {
		get { 
			// Capped at the number of names: a count of 0 gives 1, and 6 or more gives 7.
			if (DieCount + 1 > NAMES.Length)
				return NAMES.Length;
			else
				return DieCount + 1;
		}
	}


    public int DieCount
    {
        get { return playerData.dieCount; }
		set { playerData.dieCount = value; }
    }

	public PlayerData GetData()
    {
        return playerData;
    }

	public void SetData(PlayerData data) {
		playerData = data;
	}
}
