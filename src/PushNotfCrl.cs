using UnityEngine;

/// <summary>
/// Starts the push service once (notifications shown even in focus). Made on demand.
/// </summary>
public class PushNotfCrl : MonoBehaviour
{
    const string APP_ID = "YOUR_ONESIGNAL_APP_ID";
    bool isInit = false;

    public void Init()
    {
        if (isInit)
        {
            return;
        }
        isInit = true;
        OneSignal.StartInit(APP_ID)
            .HandleNotificationOpened(OnNotificationOpened)
            .EndInit();
        OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;
    }

    void OnNotificationOpened(OSNotificationOpenedResult result)
    {
    }
}
