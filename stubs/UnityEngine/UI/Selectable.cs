// Stand-in for the Unity engine: UnityEngine.UI.Selectable, base of the UI controls (state only).
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }
}
