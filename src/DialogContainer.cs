using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows what a container holds before it is opened: title, description and one price line (icon,
/// amount) per item. The caller sets the close and open actions.
/// </summary>
public class DialogContainer : MonoBehaviour
{
    public Text title;
    public Text desc;
    public Transform itemContainer;
    public MButton btnClose;
    public MButton btnOpen;

    public void SetTitle(string title)
    {
        this.title.text = title;
    }

    public void SetDesc(string desc)
    {
        this.desc.text = desc;
    }

    public void SetItems(List<ResourcePack> listItem)
    {
        foreach (ResourcePack resPack in listItem)
        {
            PriceItem item = (Instantiate(ResLoader.Ins.Load<Object>("UI/PriceItem", true, string.Empty)) as GameObject).GetComponent<PriceItem>();
            item.SetIconSprite(AutoGenManagers<Mapping>.Ins.GetSmallSizeSpriteFrom(resPack.objID));
            item.SetAmount(resPack.amount);
            Utils.SetParent(item.transform, itemContainer);
        }
    }
}
