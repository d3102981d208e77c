// Stand-in for the Unity engine: CanvasGroup, the alpha of a UI subtree (state only).
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}
