/*
 * A build-menu entry with an icon, name, highlight and a row of cost entries. Clicking its button
 * runs the callback last given to SetAction, read at click time.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildVarItem : MonoBehaviour {
    public Image icon;
    public Image hightlight;
    public Text itemName;
    public Button btn;
    public Transform priceContainer;
    System.Action act;
    // Start is called before the first frame update
    void Start () {
        btn.onClick.AddListener (delegate {
            if (act != null) {
                act ();
            }
        });
    }
    public void SetAction (System.Action act) {
        this.act = act;
    }
    public void SetHightLight (bool on) {
        hightlight.gameObject.SetActive (on);
    }
    public void SetItemName (string name) {
        itemName.text = name;
    }
    public void SetIconSprite (Sprite spr) {
        icon.sprite = spr;
    }
    /// <summary>
    /// Each call instantiates a new PriceItem under priceContainer, so repeating a material shows
    /// it twice. sufficient=false makes the amount red.
    /// </summary>
    public void AddPrice (ZMCConst.ObjID objID, int amount, bool sufficient) {
        PriceItem price = (Instantiate (ResLoader.Ins.Load<Object> ("UI/PriceItem", true, string.Empty)) as GameObject).GetComponent<PriceItem> ();
        price.SetIconSprite (Mapping.Ins.GetSmallSizeSpriteFrom (objID, ZMCConst.BuildVarID.None));
        price.SetAmount (amount, !sufficient);
        Utils.SetParent (price.transform, priceContainer);
    }
}
