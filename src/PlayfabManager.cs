/*
 * Keeps one persistent instance that logs the player into PlayFab, using the device's unique
 * identifier as a custom ID and creating an account on first use. Awake enforces the single
 * instance and sets the title ID before Start logs in. On success the static loggedIn flag turns
 * true and a sessionStarted analytics event is sent.
 */
using UnityEngine;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using System;

public class PlayfabManager : MonoBehaviour
{
    public static PlayfabManager instance;
    public string PlayFabId;
    public static bool loggedIn;

    void Awake()
    {
        // The first instance wins and survives scene loads; any later copy destroys its own
        // GameObject.
        if (instance == null)
        {
            instance = this;
            loggedIn = false;
            DontDestroyOnLoad(gameObject);
            PlayFabSettings.TitleId = "YOUR_PLAYFAB_TITLE_ID";
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        Login(PlayFabSettings.TitleId);
    }

    void Login(string titleId)
    {
        var request = new LoginWithCustomIDRequest
        {
            TitleId = titleId,
            CreateAccount = true,
            CustomId = SystemInfo.deviceUniqueIdentifier
        };
        PlayFabClientAPI.LoginWithCustomID(request, (LoginResult result) =>
        {
            PlayFabId = result.PlayFabId;
            Debug.Log("Got PlayFabID: " + PlayFabId);

            var s = "(";
            if (result.NewlyCreated == true)
                s += "new ";
            else
                s += "existing ";
            Debug.Log(s + "account)");

            // Other code can poll this static flag; it becomes true only here, after a successful
            // login.
            loggedIn = true;

            WelnoriaAnalytics.CustomEvent("sessionStarted", new Dictionary<string, object>
            {
                { "getNextAvailableSaveSlot", GameState.getNextAvailableSaveSlot() }
            });
        }, OnPlayfabLoginError);
    }

    static Action<PlayFabError> OnPlayfabLoginError = error =>
    {
        Debug.Log("Error logging in player with custom ID:");
        Debug.Log(error.ErrorMessage);
    };
}
