// Stand-in for the Unity engine: UnityEngine.UI.Image, a UI picture (state only).
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite;
        public bool preserveAspect;
        public bool fillClockwise = true;

        float fill = 1f;

        // 0..1, clamped as in Unity.
        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }
    }
}
