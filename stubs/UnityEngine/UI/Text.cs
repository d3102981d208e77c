// Stand-in for the Unity engine: UnityEngine.UI.Text, a UI label (state only).
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text = string.Empty;
    }
}
