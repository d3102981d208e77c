// Stand-in for the Unity engine: NavMeshAgent (no navigation mesh here, so no path and no wish to move).
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public Vector3 velocity;

        public Vector3 desiredVelocity { get { return Vector3.zero; } }
    }
}
