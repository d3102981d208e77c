using UnityEngine;
using UnityEngine.UI;

public class PriceItem : MonoBehaviour {
    public Image icon;
    public Text amount;
    public void SetIconSprite (Sprite sprite) {
        icon.sprite = sprite;
    }
    /// <summary>
    /// Red is never cleared; a reused item stays red after a later call with false.
    /// </summary>
    public void SetAmount (int amount, bool isRed = false) {
        this.amount.text = amount + string.Empty;
        if (isRed) {
            this.amount.color = Color.red;
        }
    }
}
