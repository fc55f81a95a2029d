/*
 * Tracks which item the fish currently carries. Interpreter switch 420 + i marks item index i as
 * caught, and variable 480 stores the current index. ChooseItem moves past an index that is
 * already caught. Capture hands out the item, marks its index as caught and picks a different
 * uncaught index. The object follows the scene object named p3 every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class Fish : SingletonBehaviour<Fish>
{
    public SpriteRenderer FishCursor;
    public Sprite[] sprites;
    /// <summary>
    /// items, sprites, CursorSprites and Difficulties are all read at the same item index, so each
    /// needs at least items.Length entries.
    /// </summary>
    public int[] items;
    public Sprite[] CursorSprites;
    public float Difficulty { get; set; }
    public float[] Difficulties = new float[] {
        0.5f, 0.5f, 0.5f, 0.5f,
        0.5f, 0.5f, 0.5f, 0.5f,
        0.5f, 0.5f, 0.5f};

    GameObject LineVertex;
    
    public bool HasMoreItems()
    {
        for (int i = 0; i < items.Length; i++)
            if (Global<Interpreter>.Instance.GetSwitch(420 + i) == 0)
                return true;
        return false;
    }

    /// <summary>
    /// Picks uniformly among the uncaught indices other than the current one; if none qualify, for
    /// example when the current item is the last uncaught one, ItemIndex stays unchanged.
    /// </summary>
    public void NextItem()
    {
        int old = ItemIndex;
        List<int> list = new List<int>();
        for (int i = 0; i < items.Length; i++)
        {
            if (Global<Interpreter>.Instance.GetSwitch(420 + i) == 0 && i != old)
                list.Add(i);
        }
        if (list.Count > 0)
            ItemIndex = list[UnityEngine.Random.Range(0, list.Count)];
    }

    public void Reset()
    {
        ChooseItem();
    }

    public KeyValuePair<int, string> Capture()
    {
        int item = items[ItemIndex];
        string name = Translate.StringByIndex[item + 1];

        int count = Global<PlayerState>.Instance.GetItem(item);
        // Item 13 only grants the achievement; it is not added to the inventory and plays no item
        // sound.
        if (item == 13)
            Achievements.GiveAchievement("fisherman");
        else
        {
            GlobalBehaviour<MusicManager>.Instance.PlaySound("item");
            Global<PlayerState>.Instance.SetItem(item, count + 1);
        }

        Global<Interpreter>.Instance.SetSwitch(420 + ItemIndex, 1);

        // Only the index moves here; the sprites and Difficulty change when Reset calls
        // ChooseItem.
        NextItem();

        return new KeyValuePair<int, string>(item, name);
    }

    private void Start()
    {
        LineVertex = GameObject.Find("p3");
        ChooseItem();
    }

    private void ChooseItem()
    {
        int item = ItemIndex;

        if (Global<Interpreter>.Instance.GetSwitch(420 + item) > 0)
        {
            NextItem();
            item = ItemIndex;
        }

        FishCursor.sprite = CursorSprites[item];
        this.Difficulty = Difficulties[item];
        ItemSprite = sprites[item];
    }

    private void Update()
    {
        transform.position = LineVertex.transform.position;
    }

    #region Properties
    Sprite ItemSprite { set => GetComponentInChildren<SpriteRenderer>().sprite = value; }
    static int ItemIndex { get => Global<Interpreter>.Instance.GetVariable(480);  set => Global<Interpreter>.Instance.SetVariable(480, value); }
    TranslationManager Translate { get => GetComponent<TranslationManager>(); }

    #endregion
}
