/*
 * Pressing U copies bone weights from chosen vertices of scrMesh onto chosen vertices of
 * meshToMod. The two index lists are paired by position, and the result is written back to the
 * shared mesh, so every renderer using that mesh changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkinWeightModier : MonoBehaviour
{
    public GameObject tracker;
    public GameObject cube;
    public SkinnedMeshRenderer scrMesh;
    public SkinnedMeshRenderer meshToMod;

    List<int> listBaseNeckVerIdx = new List<int>() { 710, 748, 749, 576, 575, 571, 569, 567, 566, 483, 480, 481, 487, 495, 496, 707, 706 };
    List<int> listShirtNeckVerIdx = new List<int>() { 128, 126, 123, 17, 16, 8, 1, 2, 4, 214, 211, 212, 216, 222, 162, 161, 159 };

    void UpdateBW()
    {
        var oriBWs = scrMesh.sharedMesh.boneWeights;
        var BWs = meshToMod.sharedMesh.boneWeights;
        // The i-th entry of the second list gets the weight of the i-th entry of the first, so
        // both lists must be the same length; each holds 17.
        for (int i = 0; i < listBaseNeckVerIdx.Count; ++i)
        {
            BWs[listShirtNeckVerIdx[i]] = oriBWs[listBaseNeckVerIdx[i]];
        }
        // The Mesh.boneWeights getter returns a copy, so the edited array has to be assigned back.
        meshToMod.sharedMesh.boneWeights = BWs;
    }
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.U))
        {
            UpdateBW();
        }
    }
}
