// Stand-in for the Unity engine: Mesh, BoneWeight and Matrix4x4 (mesh data as arrays; the arrays handed out are copies, as in Unity).
namespace UnityEngine
{
    public class Mesh : Object
    {
        Vector3[] meshVertices = new Vector3[0];
        BoneWeight[] meshBoneWeights = new BoneWeight[0];
        Matrix4x4[] meshBindposes = new Matrix4x4[0];

        public Vector3[] vertices
        {
            get { return (Vector3[])meshVertices.Clone(); }
            set { meshVertices = (Vector3[])value.Clone(); }
        }

        public BoneWeight[] boneWeights
        {
            get { return (BoneWeight[])meshBoneWeights.Clone(); }
            set { meshBoneWeights = (BoneWeight[])value.Clone(); }
        }

        public Matrix4x4[] bindposes
        {
            get { return (Matrix4x4[])meshBindposes.Clone(); }
            set { meshBindposes = (Matrix4x4[])value.Clone(); }
        }
    }

    public struct BoneWeight
    {
        public int boneIndex0;
        public int boneIndex1;
        public int boneIndex2;
        public int boneIndex3;
        public float weight0;
        public float weight1;
        public float weight2;
        public float weight3;
    }

    // Only counted (bindposes.Length); no matrix math is needed.
    public struct Matrix4x4
    {
    }
}
