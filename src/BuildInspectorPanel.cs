/*
 * Holds four action buttons (rotate, confirm, delete, flip) for an object being placed. Callers
 * register a callback per button through the Set*Action methods and choose which buttons are
 * visible with SetShowFunction. Start wires each button to read its stored callback at click time,
 * so callbacks can be swapped later without adding listeners again.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildInspectorPanel : MonoBehaviour {
    public Button btnRotate;
    public Button btnConfirm;
    public Button btnDelete;
    public Button btnFlip;
    System.Action rotateAct;
    System.Action confirmAct;
    System.Action deleteAct;
    System.Action flipAct;
    public RectTransform rectTrans;
    void Start () {
        // Start replaces any assigned rectTrans with this object's own RectTransform, which
        // GetRect then returns; before Start, GetRect gives the serialized value.
        rectTrans = GetComponent<RectTransform> ();
        btnRotate.onClick.AddListener (delegate { if (rotateAct != null) { rotateAct (); } });
        btnConfirm.onClick.AddListener (delegate { if (confirmAct != null) { confirmAct (); } });
        btnDelete.onClick.AddListener (delegate { if (deleteAct != null) { deleteAct (); } });
        btnFlip.onClick.AddListener (delegate { if (flipAct != null) { flipAct (); } });
    }
    /// <summary>
    /// Hides all four buttons first, then shows only the names given, matched exactly and
    /// case-sensitively; unknown names are ignored. For example, ("rotate","delete") leaves confirm
    /// and flip hidden, and a call with no arguments hides every button.
    /// </summary>
    public void SetShowFunction (params string[] btnNames) {
        TurnOffAllBtn ();
        foreach (string btnName in btnNames) {
            if (btnName == "flip") {
                btnFlip.gameObject.SetActive (true);
            } else if (btnName == "rotate") {
                btnRotate.gameObject.SetActive (true);
            } else if (btnName == "confirm") {
                btnConfirm.gameObject.SetActive (true);
            } else if (btnName == "delete") {
                btnDelete.gameObject.SetActive (true);
            }
        }
    }
    void TurnOffAllBtn () {
        btnRotate.gameObject.SetActive (false);
        btnConfirm.gameObject.SetActive (false);
        btnDelete.gameObject.SetActive (false);
        btnFlip.gameObject.SetActive (false);
    }
    public void SetConfirmAvailable (bool available) {
        btnConfirm.gameObject.SetActive (available);
    }
    public void SetRotateAction (System.Action act) {
        rotateAct = act;
    }
    public void SetConfirmAction (System.Action act) {
        confirmAct = act;
    }
    public void SetDeleteAction (System.Action act) {
        deleteAct = act;
    }
    public void SetFlipAction (System.Action act) {
        flipAct = act;
    }
    public RectTransform GetRect () {
        return rectTrans;
    }
}
