using System;
using UnityEngine;

/// <summary>
/// Draws a bullet as a short line flying from this object to a destination: lineStart..lineEnd is
/// the segment shown while isRendering. done runs when the head reaches the destination. A new
/// bullet replaces one still flying, whose done is then dropped.
/// </summary>
public class BulletLineRenderer : MonoBehaviour
{
    /// <summary>
    /// Units per second travelled by the head of the line.
    /// </summary>
    public float speed = 300f;
    public float trailLength = 3f;

    [HideInInspector]
    public bool isRendering;
    [HideInInspector]
    public Vector3 lineStart;
    [HideInInspector]
    public Vector3 lineEnd;

    Vector3 from;
    Vector3 dest;
    float dist;
    float travelled;
    Action done;

    public void RenderBullet(Vector3 dest, Action done)
    {
        from = transform.position;
        this.dest = dest;
        dist = Vector3.Distance(from, dest);
        travelled = 0;
        this.done = done;
        isRendering = true;
        Step(0);
    }

    void Update()
    {
        if (isRendering)
        {
            Step(Time.deltaTime);
        }
    }

    void Step(float dt)
    {
        travelled += speed * dt;
        float head = Mathf.Min(travelled, dist);
        float tail = Mathf.Max(0, head - trailLength);
        lineEnd = dist > 0 ? Vector3.Lerp(from, dest, head / dist) : dest;
        lineStart = dist > 0 ? Vector3.Lerp(from, dest, tail / dist) : dest;
        if (travelled >= dist)
        {
            isRendering = false;
            Action toRun = done;
            done = null;
            if (toRun != null)
            {
                toRun();
            }
        }
    }
}
