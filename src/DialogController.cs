using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes dialogs from the prefabs under Resources/UI, placed under the MasterCanvas and hidden until
/// Show. Hide destroys a dialog made here and only hides any other (a dialog placed in the scene).
/// Plain lazily created instance, not part of any scene.
/// </summary>
public class DialogController
{
    static DialogController ins;
    List<Transform> listCreated = new List<Transform>();

    public static DialogController Ins
    {
        get
        {
            if (ins == null)
            {
                ins = new DialogController();
            }
            return ins;
        }
    }

    public DialogConfirm CreateConfirm()
    {
        return Create<DialogConfirm>("UI/DialogConfirm");
    }

    public DialogContainer CreateDialogContainer()
    {
        return Create<DialogContainer>("UI/DialogContainer");
    }

    public DialogSettings CreateDialogSettings()
    {
        return Create<DialogSettings>("UI/DialogSettings");
    }

    public DialogTutorial CreateDialogTutorial()
    {
        return Create<DialogTutorial>("UI/DialogTutorial");
    }

    T Create<T>(string path) where T : Component
    {
        GameObject go = Object.Instantiate(Resources.Load<GameObject>(path));
        go.SetActive(false);
        if (GlobalEnv.Ins.masterCanvas == null)
        {
            GlobalEnv.Ins.Cache();
        }
        go.transform.SetParent(GlobalEnv.Ins.masterCanvas, false);
        listCreated.Add(go.transform);
        return go.GetComponent<T>();
    }

    /// <summary>
    /// Shows the dialog on top of its siblings.
    /// </summary>
    public void Show(Transform dialog)
    {
        dialog.gameObject.SetActive(true);
        dialog.SetAsLastSibling();
    }

    public void Hide(Transform dialog)
    {
        if (listCreated.Remove(dialog))
        {
            Object.Destroy(dialog.gameObject);
        }
        else
        {
            dialog.gameObject.SetActive(false);
        }
    }
}
