/*
 * Holds source and destination skinned meshes and two vertex index lists. Start logs the
 * destination mesh's bind-pose and bone counts. The helper methods copy or log bone weights and
 * parse index lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class VertexAssign : MonoBehaviour {
    public string sourVerIdx;
    public string desVerIdx;
    public GameObject t_shirt;
    public GameObject avatar;

    public SkinnedMeshRenderer sourceSKM;
    public SkinnedMeshRenderer desSKM;

    List<int> listSourVerIdx = new List<int> ();
    List<int> listDestVerIdx = new List<int> ();
    Stitcher stitcher = new Stitcher();
    void Start () {
        Debug.Log("desSKM.sharedMesh.bindposes : " + desSKM.sharedMesh.bindposes.Length);
        Debug.Log ("desSKM.bones.Length : " + desSKM.bones.Length);
    }
    /// <summary>
    /// Copies only the four weights, and to keeps its own bone indices. BoneWeight is a struct, so
    /// the result is the returned copy, not the caller's value.
    /// </summary>
    BoneWeight CopyBW (BoneWeight from, BoneWeight to) {
        to.weight0 = from.weight0;
        to.weight1 = from.weight1;
        to.weight2 = from.weight2;
        to.weight3 = from.weight3;
        return to;
    }
    void LogBW (BoneWeight bw) {
        Debug.Log ("bIdx1 : " + bw.boneIndex0 + " | bw1 : " + bw.weight0);
        Debug.Log ("bIdx2 : " + bw.boneIndex1 + " | bw2 : " + bw.weight1);
        Debug.Log ("bIdx3 : " + bw.boneIndex2 + " | bw3 : " + bw.weight2);
        Debug.Log ("bIdx4 : " + bw.boneIndex3 + " | bw4 : " + bw.weight3);
    }
    /// <summary>
    /// Parses comma-separated integers and replaces the list's contents. int.Parse throws
    /// FormatException on any empty or non-numeric piece, as in "3,7,".
    /// </summary>
    void ParseVerIdxStr (string strToParse, List<int> toList) {
        toList.Clear ();
        foreach (string s in strToParse.Split (',')) {
            toList.Add (int.Parse (s));
        }
    }
    void Update () {
        
    }
}
