/*
 * Each OnToggle event flips one flag and enables or disables every MeshCollider found when Start
 * ran, so colliders created later are not affected; the first toggle turns them off.
 */
using UnityEngine;
using ZMCConst;

public class OnOffFeature : MonoBehaviour {

    public GameObject[] collision;
    private Collider[] cols;
    private bool collsionOn = true;

	// Use this for initialization
	void Start () {
        Evt.Ins.AutoRegister(GameEvent.OnToggle.ToString(), OnToggle, gameObject);
        cols = FindObjectsOfType<MeshCollider>();
    }
	
	private void OnToggle(object obj) {
        collsionOn = !collsionOn;
        if (collsionOn) {
            foreach (Collider col in cols) {
                col.enabled = true;
            }
        } else {
            foreach (Collider col in cols) {
                col.enabled = false;
            }
        }
    }
}
