/*
 * Push notification test. Start initializes the OneSignal SDK and wires three buttons: one shows
 * this device's subscription user id, one schedules a notification to that id for ten seconds
 * later and keeps the id returned on success, and one deletes that scheduled notification through
 * the REST API. Cancelling depends on a successful post having filled notifID.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using OneSignalPush.MiniJSON;
using System;
using System.Net;

public class TestOneSignalAPI : MonoBehaviour {
    private string appID = "YOUR_ONESIGNAL_APP_ID";
    /// <summary>
    /// Stays empty until a post succeeds, so cancelling earlier sends a request with no
    /// notification id.
    /// </summary>
    private string notifID = string.Empty;
    public Button btnGetID;
    public Button btnPush;
    public Button btnCancel;
    public Text log;
    // Use this for initialization
    void Start () {
        OneSignal.StartInit(appID)
              .HandleNotificationOpened(HandleNotificationOpened)
              .EndInit();

        // Shows incoming notifications as system notifications even while the app is in focus.
        OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;

        btnGetID.onClick.AddListener(() => {
            log.text = OneSignal.GetPermissionSubscriptionState().subscriptionStatus.userId;
        });

        btnPush.onClick.AddListener(() => {
            string id = OneSignal.GetPermissionSubscriptionState().subscriptionStatus.userId;
            var notification = new Dictionary<string, object>();
            notification["contents"] = new Dictionary<string, string>() { { "en", "Test Message" } };
            notification["include_player_ids"] = new List<string>() { id };
            // Schedules delivery ten seconds after now, converted to UTC and formatted with the
            // "U" full date/time pattern.
            notification["send_after"] = DateTime.Now.ToUniversalTime().AddSeconds(10).ToString("U");
            OneSignal.PostNotification(
                notification,
                (System.Collections.Generic.Dictionary<string, object> responseSuccess) => {
                    notifID = responseSuccess["id"] as string;
                    log.text = "Notification posted successful! : " + notifID;
                },
                (System.Collections.Generic.Dictionary<string, object> responseFailure) => {
                    log.text = "Notification failed " + Json.Serialize(responseFailure);
                }
            );
        });

        btnCancel.onClick.AddListener(() => {
            WebRequest request = WebRequest.Create("https://onesignal.com/api/v1/notifications/" + notifID + "?app_id=" + appID);
            request.Method = "DELETE";
            // GetResponse is synchronous, so the click handler waits here for the server's reply.
            WebResponse response = request.GetResponse();
            log.text = "response : " + response;
        });
    }

    // Gets called when the player opens the notification.
    private void HandleNotificationOpened(OSNotificationOpenedResult result) {
    }
}
