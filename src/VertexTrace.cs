/*
 * A debug tool: each frame it moves a marker to the mesh vertex nearest this object, and the M key
 * records that vertex's index. The recorded list is logged comma-joined when the object is
 * destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class VertexTrace : MonoBehaviour {
    public Transform selectionMarker;
    public SkinnedMeshRenderer m;
    Vector3 [] mVer;
    List<int> listVerIdx = new List<int>();
    void Start () {
        mVer = m.sharedMesh.vertices;
    }
    void Update () {
        float minDis = float.MaxValue;
        Vector3 nearestVer3 = Vector3.zero;
        int minIdx = -1;
        for (int i = 0; i < mVer.Length; i++) {
            Vector3 nVer3 = mVer[i];
            // Vertex positions come from the shared mesh in its own local space and are compared
            // directly with this object's world position, with no transform applied.
            float curDis = Vector3.Distance (nVer3, this.transform.position);
            if (curDis < minDis) {
                minDis = curDis;
                nearestVer3 = nVer3;
                minIdx = i;
            }
        }
        selectionMarker.position = nearestVer3;
        if (Input.GetKeyDown (KeyCode.M)) {
            listVerIdx.Add (minIdx);
        }
    }
    void OnDestroy () {
        string printVerIdx = string.Empty;
        foreach (int verIdx in listVerIdx) {
            // Each index is followed by a comma, so the output ends with one, for example
            // "12,40,".
            printVerIdx += verIdx + ",";
        }
        Debug.Log ("verIdx : " + printVerIdx);
    }
}
