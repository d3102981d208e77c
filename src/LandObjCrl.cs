using UnityEngine;
using ZMCConst;

/// <summary>
/// An object standing on the land (tree, rock, loot box, structure...). It answers what the player
/// can do with it (InteractCfg of its id; Repair when a structure is damaged; None once turned
/// off) and hears the notifications sent to land objects.
/// </summary>
public class LandObjCrl : SaveView
{
    public ObjID objID;
    protected bool isInteractable = true;

    protected virtual void Awake()
    {
        Req.Ins.RegisterHandle(gameObject, GameEvent.AskForInteractType.ToString(), OnAskForInteractType);
        Req.Ins.RegisterNotify(gameObject, GameEvent.EnableInteraction.ToString(), OnEnableInteraction);
        Req.Ins.RegisterNotify(gameObject, GameEvent.RenderDestroyFx.ToString(), OnRenderDestroyFx);
        Req.Ins.RegisterNotify(gameObject, GameEvent.OnHarvest.ToString(), OnHarvest);
        Req.Ins.RegisterNotify(gameObject, GameEvent.OnFinishOpenLoot.ToString(), OnFinishOpenLoot);
        Req.Ins.RegisterNotify(gameObject, ReqID.PlayMine_HarvestSound.ToString(), data => PlaySound(ReqID.PlayMine_HarvestSound));
        Req.Ins.RegisterNotify(gameObject, ReqID.PlayMine_DepleteSound.ToString(), data => PlaySound(ReqID.PlayMine_DepleteSound));
    }

    /// <summary>
    /// The object's SoundGroup plays its sound of that name.
    /// </summary>
    object PlaySound(ReqID sound)
    {
        Req.Ins.Notify(gameObject, GameEvent.OnPlaySound.ToString(), sound.ToString());
        return null;
    }

    object OnAskForInteractType(object[] data)
    {
        if (!isInteractable)
        {
            return InteractionType.None;
        }
        BaseSave bs = LandView.Ins.GetBaseSaveOnLand(gameObject);
        if (bs != null && IsDamagedStructure(bs))
        {
            return InteractionType.Repair;
        }
        InteractCfg interactCfg = GameUtil.Ins.GetCfg<InteractCfg>(objID);
        return interactCfg == null ? InteractionType.None : interactCfg.interactType;
    }

    bool IsDamagedStructure(BaseSave bs)
    {
        BluePrintCfg bpCfg = GameUtil.Ins.GetCfg<BluePrintCfg>(bs);
        HPConfig hpCfg = GameUtil.Ins.GetCfg<HPConfig>(bs);
        if (bpCfg == null || bpCfg.category != BluePrintCategory.Structure || hpCfg == null)
        {
            return false;
        }
        int hp = SavePropUtil.Ins.GetHP(bs);
        return hp > 0 && hp < hpCfg.maxHP;
    }

    object OnEnableInteraction(object[] data)
    {
        isInteractable = (bool)data[0];
        return null;
    }

    object OnRenderDestroyFx(object[] data)
    {
        RenderDestroyFx_();
        return null;
    }

    /// <summary>
    /// On each harvest hit the object shows how much of it is left.
    /// </summary>
    object OnHarvest(object[] data)
    {
        BaseSave bs = LandView.Ins.GetBaseSaveOnLand(gameObject);
        HPConfig hpCfg = bs == null ? null : GameUtil.Ins.GetCfg<HPConfig>(bs);
        if (hpCfg != null)
        {
            RenderDmg_(Mathf.Max(0, SavePropUtil.Ins.GetHP(bs)) / (float)hpCfg.maxHP);
        }
        return null;
    }

    object OnFinishOpenLoot(object[] data)
    {
        Animator animator = GetComponentInChildren<Animator>();
        if (animator != null)
        {
            animator.SetTrigger("Open");
        }
        return null;
    }

    /// <summary>
    /// howBad is the share of HP left: 1 whole, 0 dead. Nothing to draw by default.
    /// </summary>
    public virtual void RenderDmg_(float howBad)
    {
    }

    /// <summary>
    /// The object leaves the land.
    /// </summary>
    public virtual LandObjCrl RenderDestroyFx_()
    {
        Destroy(gameObject);
        return this;
    }

    /// <summary>
    /// Called once the object stands on the land with its save (placed, finalized or loaded).
    /// </summary>
    public virtual void OnDeployOnLand_()
    {
    }
}
