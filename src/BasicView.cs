/// <summary>
/// The close button fires Input_CloseBasicView and deactivates the object; OnMainPlayerDie,
/// subscribed in Awake, calls AutoClick on that button.
/// </summary>
public class BasicView : Crl<BasicView>
{
    public MButton btnClose;

    private void Awake()
    {
        Evt.Ins.AutoRegister(ZMCConst.GameEvent.OnMainPlayerDie.ToString(), OnPlayerDie, gameObject);
    }

    private void OnPlayerDie(object obj)
    {
        btnClose.AutoClick();
    }

    void Start()
    {
        btnClose.SetAction((w) =>
        {
            Evt.Ins.Fire(ZMCConst.GameEvent.Input_CloseBasicView.ToString(), null);
            this.gameObject.SetActive(false);
        });
    }
}
