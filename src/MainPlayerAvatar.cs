/*
 * Awake ties the avatar to the game's request and event hubs: Req handlers answer queries and run
 * notify calls whose object[] payloads come from other code, while Evt subscriptions react to
 * broadcasts. The main weapon travels in two steps: OnUpdateHoldItem builds the weapon object and
 * announces it with OnAvatarHoldingItem, and OnChangeWeapon later parents a given object under
 * weaponHolder, which makes it the held weapon and destroys the one held before. Melee and harvest
 * share the RoutineAction timer, and a harvest hides the held weapon while a tool is shown. All
 * animation goes through SetTrigger, so the timers and callbacks still run without an Animator.
 */
using System;
using System.Collections;
using UnityEngine;
using ZMCConst;

/// <summary>
/// The player's model. It performs what MainPlayerCrl asks (poses, moves, attacks, harvest, hit,
/// death) on its Animator, if any, and runs the impact callback halfway through an action and the
/// finish callback at its end. It holds the main weapon (OnAvatarHoldingItem back to the player)
/// and answers AskForMainPlayerAvatarTF and GetPlayerUsingWeapon (the main weapon slot, null when
/// empty).
/// </summary>
public class MainPlayerAvatar : MonoBehaviour
{
    public Transform masterTF;
    public Animator animator;
    public Transform weaponHolder;
    /// <summary>
    /// Full length of a melee or harvest action in seconds: with 0.6 the impact runs at 0.3 and the
    /// finish at 0.6. A death also waits this long before its callback.
    /// </summary>
    public float actionTime = 0.6f;

    /// <summary>
    /// The object parented under weaponHolder; it is destroyed when a different object replaces it
    /// and is hidden while a harvest tool is out.
    /// </summary>
    GameObject holdingWeapon;
    /// <summary>
    /// Exists only during a harvest and is destroyed when that action ends.
    /// </summary>
    GameObject holdingTool;

    void Awake()
    {
        // Without an Animator in the children, SetTrigger does nothing but the action timers still
        // run.
        if (animator == null)
        {
            animator = GetComponentInChildren<Animator>();
        }
        // With no holder set, weapons and tools parent to the avatar itself.
        if (weaponHolder == null)
        {
            weaponHolder = transform;
        }
        Req.Ins.RegisterHandle(GameEvent.AskForMainPlayerAvatarTF.ToString(), (data) => transform, gameObject);
        Req.Ins.RegisterHandle(GameEvent.GetPlayerUsingWeapon.ToString(), OnGetPlayerUsingWeapon, gameObject);
        // Each notify handler below takes an object[] payload whose layout is described above that
        // handler.
        Req.Ins.RegisterNotify(gameObject, GameEvent.AvatarPerformHolster.ToString(), OnPerformHolster);
        Req.Ins.RegisterNotify(gameObject, GameEvent.AvatarPerformReadyWeapon.ToString(), OnPerformReadyWeapon);
        Req.Ins.RegisterNotify(gameObject, GameEvent.AvatarPerformMove.ToString(), OnPerformMove);
        Req.Ins.RegisterNotify(gameObject, GameEvent.AvatarPerformStop.ToString(), OnPerformStop);
        Req.Ins.RegisterNotify(gameObject, GameEvent.AvatarPerformMeleeAtk.ToString(), OnPerformMeleeAtk);
        Req.Ins.RegisterNotify(gameObject, GameEvent.AvatarPerformShoot.ToString(), OnPerformShoot);
        Req.Ins.RegisterNotify(gameObject, GameEvent.AvatarPerformHarvest.ToString(), OnPerformHarvest);
        Req.Ins.RegisterNotify(gameObject, GameEvent.AvatarPerformGetHit.ToString(), OnPerformGetHit);
        Req.Ins.RegisterNotify(gameObject, GameEvent.AvatarPerformDie.ToString(), OnPerformDie);
        Req.Ins.RegisterNotify(gameObject, GameEvent.AvatarChangeWeapon.ToString(), OnChangeWeapon);
        Req.Ins.RegisterNotify(gameObject, GameEvent.AvatarLookHoriontalAtPoint.ToString(), OnLookHorizontalAtPoint);
        // These triggers fire straight from broadcast events and are separate from the Walk, Run
        // and Idle triggers set by the notify handlers.
        Evt.Ins.AutoRegister(GameEvent.AvatarStartPerformMove.ToString(), (obj) => SetTrigger("StartMove"), gameObject);
        Evt.Ins.AutoRegister(GameEvent.AvatarStartPerformStop.ToString(), (obj) => SetTrigger("StartStop"), gameObject);
        Evt.Ins.AutoRegister(GameEvent.UpdateMainPlayerHoldItem.ToString(), OnUpdateHoldItem, gameObject);
    }

    Transform MasterTF
    {
        get
        {
            if (masterTF == null)
            {
                // Fetched only when neither the inspector nor an earlier call supplied it; if the
                // request returns null, the next get asks again.
                masterTF = Req.Ins.Get(GameEvent.AskForMainPlayerTF.ToString()) as Transform;
            }
            return masterTF;
        }
    }

    object OnGetPlayerUsingWeapon(object[] data)
    {
        SlotSave wpSlot = InventoryCrl.Ins.GetMainWeaponSlot();
        // Returns the slot itself, not its content.
        return wpSlot == null || wpSlot.IsEmpty() ? null : wpSlot;
    }

    /// <summary>
    /// Payload {main weapon slot, sub slot}: the main slot's weapon goes in hand.
    /// </summary>
    void OnUpdateHoldItem(object obj)
    {
        // The payload must be an object[]; arr[1], the sub slot, is not read here.
        object[] arr = (object[])obj;
        SlotSave mainSlot = arr[0] as SlotSave;
        BaseSave wpSave = mainSlot == null || mainSlot.IsEmpty() ? null : mainSlot.ContentSave;
        // Either an empty main slot or content with no WeaponCfg announces empty hands, with a
        // null object and a null save.
        if (wpSave == null || GameUtil.Ins.GetCfg<WeaponCfg>(wpSave) == null)
        {
            Evt.Ins.Fire(GameEvent.OnAvatarHoldingItem.ToString(), new object[] { MasterTF, null, null });
            return;
        }
        string path = AutoGenManagers<AutoGenPaths.Mapping>.Ins.GetPrefabResPathFor(wpSave.objID, ObjPath.Weapon);
        GameObject prefab = Resources.Load<GameObject>(path);
        // A missing prefab still yields an object: an empty GameObject named after the id.
        GameObject wp = prefab != null ? Instantiate(prefab) : new GameObject(wpSave.objID.ToString());
        Evt.Ins.Fire(GameEvent.OnAvatarHoldingItem.ToString(), new object[] { MasterTF, wp, wpSave });
    }

    object OnChangeWeapon(object[] data)
    {
        // Null data or a non-GameObject in data[0] clears the hands and destroys the held weapon.
        GameObject wp = data == null ? null : data[0] as GameObject;
        // Passing the object already held keeps it rather than destroying it.
        if (holdingWeapon != null && holdingWeapon != wp)
        {
            Destroy(holdingWeapon);
        }
        holdingWeapon = wp;
        if (wp != null)
        {
            Utils.SetParent(wp.transform, weaponHolder);
        }
        return null;
    }

    object OnPerformHolster(object[] data)
    {
        SetTrigger("Holster");
        return null;
    }

    object OnPerformReadyWeapon(object[] data)
    {
        // data[0] is an int read as WeaponHoldID; the trigger is "Ready" followed by that enum
        // name.
        SetTrigger("Ready" + (WeaponHoldID)(int)data[0]);
        return null;
    }

    object OnPerformMove(object[] data)
    {
        Vector2 nav = (Vector2)data[1];
        bool isFree = (bool)data[0];
        // Not free always walks; free picks WalkBack for a backward input and Run otherwise. For
        // example isFree true with nav (0, -1) gives WalkBack.
        SetTrigger(!isFree ? "Walk" : nav.y < 0 ? "WalkBack" : "Run");
        return null;
    }

    object OnPerformStop(object[] data)
    {
        // True gives Idle, false gives ReadyIdle.
        SetTrigger((bool)data[0] ? "Idle" : "ReadyIdle");
        return null;
    }

    /// <summary>
    /// Payload {ActID, impact, finish(ActID)}.
    /// </summary>
    object OnPerformMeleeAtk(object[] data)
    {
        ActID actID = (ActID)data[0];
        SetTrigger(actID.ToString());
        // No end step is passed, since melee changes nothing in the hands.
        StartCoroutine(RoutineAction(actID, data[1] as Action, data[2] as Action<ActID>, null));
        return null;
    }

    /// <summary>
    /// Payload {WeaponHoldID, impact}: a shot lands at once.
    /// </summary>
    object OnPerformShoot(object[] data)
    {
        SetTrigger("Shoot");
        Action onImpact = data[1] as Action;
        if (onImpact != null)
        {
            // The impact runs within this call; a shot has no timer and no finish callback.
            onImpact();
        }
        return null;
    }

    /// <summary>
    /// Payload {ActID, impact, finish(ActID), tool prefab path}: the tool is in hand for the action.
    /// </summary>
    object OnPerformHarvest(object[] data)
    {
        ActID actID = (ActID)data[0];
        string toolPath = data[3] as string;
        // With no path or no prefab at the path, no tool appears, the weapon stays visible and the
        // action still runs.
        GameObject toolPrefab = toolPath == null ? null : Resources.Load<GameObject>(toolPath);
        if (toolPrefab != null)
        {
            holdingTool = Instantiate(toolPrefab);
            Utils.SetParent(holdingTool.transform, weaponHolder);
            if (holdingWeapon != null)
            {
                holdingWeapon.SetActive(false);
            }
        }
        SetTrigger(actID.ToString());
        // This end step runs before the finish callback, so the tool is gone and the weapon is
        // visible again by the time finish runs.
        StartCoroutine(RoutineAction(actID, data[1] as Action, data[2] as Action<ActID>, () =>
        {
            if (holdingTool != null)
            {
                Destroy(holdingTool);
                holdingTool = null;
            }
            if (holdingWeapon != null)
            {
                holdingWeapon.SetActive(true);
            }
        }));
        return null;
    }

    object OnPerformGetHit(object[] data)
    {
        SetTrigger("GetHit");
        return null;
    }

    /// <summary>
    /// Payload {finish or null}.
    /// </summary>
    object OnPerformDie(object[] data)
    {
        SetTrigger("Die");
        Action onFinish = data == null ? null : data[0] as Action;
        // A death has no impact step; the finish runs once a full actionTime has passed.
        StartCoroutine(Utils.WaitFor(actionTime, () =>
        {
            if (onFinish != null)
            {
                onFinish();
            }
        }));
        return null;
    }

    object OnLookHorizontalAtPoint(object[] data)
    {
        Vector3 point = (Vector3)data[0];
        // Levelling the point to the avatar's height keeps the turn about the vertical axis only.
        point.y = transform.position.y;
        // Infinite coordinates, and points within 0.01 units of the avatar (squared distance
        // 0.0001), leave the facing unchanged.
        if (!float.IsInfinity(point.x) && !float.IsInfinity(point.z) && (point - transform.position).sqrMagnitude > 0.0001f)
        {
            transform.LookAt(point);
        }
        return null;
    }

    IEnumerator RoutineAction(ActID actID, Action onImpact, Action<ActID> onFinish, Action onEnd)
    {
        // Unity stops a coroutine when its object is disabled or destroyed, and then neither the
        // impact nor the finish runs.
        yield return new WaitForSeconds(actionTime * 0.5f);
        if (onImpact != null)
        {
            onImpact();
        }
        yield return new WaitForSeconds(actionTime * 0.5f);
        if (onEnd != null)
        {
            onEnd();
        }
        if (onFinish != null)
        {
            onFinish(actID);
        }
    }

    void SetTrigger(string name)
    {
        if (animator != null)
        {
            animator.SetTrigger(name);
        }
    }
}
