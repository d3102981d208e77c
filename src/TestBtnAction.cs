/*
 * On each enable, removes and then re-adds the log listener, so repeated enables leave a single
 * registration.
 */
using UnityEngine;
using UnityEngine.UI;
using ZMCConst;

public class TestBtnAction : MonoBehaviour {
    public Button btn;

	// Use this for initialization
	void Start () {
    }

    private void OnEnable() {
        btn.onClick.RemoveListener(LogTestMessage);
        btn.onClick.AddListener(LogTestMessage);
    }

    public void LogTestMessage() {
        Debug.Log("aahaha");
    }
}
