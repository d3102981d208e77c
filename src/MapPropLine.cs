/*
 * One property row whose rating ticks the first markCount of three toggles.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapPropLine : MonoBehaviour {
    public Text propName;
    public Transform toggleContainer;
    public void SetMark (int markCount) {
        // Reads the first three children only. For example, markCount 2 ticks two toggles, and 0
        // ticks none.
        for (int i = 0; i < 3; i++) {
            Toggle tog = toggleContainer.GetChild (i).GetComponent<Toggle> ();
            if (i < markCount) {
                tog.isOn = true;
            } else {
                tog.isOn = false;
            }
        }
    }
}
