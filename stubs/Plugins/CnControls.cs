// Stand-in for the CnControls plug-in: the on-screen joystick, moved by the host.
using System;
using UnityEngine;

namespace CnControls
{
    public class SimpleJoystick : MonoBehaviour
    {
        public Action<Vector2> callBack;

        // host hook: puts the stick at nav (Vector2.zero = released) and hands it to callBack.
        public void Move(Vector2 nav)
        {
            if (callBack != null)
            {
                callBack(nav);
            }
        }
    }
}
