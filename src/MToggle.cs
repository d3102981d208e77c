/*
 * A switch built from a slider and a button. Each click flips isOn, tweens the slider between
 * minSlideVal and 1 over 0.1 s with LeanTween, then reports the new state to the callback. Init
 * sets the state without calling the callback.
 */
using UnityEngine;
using UnityEngine.UI;
public class MToggle : MonoBehaviour {
    bool isOn;
    public Slider slider;
    public Button btnInteract;
    System.Action<bool> act;
    public float minSlideVal = 0.519f;
    void Start () {
        btnInteract.onClick.AddListener (delegate () {
            isOn = !isOn;
            ToggleSliderUI (slider, isOn);
            if (act != null) {
                act (isOn);
            }
        });
    }
    public bool IsOn () {
        return isOn;
    }
    public void Init (bool isOnByDefault) {
        isOn = isOnByDefault;
        ToggleSliderUI (slider, isOn);
    }
    public void SetAction (System.Action<bool> act) {
        this.act = act;
    }
    void ToggleSliderUI (Slider slider, bool isOn) {
        if (slider == null) {
            // If no slider is assigned yet, the update retries after the end of the frame and
            // reads the field again. It keeps retrying each frame until the slider is set.
            StartCoroutine (Utils.WaitForEndOfFrame (delegate () { ToggleSliderUI (this.slider, isOn); }));
            return;
        }
        if (isOn) {
            LeanTween.value (slider.gameObject, minSlideVal, 1f, 0.1f).setOnUpdate ((float newVal) => {
                slider.value = newVal;
            });
        } else {
            LeanTween.value (slider.gameObject, 1f, minSlideVal, 0.1f).setOnUpdate ((float newVal) => {
                slider.value = newVal;
            });
        }
    }
}
