/*
 * An inventory slot that extends DragableItem with display controls: icon, stack count, durability
 * bar, empty-slot symbol, disabled overlay and highlight. The symbol, disableImg and HL images are
 * null-checked, so a prefab may leave them out. A tap on the button runs the callback set by
 * SetOnTouch.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryItem : DragableItem {
    public Image icon;
    public Text amount;
    public Slider durationBar;
    public Button btn;
    public Image symbol;
    public Image disableImg;
    public Image HL;
    System.Action onTouchAction;
    void Start () {
        btn.onClick.AddListener (delegate { if (onTouchAction != null) { onTouchAction (); } });
    }
    public void SetIcon (Sprite sprite) {
        icon.gameObject.SetActive (true);
        icon.sprite = sprite;
        icon.preserveAspect = true;
        if (symbol != null) {
            symbol.gameObject.SetActive (false);
        }
    }
    public void SetAmount (int amount) {
        // Counts below 2 hide the label, so a single item or an empty stack shows no number; 5
        // shows "5".
        if (amount < 2) {
            ShowAmount (false);
            return;
        }
        ShowAmount (true);
        this.amount.text = amount + string.Empty;
    }
    public void SetDuration (float duration) {
        this.durationBar.gameObject.SetActive (true);
        durationBar.value = duration;
    }
    public void ShowAmount (bool show) {
        amount.gameObject.SetActive (show);
    }
    public void ShowDurationBar (bool show) {
        durationBar.gameObject.SetActive (show);
    }

    /// <summary>
    /// The slot switches to the placeholder symbol, if one exists, in place of icon, count and bar.
    /// </summary>
    internal void SetEmpty () {
        icon.gameObject.SetActive (false);
        ShowAmount (false);
        ShowDurationBar (false);
        if (symbol != null) {
            symbol.gameObject.SetActive (true);
        }
    }
    public void SetOnTouch (System.Action onTouch) {
        onTouchAction = onTouch;
    }
    /// <summary>
    /// Disabling hides the bar, count and icon, but enabling again only removes the overlay. The
    /// setters must run again to show the content.
    /// </summary>
    public void SetDisable (bool disable) {
        if (disableImg == null) {
            return;
        }
        disableImg.gameObject.SetActive (disable);
        if (disable) {
            durationBar.gameObject.SetActive (false);
            amount.gameObject.SetActive (false);
            icon.gameObject.SetActive (false);
        }
    }
    public void HighLight (bool hl) {
        if (HL == null) {
            return;
        }
        HL.gameObject.SetActive (hl);
    }
}
