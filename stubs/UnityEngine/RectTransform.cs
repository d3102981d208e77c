// Stand-in for the Unity engine: RectTransform, the Transform of a UI object (anchors fixed at the parent's centre).
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        // With the anchors at one point, the anchored position is the local x, y.
        public Vector2 anchoredPosition
        {
            get { Vector3 p = localPosition; return new Vector2(p.x, p.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        // Centred pivot: the rectangle around the local origin, sized by sizeDelta.
        public Rect rect { get { return new Rect(-sizeDelta.x * 0.5f, -sizeDelta.y * 0.5f, sizeDelta.x, sizeDelta.y); } }
    }
}
