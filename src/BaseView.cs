/*
 * Base for views that call UpdateView when EventManager fires ModelChange with the exact model
 * object they show.
 */
using UnityEngine;

public abstract class BaseView : MonoBehaviour
{
    public object model;
   public abstract void UpdateView();

    protected virtual void Start()
    {
        // Subclasses overriding Start or OnDestroy must call the base method, or the view never
        // listens or keeps listening after destruction.
        EventManager.registerIfNotRegister(ZMCConst.GameEvent.ModelChange.ToString(), onModelChange);
    }

    protected virtual void OnDestroy()
    {
        EventManager.removeListener(ZMCConst.GameEvent.ModelChange.ToString(), onModelChange);
    }
    void onModelChange(object obj)
    {
        // Reference comparison, so an equal but different object is ignored.
        if (obj != model)
        {
            return;
        }
        UpdateView();
    }

    public void SetModel(object model)
    {
        this.model = model;
    }

    public object GetViewingModel()
    {
        return model;
    }
}
