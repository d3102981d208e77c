using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small LeanTween effects. Fading sets the alpha of the object's CanvasGroup and of every UI
/// graphic under it. Plain lazily created instance, not part of any scene.
/// </summary>
public class Fx
{
    static Fx ins;

    public static Fx Ins
    {
        get
        {
            if (ins == null)
            {
                ins = new Fx();
            }
            return ins;
        }
    }

    /// <summary>
    /// Fades from opaque to clear over sec, then calls done. The tween goes with the object if it
    /// is destroyed first.
    /// </summary>
    public void SetGameObjFade(GameObject go, float sec, Action done)
    {
        LeanTween.value(go, 1f, 0f, sec).setOnUpdate((float alpha) =>
        {
            SetAlpha(go, alpha);
        }).setOnComplete(() =>
        {
            if (done != null)
            {
                done();
            }
        });
    }

    /// <summary>
    /// Raises the UI object by dist over sec while it fades out, then destroys it.
    /// </summary>
    public void ShowUpAndFade2D(GameObject go, float dist, float sec)
    {
        Vector3 startPos = go.transform.localPosition;
        LeanTween.value(go, 0f, 1f, sec).setOnUpdate((float ratio) =>
        {
            go.transform.localPosition = startPos + new Vector3(0, dist * ratio, 0);
            SetAlpha(go, 1f - ratio);
        }).setOnComplete(() =>
        {
            UnityEngine.Object.Destroy(go);
        });
    }

    void SetAlpha(GameObject go, float alpha)
    {
        CanvasGroup cg = go.GetComponent<CanvasGroup>();
        if (cg != null)
        {
            cg.alpha = alpha;
        }
        foreach (Graphic graphic in go.GetComponentsInChildren<Graphic>(true))
        {
            Color c = graphic.color;
            c.a = alpha;
            graphic.color = c;
        }
    }
}
