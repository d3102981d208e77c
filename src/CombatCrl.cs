using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZMCConst;

/// <summary>
/// Hits on the land: bullets (turrets, the player's gun) and the player's melee take HP from the
/// hit object's save (or from the player's survival stat); the hit object hears OnGetHit and
/// renders its damage, and a structure brought down to 0 HP leaves rubble. Answers AskForHP and
/// whether the base is under attack (a horde attack lasts zombieHordAtkDuration seconds). Made on
/// demand.
/// </summary>
public class CombatCrl : MonoBehaviour
{
    public static CombatCrl Ins
    {
        get { return AutoGenManagers<CombatCrl>.Ins; }
    }

    bool isBaseUnderAtk = false;
    Coroutine routineBaseAtk;

    void Awake()
    {
        Req.Ins.RegisterHandle(GameEvent.AskForHP.ToString(), OnAskForHP, gameObject);
        Req.Ins.RegisterHandle(GameEvent.AskForBaseBeingAtk.ToString(), (data) => IsBaseUnderAtk(), gameObject);
        Evt.Ins.AutoRegister(GameEvent.OnBulletHitObj.ToString(), OnBulletHitObj, gameObject);
        Evt.Ins.AutoRegister(GameEvent.OnMainPlayerMeleeAtk.ToString(), OnMainPlayerMeleeAtk, gameObject);
        Evt.Ins.AutoRegister(GameEvent.OnMainPlayerFire.ToString(), OnMainPlayerFire, gameObject);
        Evt.Ins.AutoRegister(GameEvent.OnZombieOnlineAtk.ToString(), OnZombieOnlineAtk, gameObject);
        Evt.Ins.AutoRegister(GameEvent.Input_ZAtkNow.ToString(), (obj) =>
        {
            Evt.Ins.Fire(GameEvent.OnZombieOnlineAtk.ToString(), null);
        }, gameObject);
        Evt.Ins.AutoRegister(GameEvent.OnPlayerFleeDefenseBase.ToString(), (obj) => EndBaseAtk(), gameObject);
    }

    public bool IsBaseUnderAtk()
    {
        return isBaseUnderAtk;
    }

    void OnZombieOnlineAtk(object obj)
    {
        isBaseUnderAtk = true;
        if (routineBaseAtk != null)
        {
            StopCoroutine(routineBaseAtk);
        }
        routineBaseAtk = StartCoroutine(Utils.WaitFor(Config.zombieHordAtkDuration, EndBaseAtk));
    }

    void EndBaseAtk()
    {
        isBaseUnderAtk = false;
        if (routineBaseAtk != null)
        {
            StopCoroutine(routineBaseAtk);
            routineBaseAtk = null;
        }
    }

    /// <summary>
    /// The colliders of the target a bullet can hit (enabled, not triggers).
    /// </summary>
    public List<Collider> GetShootableColliders(Transform tf)
    {
        List<Collider> listCol = new List<Collider>();
        foreach (Collider col in tf.GetComponentsInChildren<Collider>())
        {
            if (col.enabled && !col.isTrigger)
            {
                listCol.Add(col);
            }
        }
        return listCol;
    }

    object OnAskForHP(object[] data)
    {
        Transform target = data[0] as Transform;
        if (target == null)
        {
            return 0;
        }
        if (LandCrl.Ins != null && target == LandCrl.Ins.mainCharTF)
        {
            return PlayerSave.Ins.GetMainPlayerSurvialStat().GetHP();
        }
        BaseSave bs = LandView.Ins == null ? null : LandView.Ins.GetBaseSaveOnLand(target.gameObject);
        if (bs == null || GameUtil.Ins.GetCfg<HPConfig>(bs) == null)
        {
            return 0;
        }
        return SavePropUtil.Ins.GetHP(bs);
    }

    void OnBulletHitObj(object obj)
    {
        BulletHitObjInfo info = (BulletHitObjInfo)obj;
        if (info.hit.collider == null)
        {
            return;
        }
        ApplyDmg(GameUtil.Ins.GetMasterTF(info.hit.collider.transform), info.dmg, info.shooterTF, info.hit);
    }

    /// <summary>
    /// Payload: {hit master transform, hit point, RaycastHit}; the damage is the main weapon's, else
    /// the fist's, and a weapon wears by one action.
    /// </summary>
    void OnMainPlayerMeleeAtk(object obj)
    {
        object[] arr = (object[])obj;
        Transform targetTF = arr[0] as Transform;
        RaycastHit hit = (RaycastHit)arr[2];
        SlotSave wpSlot = InventoryCrl.Ins.GetMainWeaponSlot();
        WeaponCfg wpCfg;
        if (wpSlot.IsEmpty())
        {
            wpCfg = GameUtil.Ins.GetCfg<WeaponCfg>(ObjID.Fist);
        }
        else
        {
            wpCfg = GameUtil.Ins.GetCfg<WeaponCfg>(wpSlot.ContentSave);
            Wear(wpSlot.ContentSave);
        }
        if (wpCfg != null)
        {
            ApplyDmg(targetTF, wpCfg.dmg, LandCrl.Ins.mainCharTF, hit);
        }
    }

    /// <summary>
    /// The shot goes where the TPS camera aims; a hit is passed on as OnBulletHitObj.
    /// </summary>
    void OnMainPlayerFire(object obj)
    {
        BaseSave wpSave = obj as BaseSave;
        WeaponCfg wpCfg = GameUtil.Ins.GetCfg<WeaponCfg>(wpSave);
        Transform mainCharTF = LandCrl.Ins.mainCharTF;
        Wear(wpSave);
        var res = Req.Ins.Get(GameEvent.GetRayCastHit.ToString(), mainCharTF,
            LayerMask.GetMask(Const.LAYERNAME_ZOMBIE, Const.LAYERNAME_WILDLIFE)) as object[];
        if (res == null || wpCfg == null)
        {
            return;
        }
        RaycastHit hit = (RaycastHit)res[0];
        if (hit.collider != null)
        {
            Evt.Ins.Fire(GameEvent.OnBulletHitObj.ToString(), new BulletHitObjInfo(wpCfg.dmg, mainCharTF, hit, (Ray)res[1]));
        }
    }

    void Wear(BaseSave itemBS)
    {
        if (itemBS != null && GameUtil.Ins.GetCfg<DurationCfg>(itemBS) != null)
        {
            GlobalController.Ins.DecreaseDuration(itemBS);
        }
    }

    void ApplyDmg(Transform targetTF, int dmg, Transform atkerTF, RaycastHit hit)
    {
        if (targetTF == null)
        {
            return;
        }
        if (LandCrl.Ins != null && targetTF == LandCrl.Ins.mainCharTF)
        {
            SurvialStatSave stat = PlayerSave.Ins.GetMainPlayerSurvialStat();
            if (stat.GetHP() <= 0)
            {
                return;
            }
            int playerHP = Mathf.Max(0, stat.GetHP() - dmg);
            stat.SetHP(playerHP);
            PlayerSave.Ins.ScheduleSave();
            Req.Ins.Notify(targetTF.gameObject, GameEvent.OnGetHit.ToString(), atkerTF, hit.collider, hit.point);
            if (playerHP <= 0)
            {
                Req.Ins.Notify(targetTF.gameObject, GameEvent.OnMainPlayerDie.ToString(), (System.Action)null);
                Evt.Ins.Fire(GameEvent.OnMainPlayerDie.ToString(), null);
            }
            return;
        }
        BaseSave bs = LandView.Ins.GetBaseSaveOnLand(targetTF.gameObject);
        HPConfig hpCfg = bs == null ? null : GameUtil.Ins.GetCfg<HPConfig>(bs);
        if (hpCfg == null)
        {
            return;
        }
        int hp = SavePropUtil.Ins.GetHP(bs);
        if (hp <= 0)
        {
            return;
        }
        hp = Mathf.Max(0, hp - dmg);
        SavePropUtil.Ins.SetHP(bs, hp);
        PlayerSave.Ins.ScheduleSave();
        Req.Ins.Notify(targetTF.gameObject, GameEvent.OnGetHit.ToString(), atkerTF, hit.collider, hit.point);
        LandObjCrl lob = targetTF.GetComponent<LandObjCrl>();
        if (lob != null)
        {
            lob.RenderDmg_(hp / (float)hpCfg.maxHP);
        }
        DetailInfoCfg detail = GameUtil.Ins.GetCfg<DetailInfoCfg>(bs);
        if (hp == 0 && detail != null && detail.listBuildMaterials.Count > 0)
        {
            ReplaceByRubble(targetTF.gameObject, bs);
        }
    }

    /// <summary>
    /// A destroyed structure leaves rubble in its place, on the land and in the map save; salvaging
    /// it gives back part of what the structure was built from.
    /// </summary>
    void ReplaceByRubble(GameObject structureGO, BaseSave structureBS)
    {
        BaseSave rubbleBS = GameUtil.Ins.CreateEmptyBS(ObjID.Rubble);
        SavePropUtil.Ins.SetReplaceObjID(rubbleBS, structureBS.objID);
        GameObject rubbleGO = LandView.Ins.CreateGO(rubbleBS);
        LandCrl.Ins.GetCurrentMapSave().AddSave(rubbleBS);
        rubbleGO.transform.position = structureGO.transform.position;
        rubbleGO.transform.rotation = structureGO.transform.rotation;
        LandView.Ins.NotifyLandObjCrl(rubbleGO, rubbleBS);

        LandCrl.Ins.Delete(structureBS);
        Destroy(structureGO);
    }
}
