using UnityEngine;
using UnityEngine.UI;

public class PriceItem : MonoBehaviour {
    public Image icon;
    public Text amount;
    Color normalColor;
    void Awake () {
        normalColor = amount.color;
    }
    public void SetIconSprite (Sprite sprite) {
        icon.sprite = sprite;
    }
    /// <summary>
    /// Red when asked, else the colour the item came with.
    /// </summary>
    public void SetAmount (int amount, bool isRed = false) {
        this.amount.text = amount + string.Empty;
        if (isRed) {
            this.amount.color = Color.red;
        } else {
            this.amount.color = normalColor;
        }
    }
}
