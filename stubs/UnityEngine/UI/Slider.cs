// Stand-in for the Unity engine: UnityEngine.UI.Slider (state only; the default range 0..1).
namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        float sliderValue;

        // Clamped to the range, as in Unity.
        public float value
        {
            get { return sliderValue; }
            set { sliderValue = Mathf.Clamp01(value); }
        }
    }
}
