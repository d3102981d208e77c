/*
 * Base for saved scene objects. OnCreated writes position, rotation and scale into the container,
 * stores it and calls the CreateSpecInfo hook with the creation data. OnLoad stores the container,
 * restores the transform and calls LoadSpecInfo. Subclasses override these hooks and call
 * SaveState to have PlayerSave schedule a save.
 */
using UnityEngine;
using ZMCConst;

public class SaveView : MonoBehaviour
{
    protected PropertyContainer propContainer;

    public void OnCreated(PropertyContainer propContainer, params object[] creationData)
    {
        propContainer.AddUnique(SaveProp.Position.ToString(), transform.position);
        propContainer.AddUnique(SaveProp.Rotation.ToString(), transform.rotation.eulerAngles);
        propContainer.AddUnique(SaveProp.Scale.ToString(), transform.localScale);
        //--
        this.propContainer = propContainer;
        CreateSpecInfo(propContainer, creationData);
    }
    public void OnLoad(PropertyContainer propContainer)
    {
        this.propContainer = propContainer;
        LoadTFInfo(propContainer);
        LoadSpecInfo(propContainer);
    }
    protected void LoadTFInfo(PropertyContainer propContainer)
    {
        Vector3 pos = propContainer.Get<Vector3>(SaveProp.Position.ToString());
        Vector3 rot = propContainer.Get<Vector3>(SaveProp.Rotation.ToString());
        Vector3 scale = propContainer.Get<Vector3>(SaveProp.Scale.ToString());
        transform.position = pos;
        // Rotation is stored as Euler angles and rebuilt with Quaternion.Euler.
        transform.rotation = Quaternion.Euler(rot);
        transform.localScale = scale;
    }
    protected void SaveState()
    {
        PlayerSave.Ins.ScheduleSave();
    }
    //-------------
    protected virtual void LoadSpecInfo(PropertyContainer propContainer)
    {
    }
    //------
    protected virtual void CreateSpecInfo(PropertyContainer propContainer, params object[] creationData)
    {
    }
    public virtual void OnInteract(Transform sender)
    {
    }
    public virtual void EnableLogic(bool enable)
    {
    }
}
