// Stand-in for the OneSignal push plug-in: init chain and ids work locally; no push service is reached.
using System;
using System.Collections.Generic;

/// <summary>
/// The init chain registers the open handler and makes this device's user id (a new Guid);
/// posting a notification answers through the failure callback, as there is no push service here.
/// </summary>
public static class OneSignal
{
    public enum OSInFocusDisplayOption
    {
        Notification,
    }

    public delegate void NotificationOpened(OSNotificationOpenedResult result);
    public delegate void OnPostNotificationSuccess(Dictionary<string, object> response);
    public delegate void OnPostNotificationFailure(Dictionary<string, object> response);

    public static OSInFocusDisplayOption inFocusDisplayType;

    static string userId;

    public class UnityBuilder
    {
        NotificationOpened notificationOpened;

        public UnityBuilder HandleNotificationOpened(NotificationOpened handler)
        {
            notificationOpened = handler;
            return this;
        }

        public void EndInit()
        {
            if (userId == null)
            {
                userId = Guid.NewGuid().ToString();
            }
        }
    }

    public static UnityBuilder StartInit(string appID)
    {
        return new UnityBuilder();
    }

    /// <summary>The user id is null until EndInit has run.</summary>
    public static OSPermissionSubscriptionState GetPermissionSubscriptionState()
    {
        return new OSPermissionSubscriptionState
        {
            subscriptionStatus = new OSSubscriptionState { userId = userId }
        };
    }

    public static void PostNotification(Dictionary<string, object> data, OnPostNotificationSuccess onSuccess,
        OnPostNotificationFailure onFailure)
    {
        if (onFailure != null)
        {
            onFailure(new Dictionary<string, object> { { "error", "no push service" } });
        }
    }
}

public class OSNotificationOpenedResult { }

public class OSPermissionSubscriptionState
{
    public OSSubscriptionState subscriptionStatus;
}

public class OSSubscriptionState
{
    public string userId;
}

namespace OneSignalPush.MiniJSON
{
    public static class Json
    {
        public static string Serialize(object obj)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(obj);
        }
    }
}
