/*
 * Keeps a listed set of PlayerPrefs string keys in step with the player's PlayFab user data. Local
 * saves are pushed by stamping a sync date and identity, then uploading every listed key. Account
 * updates from PlayfabManager pull remote data when it belongs to another identity or is newer.
 * Save and Delete wrap the SaveGame operations and then push through the static instance.
 */
using UnityEngine;
using System;
using MimeDex.SaveStorage;
using System.Collections.Generic;
using PlayFab.ClientModels;

public class SaveSyncManager : Global<SaveSyncManager> {

    /// <summary>
    /// Only these PlayerPrefs keys are uploaded or overwritten; other keys are never synced.
    /// </summary>
    public string[] StoredStrings;

    public DateTime SaveSyncDate {
        get {
            // With no stored date, MinValue is returned, so any remote date counts as newer.
            if (PlayerPrefs.HasKey("SaveSyncDate")) {
                return PlayerPrefs.GetString("SaveSyncDate").ToDateTime();
            } else {
                return DateTime.MinValue;
            } 
        }
        set {
            // Stored with ToBinaryString and read back with ToDateTime, so those two conversions
            // must stay paired.
            PlayerPrefs.SetString("SaveSyncDate", value.ToBinaryString());
        }

    }

    public string SaveSyncIdentity {
        get {
            return PlayerPrefs.GetString("SaveSyncIdentity", String.Empty);
        }

        set {
            PlayerPrefs.SetString("SaveSyncIdentity", value);
        }
    }

    public override void Awake()
    {
        base.Awake();
        // Subscribed in Awake and removed in OnDestroy, so account updates only reach a live
        // manager.
        PlayfabManager.AccountInfoUpdated += OnAccountUpdated;
    }

    private void OnDestroy()
    {
        PlayfabManager.AccountInfoUpdated -= OnAccountUpdated;
    }

    private void OnAccountUpdated()
    {
        if (PlayfabManager.Instance)
        {
            Debug.Log("Reloading remote data from facebook account.");
            ReloadSavesFromRemote(PlayfabManager.Instance.accountInfo.PlayFabId,
                PlayfabManager.Instance.userData);
        }
        else {
            Debug.LogError("Playfab Manager not found! Skipping data update...");
        }
    }

    /// <summary>
    /// The date and identity are stamped and flushed before the upload is built, so the uploaded
    /// SaveSyncDate equals the local one. Keys missing locally are sent as null, which removes them remotely.
    /// </summary>
    public void OverwriteRemoteSave()
    {

        if (PlayfabManager.Instance == null) {
            Debug.LogWarning("Playfab is null, can't sync saves");
            return;
        }

        SaveSyncDate = DateTime.Now;
        SaveSyncIdentity = PlayfabManager.Instance.accountInfo.PlayFabId;
        PlayerPrefs.Save();
        Dictionary<string, string> dictionary = new Dictionary<string, string>();

        foreach (var item in StoredStrings)
        {
            dictionary[item] = PlayerPrefs.HasKey(item) ? PlayerPrefs.GetString(item) : null;
        }

        dictionary["SaveSyncDate"] = PlayerPrefs.GetString("SaveSyncDate");
        dictionary["SaveSyncIdentity"] = SaveSyncIdentity;

        // Exceptions thrown while starting the upload are logged and not rethrown, so the local
        // save still stands.
        try
        {
            PlayfabManager.Instance.ClientUpdateUserData(dictionary);
        }
        catch (Exception ex) {
            Debug.LogError(ex);
        }

    }

    void OverwriteLocalSave(DateTime remoteDate, string newIdentity, IDictionary<string, UserDataRecord> dictionary) {
        SaveSyncDate = remoteDate;
        SaveSyncIdentity = newIdentity;

        // Listed keys missing remotely are deleted locally, matching how uploads send missing keys
        // as null.
        foreach (var item in StoredStrings)
        {
            if (dictionary.ContainsKey(item))
            {
                PlayerPrefs.SetString(item, dictionary[item].Value);
            }
            else {
                PlayerPrefs.DeleteKey(item);
            }
        }
        PlayerPrefs.Save();
    }

    public void ReloadSavesFromRemote(string identity, IDictionary<string, UserDataRecord> dictionary) {
        if (dictionary.ContainsKey("SaveSyncDate"))
        {
            DateTime remoteDate = dictionary["SaveSyncDate"].Value.ToDateTime();
            DateTime localDate = SaveSyncDate;
            string localIdentity = SaveSyncIdentity;

            // Remote data wins when it was stamped by a different identity or at a later time. For
            // the same identity, remote 10:00 against local 10:05 is ignored.
            if (identity != localIdentity || remoteDate > localDate) {
                OverwriteLocalSave(remoteDate, identity, dictionary);
                Debug.Log("Data reloaded!");
            } else {
                Debug.Log("Invalid remote data, ignoring...");
            }
        }
        else {
            Debug.LogWarning("No remote data, ignoring...");
        }
    }

    /// <summary>
    /// Saves the current game locally first, then pushes every listed key through Sync.
    /// </summary>
    new public static void Save()
    {
        SaveGame.Save(SaveGame.Current);
        Sync();
    }

    public static void Sync() {
        // When no manager instance exists, nothing is uploaded and only a warning is logged.
        if (Global<SaveSyncManager>.Instance != null)
        {
            Global<SaveSyncManager>.Instance.OverwriteRemoteSave();
        }
        else
        {
            Debug.LogWarning("Can't sync data online...");
        }
    }
    /// <summary>
    /// Syncs after deleting; the upload sends the slot as null, so the remote copy loses it too.
    /// </summary>
    new public static void Delete(string slotName)
    {
        SaveGame.Delete(slotName);
        Sync();
    }
}
