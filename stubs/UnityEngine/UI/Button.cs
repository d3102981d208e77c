// Stand-in for the Unity engine: UnityEngine.UI.Button; a click is onClick.Invoke() from the host or a test.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}
