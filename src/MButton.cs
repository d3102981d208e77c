using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Wraps the Button on the same object. A click fires Input_ClickButton (the click sound) and runs
/// the one action set last, passing this MButton.
/// </summary>
public class MButton : MonoBehaviour
{
    Button btn;
    Action<object> action;

    public Button button
    {
        get
        {
            if (btn == null)
            {
                btn = GetComponent<Button>();
            }
            return btn;
        }
    }

    void Awake()
    {
        Listen();
    }

    /// <summary>
    /// Replaces the earlier action.
    /// </summary>
    public void SetAction(Action<object> action)
    {
        this.action = action;
        Listen();
    }

    /// <summary>
    /// Clicks from code, through the button's own onClick.
    /// </summary>
    public void AutoClick()
    {
        Listen();
        button.onClick.Invoke();
    }

    /// <summary>
    /// Removing first keeps exactly one listener of this component on the button, whether or not
    /// Awake has run yet.
    /// </summary>
    void Listen()
    {
        button.onClick.RemoveListener(OnClick);
        button.onClick.AddListener(OnClick);
    }

    void OnClick()
    {
        Evt.Ins.Fire(ZMCConst.GameEvent.Input_ClickButton.ToString(), this);
        if (action != null)
        {
            action(this);
        }
    }
}
