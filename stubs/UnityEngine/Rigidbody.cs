// Stand-in for the Unity engine: Rigidbody (no simulation here: moves go straight to the transform).
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool isKinematic;

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public void MovePosition(Vector3 position) { transform.position = position; }
    }
}
