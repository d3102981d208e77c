using UnityEngine;

/// <summary>
/// The shop screen: one child of tabContainer per StoreTab, named after it; ShowTab shows that tab
/// alone.
/// </summary>
public class StoreView : Crl<StoreView>
{
    public Transform tabContainer;

    public void ShowTab(ZMCConst.StoreTab tab)
    {
        foreach (Transform child in tabContainer)
        {
            child.gameObject.SetActive(child.name == tab.ToString());
        }
    }
}
