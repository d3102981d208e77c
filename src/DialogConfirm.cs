using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Yes/no question. Each button runs its actions in the order added, then closes the dialog if any
/// of them was added with isCloseAfter.
/// </summary>
public class DialogConfirm : MonoBehaviour
{
    public Text text;
    public MButton btnYes;
    public MButton btnNo;

    List<Action> listYesAction = new List<Action>();
    List<Action> listNoAction = new List<Action>();
    bool isCloseAfterYes;
    bool isCloseAfterNo;

    void Awake()
    {
        btnYes.SetAction((object w) => Answer(listYesAction, isCloseAfterYes));
        btnNo.SetAction((object w) => Answer(listNoAction, isCloseAfterNo));
    }

    void Answer(List<Action> listAction, bool isCloseAfter)
    {
        foreach (var action in listAction.ToArray())
        {
            action();
        }
        if (isCloseAfter)
        {
            DialogController.Ins.Hide(transform);
        }
    }

    public void SetText(string text)
    {
        this.text.text = text;
    }

    public void AddYesAction(Action action, bool isCloseAfter = true)
    {
        listYesAction.Add(action);
        isCloseAfterYes |= isCloseAfter;
    }

    public void AddNoAction(Action action, bool isCloseAfter = true)
    {
        listNoAction.Add(action);
        isCloseAfterNo |= isCloseAfter;
    }
}
