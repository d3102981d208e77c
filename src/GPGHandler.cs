// Stand-in for the sign-in service, which is not rebuilt: the player stays signed out.
using System;
using UnityEngine;

/// <summary>
/// The sign-in service. There is none here: the player stays signed out and every connect answers
/// at once. Made on demand.
/// </summary>
public class GPGHandler : MonoBehaviour
{
    public bool isSignedIn = false;

    public void Init()
    {
        // Nothing to start: there is no sign-in service here.
    }

    public void SilentConnect(Action onDone)
    {
        isSignedIn = false;
        onDone();
    }
}
