// Stand-in for the Unity engine: UnityEngine.UI.Toggle (state only).
namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        public bool isOn = true;
    }
}
