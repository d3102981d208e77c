// Stand-in for the Unity engine: Renderer and SkinnedMeshRenderer (nothing is drawn; the mesh and bones are kept).
namespace UnityEngine
{
    public class Renderer : Component
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        public Transform[] bones = new Transform[0];
    }
}
