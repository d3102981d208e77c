/*
 * Turns input events and requests into commands for the avatar object. Joystick, drag, pose,
 * attack, harvest, repair, salvage, hit and death each become a Req.Notify on avatarTF. Action
 * flags gate these inputs: translatePos, isPerformingSomeAction, isPerformingMeleeAtk and isDead.
 * Each action lowers its flags when it starts, and the avatar's finish callback raises them again
 * and calls PrepareToMove to resume walking. Update moves the rigidbody relative to the camera and
 * drains the gun cooldown. LateUpdate then works out an aim point and sends it to the avatar every
 * frame.
 */
using UnityEngine;
using Newtonsoft.Json;
using ZMCConst;
using System;


///---ownID = event id+main player, only response to one systemOwner
///---Req= req+main player, can freely response data
public class MainPlayerCrl : MonoBehaviour
{
    static Action yd;
    public Transform crlCam;
    public Transform avatarTF;
    public Rigidbody movementRid;

    /// <summary>
    /// Cleared when melee, harvest or repair starts and restored in their finish callbacks; Update
    /// skips movement and PrepareToMove returns early while it is false.
    /// </summary>
    bool translatePos = true;//to prevent moving while performing actions
    /// <summary>
    /// Set once by OnMainPlayerDie and never cleared here; it blocks navigation, pose changes,
    /// attacks, drag input and movement.
    /// </summary>
    bool isDead = false;
    bool isPerformingMeleeAtk = false;
    /// <summary>
    /// True means the holstered (free) pose and false the weapon-ready pose, as OnChangePlayerPose
    /// shows; it starts true to match the holster sent in Start.
    /// </summary>
    bool isFreeOrReadyPose = true;
    /// <summary>
    /// Set by harvest and repair, cleared in their finish callbacks or by PrepareToMove.
    /// </summary>
    bool isPerformingSomeAction = false;
    //=====move relative
    const float runSpeed = 4.5f;
    const float walkFwdSpeed = 2f;
    const float walkBwdSpeed = 1f;
    /// <summary>
    /// Units per second: Update multiplies it by Time.deltaTime. UpdateMoveSpeed picks it from the
    /// constants above.
    /// </summary>
    float moveSpeed = 1f;
    //=====
    Vector3 curAimPoint = Vector3.positiveInfinity;
    Transform focusTF;
    float focusY;
    /// <summary>
    /// When true, focusPoint wins over focusTF in LateUpdate's aim choice.
    /// </summary>
    bool isFocusByPoint = false;
    Vector2 navVec = Vector2.zero;
    /// <summary>
    /// Last vector PrepareToMove acted on, used to detect start and stop transitions.
    /// </summary>
    Vector2 prevNavVec = Vector2.zero;
    Vector3 focusPoint = Vector3.negativeInfinity;

    /// <summary>
    /// Built lazily by OnSquezeeTrigger and set back to null whenever the held item changes.
    /// </summary>
    CoolDown gunCoolDown;

    void Start()
    {
        // The Evt subscriptions take a single object payload, while the Req notifications and
        // handles below take an object[] and return an object; each handler here matches the
        // signature of its group.
        Evt.Ins.AutoRegister(GameEvent.Input_DragOrientation.ToString(), OnReceiveOrientationInput, gameObject);
        Evt.Ins.AutoRegister(GameEvent.Input_JoyStick.ToString(), OnMainPlayerReceiveNav, gameObject);
        Evt.Ins.AutoRegister(GameEvent.Input_ChangePlayerPose.ToString(), OnChangePlayerPose, gameObject);
        Evt.Ins.AutoRegister(GameEvent.OnAvatarHoldingItem.ToString(), OnAvatarHoldItem, gameObject);
        Evt.Ins.AutoRegister(GameEvent.Input_PlayerPressAtk.ToString(), OnMainPlayerPressAtk, gameObject);
        Evt.Ins.AutoRegister(GameEvent.Input_PlayerReleaseAtk.ToString(), OnMainPlayerReleaseAtk, gameObject);

        Req.Ins.RegisterNotify(gameObject, GameEvent.Input_Harvest.ToString(), OnMainPlayerHarvest);
        Req.Ins.RegisterNotify(gameObject, GameEvent.Input_Repair.ToString(), OnMainPlayerRepair);
        Req.Ins.RegisterNotify(gameObject, GameEvent.Input_Salvage.ToString(), OnMainPlayerSalvage);
        Req.Ins.RegisterNotify(gameObject, GameEvent.OnGetHit.ToString(), OnGetHit);
        Req.Ins.RegisterNotify(gameObject, GameEvent.OnMainPlayerDie.ToString(), OnMainPlayerDie);
        Req.Ins.RegisterHandle(GameEvent.AskForMainPlayerTF.ToString(), OnAskForMainPlayerTF, gameObject);
        Req.Ins.RegisterHandle(GameEvent.AskForMainPlayerMoveDir.ToString(), AskForMainPlayerMoveDir, gameObject);
        //---
        if (crlCam == null)
        {
            // Takes the first object tagged TPSCamera, so one must exist when crlCam is not
            // assigned in the inspector.
            crlCam = TagFrenzy.MultiTag.FindGameObjectsWithTags(TagFrenzy.Tags.TPSCamera,
                        TagFrenzy.TagMatch.Or)[0].transform;
        }
        Req.Ins.Notify(avatarTF.gameObject, GameEvent.AvatarPerformHolster.ToString());
        //--
        Invoker.invokeLaterFrame(() =>
        {
            Evt.Ins.Fire(GameEvent.UpdateMainPlayerHoldItem.ToString(),
            InventoryCrl.Ins.GetMainWeaponSlot(),
            InventoryCrl.Ins.GetSubSlot());
            //--
            Evt.Ins.Fire(GameEvent.OnMainPlayerUpdateOutFit.ToString(), InventoryCrl.Ins.GetListEquipmentSlots());
        });
    }
    object AskForMainPlayerMoveDir(object[] data)
    {
        return navVec;
    }
    object OnAskForMainPlayerTF(object[] data)
    {
        return transform;
    }
    /// <summary>
    /// Forwards the hit to the avatar with no isDead check.
    /// </summary>
    object OnGetHit(object[] data)
    {
        Req.Ins.Notify(avatarTF.gameObject, GameEvent.AvatarPerformGetHit.ToString());
        return null;
    }
    void OnMainPlayerReleaseAtk(object obj)
    {
        if (gunCoolDown != null)
        {
            gunCoolDown.IsTriggerOnCool = false;
        }
    }
    /// <summary>
    /// Runs only once. data[0], when present, is an Action handed to the avatar as its
    /// death-finished callback; a null data array means no callback.
    /// </summary>
    object OnMainPlayerDie(object[] data)
    {
        if (isDead)
        {
            return null;
        }
        isDead = true;
        Action dieFinishCB = data == null ? null : (data[0] as Action);
        Req.Ins.Notify(avatarTF.gameObject, GameEvent.AvatarPerformDie.ToString(), dieFinishCB);
        return null;
    }
    /// <summary>
    /// Payload is [sender Transform, weapon GameObject or null, BaseSave]. It is ignored unless the
    /// sender is this object, and a null weapon asks the avatar to change to no weapon. Clearing
    /// gunCoolDown forces OnSquezeeTrigger to rebuild it for the new item.
    /// </summary>
    void OnAvatarHoldItem(object obj)
    {
        object[] data = obj as object[];
        Transform senderTF = data[0] as Transform;
        if (!Utils.CheckForSameGO(transform, senderTF))
        {
            return;
        }
        //if AvatarTF = CRlrTF, no need to call try set holdItem
        if (data[1] == null)
        {
            Req.Ins.Notify(avatarTF.gameObject, GameEvent.AvatarChangeWeapon.ToString(), null);
        }
        else
        {
            GameObject wp = (data[1] as GameObject);
            BaseSave wpItemSave = data[2] as BaseSave;
            WeaponCfg wpCfg = GameUtil.Ins.GetCfg<WeaponCfg>(wpItemSave);
            Req.Ins.Notify(avatarTF.gameObject, GameEvent.AvatarChangeWeapon.ToString(), wp, (int)wpCfg.holdType);
        }
        gunCoolDown = null;
    }
    void OnReceiveOrientationInput(object obj)
    {
        if (isPerformingSomeAction)
        {
            return;
        }
        if (isDead)
        {
            return;
        }
        //--make new focus
        ResetFocus();
        //--
        Req.Ins.Notify(crlCam.gameObject, GameEvent.Input_DragOrientation.ToString(), obj);
    }
    void OnMainPlayerReceiveNav(object obj)
    {
        if (isDead)
        {
            return;
        }
        // The payload must be a Vector2. PrepareToMove may then snap it, depending on the pose.
        navVec = (Vector2)obj;
        PrepareToMove();
    }
    void OnChangePlayerPose(object obj)
    {
        if (isPerformingSomeAction)
        {
            return;
        }
        if (isPerformingMeleeAtk)
        {
            return;
        }
        if (isDead)
        {
            return;
        }
        // SetFreeState also recomputes moveSpeed for the new pose.
        SetFreeState(!isFreeOrReadyPose);
        if (isFreeOrReadyPose)
        {
            Req.Ins.Notify(avatarTF.gameObject, GameEvent.AvatarPerformHolster.ToString());
        }
        else
        {
            WeaponHoldID wpHoldID;
            GetWPInfo(out wpHoldID);
            Req.Ins.Notify(avatarTF.gameObject, GameEvent.AvatarPerformReadyWeapon.ToString(), (int)wpHoldID);
        }
        Evt.Ins.Fire(GameEvent.UpdatePlayerPose.ToString(), isFreeOrReadyPose);
    }
    /// <summary>
    /// The first press while holstered only readies the weapon. For example, a press in the free
    /// pose switches to the ready pose, and the next press performs a melee attack or a shot,
    /// depending on the weapon.
    /// </summary>
    void OnMainPlayerPressAtk(object data)
    {
        if (isPerformingSomeAction)
        {
            return;
        }
        if (isDead)
        {
            return;
        }
        bool isMelee = true; ; ActID actID = ActID.None; WeaponHoldID wpHoldID = WeaponHoldID.None;
        GetWPInfo(out wpHoldID, out actID, out isMelee);
        if (isFreeOrReadyPose)
        {
            SetFreeState(false);
            Req.Ins.Notify(avatarTF.gameObject, GameEvent.AvatarPerformReadyWeapon.ToString(), (int)wpHoldID);
            Evt.Ins.Fire(GameEvent.UpdatePlayerPose.ToString(), isFreeOrReadyPose);
        }
        else
        {
            if (isMelee)
            {
                OnMeleeAtk(actID);
            }
            else
            {
                OnSquezeeTrigger(wpHoldID);
            }
        }
    }
    /// <summary>
    /// Returns at once if a swing is already running. Before the swing, the aim locks onto the
    /// current hit point. The impact callback raycasts again at impact time, so only a target still
    /// in range takes the hit. The finish callback unlocks movement.
    /// </summary>
    void OnMeleeAtk(ActID atkType)
    {
        if (isPerformingMeleeAtk)
        {
            return;
        }
        isPerformingMeleeAtk = true;
        translatePos = false;

        RaycastHit rchit;
        if (GetRayCastMeleeInfo(out rchit))
        {
            EnableFocusByPoint(rchit.point);
        }
        Req.Ins.Notify(avatarTF.gameObject, GameEvent.AvatarPerformMeleeAtk.ToString(), atkType, (Action)(() =>
        {
            RaycastHit rchit2;
            if (GetRayCastMeleeInfo(out rchit2))
            {
                var impactableTF = GameUtil.Ins.GetMasterTF(rchit2.collider.transform);//--get master so no matter where hit can recieve dmg
                Evt.Ins.Fire(GameEvent.OnMainPlayerMeleeAtk.ToString(), impactableTF, rchit2.point, rchit2);
            }
            else
            {
                Evt.Ins.Fire(GameEvent.OnMainPlayerMeleeAtkMiss.ToString(), null);
            }
        }), (Action<ActID>)(MeleeActionID =>
        {
            isPerformingMeleeAtk = false;
            translatePos = true;
            PrepareToMove();
        }));
    }
    /// <summary>
    /// Checks range on the horizontal plane only: the avatar's y is set to the hit's y. The squared
    /// distance is then compared with range squared. Example: range 1.5 and a hit 1.2 apart
    /// horizontally give 1.44 &lt;= 2.25, so it returns true. With no weapon the fist config is
    /// used, and with no config the range is 1. On failure the out value is a default RaycastHit.
    /// </summary>
    bool GetRayCastMeleeInfo(out RaycastHit castHitInfo)
    {
        // The GetRayCastHit reply is read as [RaycastHit, Ray] and limited to the zombie and
        // wildlife layers.
        var res = Req.Ins.Get(GameEvent.GetRayCastHit.ToString(), transform, LayerMask.GetMask(Const.LAYERNAME_ZOMBIE, Const.LAYERNAME_WILDLIFE));
        if (res != null)
        {
            var resData = res as object[];
            castHitInfo = (RaycastHit)resData[0];
            Ray ray = (Ray)resData[1];
            if (castHitInfo.collider != null)
            {
                //===
                Vector3 enmyPos = castHitInfo.point;
                Vector3 avatarPos = avatarTF.position;
                avatarPos.y = enmyPos.y;
                float sqrDist = (avatarPos - enmyPos).sqrMagnitude;
                //====
                var wp = Req.Ins.Get(GameEvent.GetPlayerUsingWeapon.ToString());
                WeaponCfg weapon = null;
                if (wp == null)//--no wp == use fist
                {
                    weapon = GameUtil.Ins.GetCfg<WeaponCfg>(ObjID.Fist);
                }
                else
                {
                    BaseSave wpSave = (wp as SlotSave).ContentSave;
                    weapon = GameUtil.Ins.GetCfg<WeaponCfg>(wpSave);
                }
                //-----
                float mRange = 1f;
                if (weapon != null)
                {
                    mRange = weapon.range;
                }
                if (sqrDist <= mRange * mRange)
                {
                    return true;
                }
            }

        }
        castHitInfo = new RaycastHit();
        return false;
    }
    /// <summary>
    /// Fires only when a SlotSave weapon is held. The cooldown is rebuilt whenever there is none or
    /// its maximum differs from this weapon's atkRate. For example, switching from a 0.1 rate to a
    /// 0.5 rate creates new CoolDown(0.5). Its onCoolCB shot callback captures wpSlot, wpHoldID and
    /// gunCfg.
    /// </summary>
    void OnSquezeeTrigger(WeaponHoldID wpHoldID)
    {
        //--get weapon save
        var wp = Req.Ins.Get(GameEvent.GetPlayerUsingWeapon.ToString());
        if (wp == null)
        {
            return;
        }
        var wpSlot = wp as SlotSave;
        if (wpSlot == null)
        {
            return;
        }
        var objID = wpSlot.ContentSave.objID;
        WeaponCfg gunCfg = GameUtil.Ins.GetCfg<WeaponCfg>(objID);
        //-----
        if (gunCoolDown == null || gunCoolDown.GetMaxValue() != gunCfg.atkRate)
        {
            //reinit cool down, when main pl kill lose weapon or got new weapon
            gunCoolDown = new CoolDown(gunCfg.atkRate);
            gunCoolDown.onCoolCB = () =>
            {
                // Skips the shot if the slot has been emptied since the callback was built.
                if (wpSlot == null || wpSlot.IsEmpty())
                {
                    return;
                }
                var weaponSave = wpSlot.ContentSave;//--GUN could b deleted while dual mag, so need new save to ref

                // Re-heats the cooldown to its full value before each shot; Update drains it
                // through Cool(Time.deltaTime).
                gunCoolDown.Heat(gunCoolDown.GetMaxValue(), false);
                //--------
                Req.Ins.Notify(avatarTF.gameObject, GameEvent.AvatarPerformShoot.ToString(), wpHoldID,
                    (Action)(() =>
                    {
                        Evt.Ins.Fire(GameEvent.OnPlaySound.ToString(), transform, gunCfg.shootSoundName);
                        Evt.Ins.Fire(GameEvent.OnMainPlayerFire.ToString(), weaponSave);
                    }));
            };
        }
        //--
        gunCoolDown.IsTriggerOnCool = true;
        // Fires at once if the cooldown has already drained.
        if (gunCoolDown.IsCool())
        {
            gunCoolDown.onCoolCB();
        }
    }
    /// <summary>
    /// Payload is [target Transform, target ObjID, tool ObjID, interact point Vector3, impact
    /// Action]. Movement is locked and the aim is held on the target at the interact point's
    /// height. The impact callback runs the caller's Action and then notifies the target with
    /// OnHarvest. The finish callback unlocks movement and resumes walking unless the player has
    /// died.
    /// </summary>
    object OnMainPlayerHarvest(object[] data)
    {
        //--
        if (isPerformingSomeAction)
        {
            return null;
        }
        if (isDead)
        {
            return null;
        }
        isPerformingSomeAction = true;
        translatePos = false;

        // This local shadows the field; EnableFocusByTF copies it into the field.
        Transform focusTF = data[0] as Transform;
        ObjID targetID = (ObjID)data[1];
        ObjID harvestID = (ObjID)data[2];
        Vector3 interactPoint = (Vector3)data[3];
        float focusY = interactPoint.y;
        EnableFocusByTF(focusTF, focusY);

        Action onImpactCB = data[4] as Action;
        //=======show tool n play animation
        ToolCfg toolCfg = GameUtil.Ins.GetCfg<ToolCfg>(harvestID);
        string toolPath = null;
        // The bare hand needs no tool prefab, so toolPath stays null.
        if (harvestID != ObjID.Hand)
        {
            toolPath = AutoGenManagers<AutoGenPaths.Mapping>.Ins.GetPrefabResPathFor(harvestID, ObjPath.Weapon);
        }
        //----
        ActID actID = toolCfg.playerActID;
        TagCfg tagCfg = GameUtil.Ins.GetCfg<TagCfg>(targetID);
        // Loot-box targets override the tool's action with the Loot action.
        if (tagCfg != null &&
            tagCfg.IsTag(ObjTag.LootBox))
        {
            actID = ActID.Loot;
        }
        //----
        Req.Ins.Notify(avatarTF.gameObject, GameEvent.AvatarPerformHarvest.ToString(), actID,
                (Action)(() =>
                {
                    // If the player died mid-animation, the impact and OnHarvest are skipped.
                    if (isDead)
                    {
                        return;
                    }
                    onImpactCB();//--hide tool
                    Req.Ins.Notify(focusTF.gameObject, GameEvent.OnHarvest.ToString(), interactPoint);//--on impact
                }),
                (Action<ActID>)(finishedActID =>
                {
                    // The flags are reset even after death, before the isDead check.
                    isPerformingSomeAction = false;
                    translatePos = true;
                    if (isDead)
                    {
                        return;
                    }
                    PrepareToMove();
                }),
                toolPath);
        return null;
    }
    /// <summary>
    /// Payload is [target Transform, point Vector3, optional finish Action]. It plays the Loot
    /// action through the harvest path, with no impact callback and no tool. The caller's Action
    /// runs only if the player is still alive when the animation ends.
    /// </summary>
    object OnMainPlayerRepair(object[] data)
    {
        //--
        if (isPerformingSomeAction)
        {
            return null;
        }
        if (isDead)
        {
            return null;
        }
        isPerformingSomeAction = true;
        translatePos = false;

        Transform focusTF = data[0] as Transform;
        float focusY = ((Vector3)data[1]).y;
        Action onFinish = (data.Length >= 3 && data[2] != null) ? data[2] as Action : null;
        EnableFocusByTF(focusTF, focusY);

        //----
        Req.Ins.Notify(avatarTF.gameObject, GameEvent.AvatarPerformHarvest.ToString(), ActID.Loot,
              null,
              (Action<ActID>)(actID =>
              {
                  isPerformingSomeAction = false;
                  translatePos = true;
                  if (isDead)
                  {
                      return;
                  }
                  PrepareToMove();
                  if (onFinish != null)
                  {
                      onFinish();
                  }
              }),
              null);
        return null;
    }
    object OnMainPlayerSalvage(object[] data)
    {
        // Salvage takes the same payload and path as repair.
        OnMainPlayerRepair(data);
        return null;
    }

    /// <summary>
    /// The aim priority is a locked point first, then a focus transform at its stored height, then
    /// a point 100 units along the camera's forward. The result goes to the avatar every frame.
    /// </summary>
    void LateUpdate()
    {
        if (isFocusByPoint)
        {
            curAimPoint = focusPoint;
        }
        else if (focusTF != null)
        {
            curAimPoint = focusTF.position;
            curAimPoint.y = focusY;
        }
        else
        {
            curAimPoint = crlCam.position + crlCam.forward * 100;
        }
        Req.Ins.Notify(avatarTF.gameObject, GameEvent.AvatarLookHoriontalAtPoint.ToString(), curAimPoint);
    }
    void Update()
    {
        SimulateKeyboard();
        if (!isDead && translatePos && navVec != Vector2.zero)
        {
            // The stick vector is turned into camera space, so (0,1) means camera forward.
            Vector3 dir = crlCam.TransformDirection(new Vector3(navVec.x, 0, navVec.y));
            // Removing the vertical part keeps the camera's pitch from lifting or sinking the
            // player. Normalizing keeps the speed the same whatever the stick's size. Example:
            // runSpeed 4.5 with deltaTime 0.02 moves 0.09 units per frame.
            dir.y = 0;
            movementRid.MovePosition(transform.position + dir.normalized * Time.deltaTime * moveSpeed);
        }
        //--prepare to fire if cool
        if (gunCoolDown != null)
        {
            gunCoolDown.Cool(Time.deltaTime);
        }
    }
    /// <summary>
    /// Camera forward projected flat and normalized; it becomes zero if the camera looks straight
    /// down.
    /// </summary>
    Vector3 GetFlatYFwdCam(Transform camTF)
    {
        Vector3 v = camTF.forward;
        v.y = 0;
        return v.normalized;
    }
    /// <summary>
    /// W and S stand in for the joystick with full up or down; releasing either key sends zero.
    /// </summary>
    void SimulateKeyboard()
    {
        if (Input.GetKeyDown(KeyCode.W))
        {
            Evt.Ins.Fire(GameEvent.Input_JoyStick.ToString(), Vector2.up);
        }
        else if (Input.GetKeyUp(KeyCode.W))
        {
            Evt.Ins.Fire(GameEvent.Input_JoyStick.ToString(), Vector2.zero);
        }
        //--
        if (Input.GetKeyDown(KeyCode.S))
        {
            Evt.Ins.Fire(GameEvent.Input_JoyStick.ToString(), Vector2.down);
        }
        else if (Input.GetKeyUp(KeyCode.S))
        {
            Evt.Ins.Fire(GameEvent.Input_JoyStick.ToString(), Vector2.zero);
        }
    }
    //====pose state=== avatar yA~~
    void UpdateMoveSpeed()
    {
        if (isFreeOrReadyPose)
        {
            if (navVec.y > 0)
            {
                //run
                moveSpeed = runSpeed;
                navVec.y = 1;
                navVec.x = 0;
            }
            else if (navVec.y < 0)
            {
                //backward
                moveSpeed = walkBwdSpeed;
                navVec.y = -1;
                navVec.x = 0;
            }
            else
            {
                //stand still
                navVec.x = 0;
            }
        }
        else
        {
            //ready to fire walking animation
            moveSpeed = walkFwdSpeed;
        }
    }
    void SetFreeState(bool isFree)
    {
        isFreeOrReadyPose = isFree;
        UpdateMoveSpeed();
    }
    void EnableFocusByTF(Transform tf, float focusPointY)
    {
        focusTF = tf;
        focusY = focusPointY;
    }
    /// <summary>
    /// The parameter shadows the field, hence this.focusPoint.
    /// </summary>
    void EnableFocusByPoint(Vector3 focusPoint)
    {
        this.focusPoint = focusPoint;
        isFocusByPoint = true;
    }
    void ResetFocus()
    {
        // Only clears the flag, so focusPoint keeps its stale value until the next
        // EnableFocusByPoint.
        focusTF = null;
        isFocusByPoint = false;
    }
    /// <summary>
    /// Does nothing while an action locks movement; otherwise it ends any pending action. It then
    /// clears the focus, refreshes speed and tells the avatar to move or stop. Start and stop
    /// events fire only on a change. Example: prev (0,0) and nav (0,1) send AvatarPerformMove and
    /// AvatarStartPerformMove, while a repeat of (0,1) sends only AvatarPerformMove.
    /// </summary>
    void PrepareToMove()
    {
        if (!translatePos)
        {
            return;
        }
        //--another way of stopping a action, same as ZMC/Time.TimeScale =0===
        if (isPerformingSomeAction)
        {
            isPerformingSomeAction = false;
        }
        //-------
        if (isFreeOrReadyPose)
        {
            if (navVec.y > 0)
            {
                navVec.y = 1;
            }
            if (navVec.y < 0)
            {
                navVec.y = -1;
            }
        }
        //--------
        ResetFocus();
        UpdateMoveSpeed();
        //---nav
        if (navVec != Vector2.zero)
        {
            Req.Ins.Notify(avatarTF.gameObject, GameEvent.AvatarPerformMove.ToString(), isFreeOrReadyPose, navVec);
        }
        else
        {
            Req.Ins.Notify(avatarTF.gameObject, GameEvent.AvatarPerformStop.ToString(), isFreeOrReadyPose);
        }
        // prevNavVec must be updated after these checks, or the next change would be missed.
        if (prevNavVec == Vector2.zero && navVec != Vector2.zero)
        {
            Evt.Ins.Fire(GameEvent.AvatarStartPerformMove.ToString(), isFreeOrReadyPose);
        }
        else if (prevNavVec != Vector2.zero && navVec == Vector2.zero)
        {
            Evt.Ins.Fire(GameEvent.AvatarStartPerformStop.ToString(), isFreeOrReadyPose);
        }
        prevNavVec = navVec;
    }
    
    void GetWPInfo(out WeaponHoldID holdID)
    {
        ActID ignoreActionID; bool ignoreIsMelee;
        GetWPInfo(out holdID, out ignoreActionID, out ignoreIsMelee);
    }
    /// <summary>
    /// With no SlotSave weapon it returns a fist punch, melee. A weapon without a config is melee,
    /// with None for both IDs. Otherwise all three values come from the config.
    /// </summary>
    void GetWPInfo(out WeaponHoldID holdID, out ActID actionID, out bool isMelee)
    {
        holdID = WeaponHoldID.None;
        actionID = ActID.None;
        ////--get weapon holdID
        var wp = Req.Ins.Get(GameEvent.GetPlayerUsingWeapon.ToString());
        SlotSave wpSlot = wp == null ? null : (wp as SlotSave);
        if (wpSlot == null)
        {
            isMelee = true; holdID = WeaponHoldID.Fist; actionID = ActID.Punch;
            return;
        }
        WeaponCfg wpCfg = GameUtil.Ins.GetCfg<WeaponCfg>(wpSlot.ContentSave.objID);
        if (wpCfg == null)
        {
            isMelee = true;
            return;
        }
        isMelee = wpCfg.isMeleeWP;
        holdID = wpCfg.holdType;
        actionID = wpCfg.atkType;
    }
}
