// Stand-in for the Unity engine: UnityEngine.UI.Graphic, base of the drawn UI parts (state only, nothing drawn).
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }
}
