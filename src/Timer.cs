using System;
using UnityEngine;

/// <summary>
/// Runs one action once its time has passed, counted in this object's frames.
/// </summary>
public class Timer : MonoBehaviour
{
    float remainSec;
    Action action;

    /// <summary>
    /// Replaces any action still waiting.
    /// </summary>
    public void SetTimerAction(float sec, Action action)
    {
        remainSec = sec;
        this.action = action;
    }

    void Update()
    {
        if (action == null)
        {
            return;
        }
        remainSec -= Time.deltaTime;
        if (remainSec <= 0)
        {
            Action toRun = action;
            action = null;
            toRun();
        }
    }
}
