/*
 * One save-slot button: it shows a preview picked from the save's progress switches, and on
 * selection becomes SaveSlot.Current and tells LoadSceneController which state to enter. The
 * controller reaches the chosen slot through Current for loading and deleting.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SaveSlot : MonoBehaviour
{
    public string SlotName;
    public Sprite[] Previews;
    public Sprite NoImage;

    public static SaveSlot Current;

    Image image;

    public bool IsNew
    {
        get
        {
            return !SaveGame.Exists(SlotName);
        }
    }

    private void Start()
    {
        image = GetComponent<Image>();
        SetupSlot();
    }

    public void SetSlotName(string name)
    {
        SlotName = name;
        SetupSlot();
    }

    private void SetupSlot()
    {
        if (!IsNew)
        {
            SaveGame data = null;

            try
            {
                data = SaveGame.Load(SlotName);
            }
            catch (Exception e)
            {
                Debug.LogError("Failed to load " + SlotName);
                Debug.LogError(e);

                // A save that fails to load is removed through SaveSyncManager and the slot shows
                // NoImage.
                SaveSyncManager.Delete(SlotName);
                image.sprite = NoImage;
                return;
            }

            int imageId = 0;
            // The first switch found on wins, checked 644, 544, 462, 371; a save with 371 and 462
            // set shows Previews[2], so Previews needs at least five entries.
            if (SwitchEnabled(data, 644))
                imageId = 4;
            else if (SwitchEnabled(data, 544))
                imageId = 3;
            else if (SwitchEnabled(data, 462))
                imageId = 2;
            else if (SwitchEnabled(data, 371))
                imageId = 1;
            else
                imageId = 0;

            image.sprite = Previews[imageId];
        }
        else
        {
            image.sprite = NoImage;
        }
    }

    private bool SwitchEnabled(SaveGame savegame, int id)
    {
        // A missing switch or a value of zero or less counts as off.
        return savegame.map_data.switches.ContainsKey(id) && savegame.map_data.switches[id] > 0;
    }

    public void Select()
    {
        // Set before the transition because the Selected case reads Current.SlotName and
        // EmptySelected loads through Current.
        Current = this;

        if (IsNew)
            SingletonBehaviour<LoadSceneController>.Instance.SetStateTransition(LoadSceneController.StateMachine.EmptySelected);
        else
            SingletonBehaviour<LoadSceneController>.Instance.SetStateTransition(LoadSceneController.StateMachine.Selected);
    }

    public void Destroy()
    {
        Current = null;
        SaveSyncManager.Delete(SlotName);
        SetupSlot();
    }

    public void Load()
    {
        // A new slot still becomes the current save name and goes to FirstMap, just without
        // loading any data.
        SaveGame.Current = SlotName;
        if (!IsNew)
        {
            var data = SaveGame.Load(SlotName);
            Global<PlayerState>.Instance.SetData(data.player_data);
            Global<Interpreter>.Instance.SetData(data.map_data);
        }
        StartCoroutine(SingletonBehaviour<LoadSceneController>.Instance.TeleportTo("FirstMap"));
    }
}
