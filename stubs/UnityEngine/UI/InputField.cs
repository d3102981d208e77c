// Stand-in for the Unity engine: UnityEngine.UI.InputField, a text box (state only; the host or a test types into text).
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public string text = string.Empty;
    }
}
