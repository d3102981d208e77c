using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Small static helpers for transforms, coroutines, colours and dates.
/// </summary>
public static class Utils
{
    /// <summary>
    /// Breadth-first search of the descendants of parent (not parent itself) for the first one
    /// named name; null when none.
    /// </summary>
    public static Transform FindDeepChild(Transform parent, string name)
    {
        Queue<Transform> queue = new Queue<Transform>();
        queue.Enqueue(parent);
        while (queue.Count > 0)
        {
            Transform cur = queue.Dequeue();
            for (int i = 0; i < cur.childCount; i++)
            {
                Transform child = cur.GetChild(i);
                if (child.name == name)
                {
                    return child;
                }
                queue.Enqueue(child);
            }
        }
        return null;
    }

    /// <summary>
    /// Parents child keeping its local position, rotation and scale.
    /// </summary>
    public static void SetParent(Transform child, Transform parent)
    {
        child.SetParent(parent, false);
    }

    /// <summary>
    /// Parents a UI element keeping its anchored position, size and scale as they were.
    /// </summary>
    public static void SetParentRecTransformIntact(Transform child, Transform parent)
    {
        RectTransform rect = child.GetComponent<RectTransform>();
        if (rect == null)
        {
            child.SetParent(parent, false);
            return;
        }
        Vector2 anchoredPosition = rect.anchoredPosition;
        Vector2 sizeDelta = rect.sizeDelta;
        Vector3 localScale = rect.localScale;
        child.SetParent(parent, false);
        rect.anchoredPosition = anchoredPosition;
        rect.sizeDelta = sizeDelta;
        rect.localScale = localScale;
    }

    /// <summary>
    /// True when parent is child itself or one of its ancestors.
    /// </summary>
    public static bool IsParent(Transform child, Transform parent)
    {
        for (Transform cur = child; cur != null; cur = cur.parent)
        {
            if (cur == parent)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True when both transforms belong to the same GameObject; two nulls count as the same.
    /// </summary>
    public static bool CheckForSameGO(Transform a, Transform b)
    {
        if (a == null || b == null)
        {
            return a == null && b == null;
        }
        return a.gameObject == b.gameObject;
    }

    /// <summary>
    /// Wraps idx into 0..length-1, e.g. 3 of 3 gives 0 and -1 of 3 gives 2.
    /// </summary>
    public static int GetWrapIndex(int idx, int length)
    {
        return ((idx % length) + length) % length;
    }

    /// <summary>
    /// A coroutine running act at the end of the frame; pass it to StartCoroutine.
    /// </summary>
    public static IEnumerator WaitForEndOfFrame(Action act)
    {
        yield return new WaitForEndOfFrame();
        act();
    }

    /// <summary>
    /// A coroutine running act after sec seconds; pass it to StartCoroutine.
    /// </summary>
    public static IEnumerator WaitFor(float sec, Action act)
    {
        yield return new WaitForSeconds(sec);
        act();
    }

    public static bool IsAnimatorInState(Animator animator, string stateName, int layer)
    {
        return animator.GetCurrentAnimatorStateInfo(layer).IsName(stateName);
    }

    /// <summary>
    /// "RRGGBB" or "RRGGBBAA", with or without a leading '#'.
    /// </summary>
    public static Color GetColorFromHex(string hex)
    {
        hex = hex.TrimStart('#');
        float r = Convert.ToInt32(hex.Substring(0, 2), 16) / 255f;
        float g = Convert.ToInt32(hex.Substring(2, 2), 16) / 255f;
        float b = Convert.ToInt32(hex.Substring(4, 2), 16) / 255f;
        float a = hex.Length >= 8 ? Convert.ToInt32(hex.Substring(6, 2), 16) / 255f : 1f;
        return new Color(r, g, b, a);
    }

    /// <summary>
    /// Day of the year (1..366, UTC) of a unix time in seconds.
    /// </summary>
    public static int GetCurrentDayOfYear(long unixSeconds)
    {
        return DateTimeOffset.FromUnixTimeSeconds(unixSeconds).UtcDateTime.DayOfYear;
    }
}
