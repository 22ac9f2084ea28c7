/*
 * Sends a named event with key–value data to PlayFab when analytics are enabled, developer mode is
 * off and the player is logged in. It separately writes the event to the Unity log unless that log
 * is disabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class WelnoriaAnalytics : MonoBehaviour {
    public static void CustomEvent(string customEventName, Dictionary<string, object> eventData) {

        if (!Game.debugDisableUnityAnalytics && !Game.developerMode && PlayfabManager.loggedIn) {
            var request = new PlayFab.ClientModels.WriteClientPlayerEventRequest() {
                EventName = customEventName,
                Body = eventData,
            };

            PlayFab.PlayFabClientAPI.WritePlayerEvent(request, null, null, null);
        }


        if (!Game.debugDisableDebugLogAnalytics) {
            string log = customEventName + "\n";
            foreach (KeyValuePair<string, object> entry in eventData) {
                // Each entry becomes a tab-indented "key: value" line under the event name.
                log = log + "\t" + entry.Key + ": " + entry.Value.ToString() + "\n";
            }
            Debug.Log(log);
        }
    }

	public static void GameAnalyticsEvent (string eventName, float number) {
	}
}
