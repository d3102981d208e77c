/*
 * Keeps the last awakened instance in Ins; Append adds each string as a new line.
 */
using UnityEngine;
using UnityEngine.UI;

public class DLog : MonoBehaviour {
    public static DLog Ins;
    public Text debugText;

	// Use this for initialization
	void Awake () {
        Ins = GetComponent<DLog>();
    }

    public void Append(string str) {
        debugText.text = debugText.text + "\n" + str;
    }
}
