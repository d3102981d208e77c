/*
 * A blueprint list entry: setters fill its icon, name, lock overlay and highlight. A click on its
 * button runs whatever callback SetAction last stored.
 */
using UnityEngine;
using UnityEngine.UI;

public class BluePrintItem : MonoBehaviour {
    public Image imgIcon;
    public Image HL;
    public Text itemName;
    public Image lockImg;
    public Button btn;
    System.Action act;
    // Start is called before the first frame update
    void Start () {
        // The listener reads act at click time, so SetAction can be called before or after Start.
        // With no action set, a click does nothing.
        btn.onClick.AddListener (delegate {
            if (act != null) {
                act ();
            }
        });
    }
    public void SetIcon (Sprite sprite) {
        imgIcon.sprite = sprite;
    }
    public void SetName (string name) {
        itemName.text = name;
    }
    /// <summary>
    /// A locked entry shows the lock image and draws the icon at half alpha; unlocking restores
    /// full alpha. The icon's RGB is kept either way.
    /// </summary>
    public void SetIsLock (bool isLock) {
        lockImg.gameObject.SetActive (isLock);
        Color imgColor = imgIcon.color;
        if (isLock) {
            imgColor.a = 0.5f;
            imgIcon.color = imgColor;
        } else {
            imgColor.a = 1f;
            imgIcon.color = imgColor;
        }
    }
    public void SetAction (System.Action act) {
        this.act = act;
    }
    public void SetSelected (bool selected) {
        HL.gameObject.SetActive (selected);
    }
}
