// Stand-in for the Unity engine: UnityEngine.UI.ScrollRect (state only: what it scrolls and where, 1 = top).
namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        public float verticalNormalizedPosition = 1f;
    }
}
