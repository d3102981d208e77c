/*
 * A map details dialog. Start wires the close button to hide this view through DialogController
 * and hides the template row. AddPropName clones that row once per property, activates the copy,
 * and fills in its name and its rating of up to three marks.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapInfoView : MonoBehaviour {
    public MButton btnClose;
    public Text mapName;
    public Image mapSprite;
    public MButton btnWalk;
    public MButton btnRun;
    public MButton btnWatchVideo;
    public MButton btnDrive;
    public Transform propContainer;
    public GameObject samplePropLine;

    void Start () {
        btnClose.SetAction ((object w) => { Close (); });
        samplePropLine.SetActive (false);
    }
    public void Close () {
        DialogController.Ins.Hide (this.transform);
    }

    public void AddPropName (string propName, int value) {
        MapPropLine line = Instantiate (samplePropLine).GetComponent<MapPropLine> ();
        line.gameObject.SetActive (true);
        Utils.SetParent (line.transform, propContainer);
        line.propName.text = propName;
        line.SetMark (value);
    }
    public void SetRunEnergyCost (int energyCost) {
        // Writes the cost into the Text on a child named "Amount" found anywhere under the run
        // button.
        Utils.FindDeepChild (btnRun.transform, "Amount").GetComponent<Text> ().text = string.Empty + energyCost;
    }
}
