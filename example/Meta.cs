// The host's part (stands in for the Unity scene object holding the billing plug-in): the Sdkbox IAP
// component with its events wired to SDKBoxHandler, as the Inspector does.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Made inactive: the caller may SetInited before SetActive(true) requests the products.
    /// </summary>
    public static SDKBoxHandler Billing(params Sdkbox.Product[] products)
    {
        GameObject go = Build.Root("SDKBox", typeof(Sdkbox.IAP), typeof(SDKBoxHandler));
        Sdkbox.IAP iap = go.GetComponent<Sdkbox.IAP>();
        SDKBoxHandler handler = go.GetComponent<SDKBoxHandler>();
        iap.products = products;
        iap.onInitialized += handler.OnInitSuccess;
        iap.onProductRequestSuccess += handler.OnRequestProductSuccess;
        iap.onSuccess += handler.OnBuySuccess;
        iap.onFailure += handler.OnBuyFailed;
        return handler;
    }
}
