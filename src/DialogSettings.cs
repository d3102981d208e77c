using UnityEngine;

/// <summary>
/// Sound and music switches (on = playing). A change is kept in the save and told to the players
/// through IsMuteSound / IsMuteMusic with the mute value.
/// </summary>
public class DialogSettings : MonoBehaviour
{
    public MToggle toggleSound;
    public MToggle toggleMusic;
    public MButton btnClose;

    void Start()
    {
        toggleSound.Init(!PlayerSave.Ins.GetIsMuteSound());
        toggleMusic.Init(!PlayerSave.Ins.GetIsMuteMusic());
        toggleSound.SetAction((bool isOn) =>
        {
            PlayerSave.Ins.SetIsMuteSound(!isOn);
            PlayerSave.Ins.ScheduleSave();
            Evt.Ins.Fire(ZMCConst.GameEvent.IsMuteSound.ToString(), !isOn);
        });
        toggleMusic.SetAction((bool isOn) =>
        {
            PlayerSave.Ins.SetIsMuteMusic(!isOn);
            PlayerSave.Ins.ScheduleSave();
            Evt.Ins.Fire(ZMCConst.GameEvent.IsMuteMusic.ToString(), !isOn);
        });
        btnClose.SetAction((object w) =>
        {
            DialogController.Ins.Hide(transform);
        });
    }
}
