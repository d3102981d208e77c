/*
 * A requirement entry showing held against required amounts, and running a callback on press.
 */
using UnityEngine;
using UnityEngine.UI;

public class RequireItem : MonoBehaviour {
    public MButton btn;
    public Image icon;
    public Text require;

    public void SetIcon (Sprite sprite) {
        icon.sprite = sprite;
    }
    public void SetRequire (int require, int have) {
        string strColor = "green";
        if (have < require) {
            strColor = "red";
        }
        // Only the held amount is coloured. For example, require 5 and have 3 gives
        // "<color=red>3</color> / 5"; having at least the required amount shows green.
        this.require.text = string.Format ("<color={0}>" + have + "</color> / " + require, strColor);
    }
    public void SetTouchAction (System.Action action) {
        btn.SetAction ((object w) => { action (); });
    }
}
