/*
 * A radial progress display: SetPerCent sets the image fill and moves a dot to the end of the
 * filled arc.
 */
using UnityEngine;
using UnityEngine.UI;
public class MProgressCircle : MonoBehaviour {
    public RectTransform bigDot;
    public RectTransform smallDot;
    public Image circleImg;
    public float circleW = 90f;
    public void SetPerCent (float perc) {
        circleImg.fillAmount = perc;
        ReUpdateDotPos ();
    }
    void ReUpdateDotPos () {
        // The dots hide only when the fill is exactly 1.
        if (circleImg.fillAmount == 1) {
            bigDot.gameObject.SetActive (false);
            smallDot.gameObject.SetActive (false);
        } else {
            bigDot.gameObject.SetActive (true);
            smallDot.gameObject.SetActive (true);
        }
        float fillFactor = circleImg.fillClockwise ? -1 : 1;
        // Rotates the up vector by the filled fraction of 360 degrees, negated for clockwise fill,
        // then scales it by circleW. For example, 0.25 clockwise puts the dot at (90,0).
        bigDot.anchoredPosition = Quaternion.Euler (0, 0, 360 * circleImg.fillAmount * fillFactor) * Vector2.up * circleW;
    }
}
