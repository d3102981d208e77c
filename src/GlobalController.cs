/*
 * Drives the game's session flow between scenes and turns input and world events into changes to
 * the player's saved state. Awake builds the shared JSON settings and subscribes to scene loads.
 * Each load defers to Begin, which waits for network time before doing anything. The first pass
 * loads config and save data, revives a dead player, refreshes daily missions and starts a
 * one-second tick for energy regeneration and zombie-horde scheduling. Start registers the
 * handlers that open views and route interactions such as mining, looting, repair and salvage.
 * Those handlers go through the PlayerSave, InventoryCrl, LandCrl and LandView singletons, and
 * most of them finish a mutation with PlayerSave.Ins.ScheduleSave.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using ZMCConst;

/// <summary>
/// A single component that owns session bootstrap, the periodic tick and most gameplay event
/// handlers. It holds only a little state of its own: load flags, queued bootstrap callbacks, the
/// leave-map countdown and zoom input.
/// </summary>
public class GlobalController : MonoBehaviour {
    /// <summary>
    /// Divisor for the simulated zoom. Its sign picks the direction: +3 while Z is held, -3 while X
    /// is held.
    /// </summary>
    private float zSpeed = 1;
    /// <summary>
    /// Set in Awake to this component. If more than one GlobalController wakes, the last one to
    /// wake is the one left in Ins.
    /// </summary>
    public static GlobalController Ins;
    private CharacterStat mainCharStat;
    /// <summary>
    /// Same options as jsonSettings but without SlotSaveConverter. TypeNameHandling.All writes type
    /// names into the JSON so polymorphic objects deserialize back to their concrete types.
    /// </summary>
    public static JsonSerializerSettings baseJsonSettings;
    /// <summary>
    /// Settings that also register SlotSaveConverter. Use these when the payload contains slot
    /// saves.
    /// </summary>
    public static JsonSerializerSettings jsonSettings;

    /// <summary>
    /// Ensures Config.LoadFromDisk runs at most once. It is deliberately left false while the
    /// config scene is loading, so the load happens on the first other scene.
    /// </summary>
    public bool isConfigLoaded = false;
    /// <summary>
    /// One-time guard for save loading, the one-second InvokeRepeating, the restart check and daily
    /// missions. Without it, every scene load would stack another On1Sec repetition.
    /// </summary>
    public bool loadRequisiteData = false;
    public bool reloadCfg = false;
    /// <summary>
    /// Becomes true at the end of the first Begin callback and is never reset in this class.
    /// </summary>
    public bool IsBootStrapLoaded;
    /// <summary>
    /// Callbacks queued by AddOnBootStrapLoaded. OnBootStraped runs them once and then clears the
    /// list.
    /// </summary>
    private List<Action> listBootStrapLoadedCB= new List<Action>();
    /// <summary>
    /// Handle to the pending leave-for-world-map countdown, kept so the countdown can be restarted
    /// or cancelled from boundary triggers.
    /// </summary>
    private Coroutine routineLeaveForWorldMap;
    void Awake()
    {
        // GetComponent on its own type returns this same component.
        Ins = GetComponent<GlobalController>();
        baseJsonSettings = new JsonSerializerSettings();
        baseJsonSettings.TypeNameHandling = TypeNameHandling.All;
        baseJsonSettings.Formatting = Formatting.Indented;
        baseJsonSettings.Converters.Add(new Vector3Converter());
        baseJsonSettings.Converters.Add(new StringEnumConverter());
        baseJsonSettings.MissingMemberHandling = MissingMemberHandling.Ignore;
        // Replace makes deserialization overwrite collections and objects created by constructors
        // instead of merging into them. Ignore skips JSON properties that have no matching member,
        // so they don't throw.
        baseJsonSettings.ObjectCreationHandling = ObjectCreationHandling.Replace;
        jsonSettings = new JsonSerializerSettings();
        jsonSettings.TypeNameHandling = TypeNameHandling.All;
        jsonSettings.Formatting = Formatting.Indented;
        jsonSettings.Converters.Add(new Vector3Converter());
        jsonSettings.Converters.Add(new StringEnumConverter());
        jsonSettings.Converters.Add(new SlotSaveConverter());
        jsonSettings.MissingMemberHandling = MissingMemberHandling.Ignore;
        jsonSettings.ObjectCreationHandling = ObjectCreationHandling.Replace;
        // Unsubscribed in OnDestroy. Every scene load, including the first, reaches Begin through
        // OnSceneLoad.
        SceneManager.sceneLoaded += OnSceneLoad;
        // Keeps the device screen from dimming or sleeping while the game runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
    /// <summary>
    /// A callback added after a given OnBootStraped has already fired waits for the next Begin,
    /// which schedules OnBootStraped again.
    /// </summary>
    public void AddOnBootStrapLoaded(Action act)
    {
        listBootStrapLoadedCB.Add(act);
    }
    void OnSceneLoad(Scene scene, LoadSceneMode mode)
    {
        // Hands Begin to Invoker instead of calling it directly inside the sceneLoaded callback.
        Invoker.invokeLaterFrame (()=>  {
            Begin (scene.name);
        });
    }

    /// <summary>
    /// Everything below runs only once GameUtil's GetNetworkTime invokes its callback. Code that
    /// depends on IsBootStrapLoaded or on the OnSceneLoaded event therefore also waits for network
    /// time.
    /// </summary>
    public void Begin(string sceneName) {
        GameUtil.Ins.GetNetworkTime((DateTime dt)=>{
            // These two manager Init calls repeat on every scene load, not just the first.
            AutoGenManagers<GPGHandler>.Ins.Init();
            AutoGenManagers<PushNotfCrl>.Ins.Init();
            // Skipping the config scene lets that scene show and edit settings before the on-disk
            // config is applied.
            if (!isConfigLoaded && sceneName != Const.SCENENAME_CONFIG) {
                isConfigLoaded = true;
                Config.LoadFromDisk();
            }
            if (!loadRequisiteData) {
                // FindObjectsOfTypeAll also finds inactive objects, which is why it can re-enable
                // the MDebug object. Indexing [0] throws if no MDebug exists.
                Resources.FindObjectsOfTypeAll<MDebug>()[0].gameObject.SetActive (true);
                loadRequisiteData = true;
                // The flag is raised only for the duration of PlayerSave.Ins.Begin.
                SlotSave.IsParsingJson = true;
                PlayerSave.Ins.Begin();
                SlotSave.IsParsingJson = false;
                GlobalEnv.Ins.Cache();
                // Starts the one-second tick after a one-second delay. The loadRequisiteData guard
                // keeps this to a single repetition.
                InvokeRepeating("On1Sec", 1, 1);
                // Both checks read PlayerSave, so they must come after PlayerSave.Ins.Begin above.
                // TakeDailyMission also needs the network time fetched at the start of Begin.
                CheckForPlayerRestart ();
                TakeDailyMission ();
            }
            // Queued bootstrap callbacks run half a second after this point on every scene load,
            // after this scene's setup above.
            Invoke("OnBootStraped", 0.5f);
            // Only the bootstrap scene routes onward. After the silent connect completes,
            // first-time players go to the player home and everyone else goes to the world map.
            if (sceneName == Const.SCENENAME_BOOTSTRAP) {
                StartCoroutine(Utils.WaitForEndOfFrame(() => {
                    AutoGenManagers<GPGHandler>.Ins.SilentConnect (()=> {
                        if(PlayerSave.Ins.isFirstTimePlay){
                            SceneManager.LoadScene(Const.SCENENAME_PLAYERHOME);
                        } else {
                            SceneManager.LoadScene(Const.SCENENAME_WORLDMAP);
                        }
                    });	
                }));	
            }
            // Set before the OnBootStraped callbacks from the 0.5 s Invoke run, so those callbacks
            // already see it as true.
            IsBootStrapLoaded = true;
            Evt.Ins.Fire(GameEvent.OnSceneLoaded.ToString(), sceneName);
        });
    }
    /// <summary>
    /// Treats a saved HP of zero or less at load time as a death. It refills survival stats to
    /// their maximums and empties the whole inventory before saving.
    /// </summary>
    void CheckForPlayerRestart () {
        var mainPlayerState = PlayerSave.Ins.GetMainPlayerSurvialStat ();
        var mainPlayerHp = mainPlayerState.GetHP ();
        if (mainPlayerHp <= 0) {
            FillSurvialStat (mainPlayerState,ObjID.MainPlayer);
            InventoryCrl.Ins.ClearInventory ();
            PlayerSave.Ins.ScheduleSave ();
        }
    }
    /// <summary>
    /// Copies maxHP, maxHunger and maxThirst from the character's config into the given stat save.
    /// Other stats are left untouched.
    /// </summary>
    void FillSurvialStat (SurvialStatSave stateToFill,ObjID charID) {
        CharacterCfg charCfg = GameUtil.Ins.GetCfg<CharacterCfg> (charID);
        stateToFill.SetHP (charCfg.maxHP);
        stateToFill.SetHunger (charCfg.maxHunger);
        stateToFill.SetThirst (charCfg.maxThirst);
    }
    /// <summary>
    /// Compares each mission's take day with today's day-of-year taken from the cached network
    /// time, and retakes any mission whose day differs. For example, a mission taken on day 40,
    /// checked on day 41, gets Retake(41), while one already taken on day 41 is left alone.
    /// </summary>
    void TakeDailyMission () {
        var listMissionTaken = PlayerSave.Ins.GetListMissions ();
        var netTs = GameUtil.Ins.GetCachedNetTime ();
		var dayOfYear =  Utils.GetCurrentDayOfYear (netTs);
        foreach (MissionSave missionSave in listMissionTaken) {
            var takeday = missionSave.GetTakeDay ();
            if (takeday != dayOfYear) {
                missionSave.Retake (dayOfYear);
            }
        }
    }
	/// <summary>
	/// Runs every queued callback in order, then empties the queue. A callback must not call
	/// AddOnBootStrapLoaded, because adding to the list during the foreach throws.
	/// </summary>
	void OnBootStraped ()
	{
		foreach (var act in listBootStrapLoadedCB) {
			act.Invoke ();
		}
		listBootStrapLoadedCB.Clear ();
        
	}
    /// <summary>
    /// Registers through two systems. The EventManager listeners are removed explicitly in
    /// OnDestroy; the Evt.AutoRegister calls receive gameObject and are not removed there.
    /// </summary>
    void Start () {
        EventManager.registerIfNotRegister(GameEvent.Input_CloseBluePrintView.ToString(), OnCloseBluePrintView);
        EventManager.registerIfNotRegister(GameEvent.Input_AddResource.ToString(), OnAddResource);
        EventManager.registerIfNotRegister(GameEvent.Input_TouchConfig.ToString(), OnTouchConfig);
        EventManager.registerIfNotRegister(GameEvent.Input_FinishConfig.ToString(), OnFinishConfig);
        EventManager.registerIfNotRegister(GameEvent.Input_EnterMap.ToString(), OnEnterMap);
        EventManager.registerIfNotRegister(GameEvent.Input_EnterWorldMap.ToString(), OnEnterWorldMap);
        Evt.Ins.AutoRegister(GameEvent.Input_OpenBluePrint.ToString(), OnOpenBluePrint, gameObject);
        Evt.Ins.AutoRegister(GameEvent.Input_OpenInventory.ToString(), OnOpenInventory, gameObject);
        Evt.Ins.AutoRegister (GameEvent.Input_CloseBuilMode.ToString (), OnCloseBuilMenu, gameObject);
        Evt.Ins.AutoRegister (GameEvent.Input_CloseBasicView.ToString (), OnCloseBaseView, gameObject);
        Evt.Ins.AutoRegister (GameEvent.OnCharacterLevelChange.ToString ()  , OnCharacterLevelChange, gameObject);
        Evt.Ins.AutoRegister(GameEvent.OnFinalizeComplete.ToString (), OnFinalizeComplete, gameObject);
        Evt.Ins.AutoRegister (GameEvent.Input_Interact.ToString (), OnPlayerInteract, gameObject);
        Evt.Ins.AutoRegister (GameEvent.OnPlayerMoveToMap.ToString (), OnPlayerMoveToMap, gameObject);
        // The payload is optional. Null just opens the store, while a non-null payload must be a
        // boxed StoreTab and selects that tab.
        Evt.Ins.AutoRegister (GameEvent.Input_OpenShop.ToString (), (obj)=>{
            Crl<StoreView>.Ins.gameObject.SetActive (true);
            if (obj != null) {
                var tab = (StoreTab)obj;
                Crl<StoreView>.Ins.ShowTab(tab);
            }
        }, gameObject);
        Evt.Ins.AutoRegister (GameEvent.Input_Achievement.ToString (), (obj)=>{
            AchievementView.Ins.gameObject.SetActive (true);
        }, gameObject);
        
        Evt.Ins.AutoRegister (GameEvent.OnPlayerAtHome.ToString (), OnPlayerAtHome, gameObject);
        Evt.Ins.AutoRegister (GameEvent.OnTriggerEnter.ToString (), OnTriggerEnter_, gameObject);
        Evt.Ins.AutoRegister (GameEvent.OnTriggerExit.ToString (), OnTriggerExit_, gameObject);
        Evt.Ins.AutoRegister (GameEvent.Input_AddSP.ToString (), OnAddSP, gameObject);
        Evt.Ins.AutoRegister (GameEvent.Input_OnTouchGlossary.ToString (), OnTouchGlossary, gameObject);
    }
    /// <summary>
    /// The payload must be a string tutorial ID. If no tutorial in TutorialCfg has that ID, Find
    /// returns null and tut.tutName throws.
    /// </summary>
    void OnTouchGlossary (System.Object obj) {
        var tutID = (string)obj;
        Tutorial tut = GameUtil.Ins.GetCfg<TutorialCfg> (ObjID.TutorialCfg).listTut.Find (t => t.tutID == tutID);
        DialogTutorial dialog = DialogController.Ins.CreateDialogTutorial ();
        DialogController.Ins.Show (dialog.transform);
        dialog.SetName (Language.Ins.Get (tut.tutName));
        dialog.SetIcons (tutID);
        dialog.SetTexts (tut.listText);
        // The close action hides this exact dialog instance, which the lambda captures.
        dialog.SetCloseAction (() => DialogController.Ins.Hide (dialog.transform));
    }
    /// <summary>
    /// Drops the stored map save for both the departure and the arrival map, so neither keeps its
    /// previous state. The player home is excluded here and again inside CheckForDeleteMapData.
    /// </summary>
    void OnPlayerMoveToMap (System.Object obj) {
        var playerJourney = PlayerSave.Ins.GetPlayerJourney ();
        if (playerJourney.departureMapID != ObjID.PlayerHome) {
            CheckForDeleteMapData (playerJourney.departureMapID);
        }
        if (playerJourney.arriveMapID != ObjID.PlayerHome) {
            CheckForDeleteMapData (playerJourney.arriveMapID);
        }
    }
    /// <summary>
    /// Ignores the payload and always adds exactly one skill point.
    /// </summary>
    void OnAddSP (System.Object obj) {
        PlayerSave.Ins.SetSkillPoint ( PlayerSave.Ins.GetSkillPoint() + 1 );
        PlayerSave.Ins.ScheduleSave ();
    }
    /// <summary>
    /// The countdown body: after the delay it performs the same departure as entering the world map
    /// directly.
    /// </summary>
    IEnumerator RoutineLeaveForWorldMap (float inverval) {
        yield return new WaitForSeconds (inverval);
        OnLeaveForWorldMap ();
    }
    /// <summary>
    /// Reacts only when the main character touches a trigger object named "Boundary". Any running
    /// countdown is stopped first so re-entering restarts the full Config.leaveForWorldMapSec wait
    /// instead of running two.
    /// </summary>
    void OnTriggerEnter_ (System.Object obj) {
        Transform triggerStayTF;
        Transform collideeTF;
        Parser.GetTriggerEnter (obj, out triggerStayTF, out collideeTF);
        if (triggerStayTF.gameObject.name == "Boundary" && collideeTF == LandCrl.Ins.mainCharTF) {
            if (routineLeaveForWorldMap != null) {
                StopCoroutine (routineLeaveForWorldMap);
            }
            routineLeaveForWorldMap = StartCoroutine (RoutineLeaveForWorldMap (Config.leaveForWorldMapSec));
            // Fired after the countdown starts, letting listeners warn the player that leaving is
            // pending.
            Evt.Ins.Fire (GameEvent.OnPlayerWillLeaveForWorldMap.ToString (), null);
        }
    }
    /// <summary>
    /// Exit payloads are decoded with the same GetTriggerEnter parser as enter payloads. Leaving
    /// the boundary before the countdown ends stops the countdown and reports that the player
    /// stays.
    /// </summary>
    void OnTriggerExit_ (System.Object obj) {
        Transform triggerStayTF;
        Transform collideeTF;
        Parser.GetTriggerEnter (obj, out triggerStayTF, out collideeTF);
        if (triggerStayTF.gameObject.name == "Boundary" && collideeTF == LandCrl.Ins.mainCharTF) {
            StopCoroutine (routineLeaveForWorldMap);
            Evt.Ins.Fire (GameEvent.OnPlayerStayAtMap.ToString (), null);
        }
    }
    /// <summary>
    /// The payload must be a boxed int or the unboxing cast throws. Each event grants
    /// Config.skillPointAddPerLevel points once, whatever level value it carries.
    /// </summary>
    void OnCharacterLevelChange(System.Object obj){
        var lvl = (int)obj;
        int sp = PlayerSave.Ins.GetSkillPoint ();
        sp += Config.skillPointAddPerLevel.Get<int>();
        PlayerSave.Ins.SetSkillPoint (sp);
        PlayerSave.Ins.ScheduleSave ();
    }
    /// <summary>
    /// First reports any attacks that piled up while offline, then resets that count to zero so
    /// they are reported only once. Then it checks whether the horde is due right now.
    /// </summary>
    void OnPlayerAtHome (System.Object obj) {
        var atkCount = PlayerSave.Ins.GetOfflineZombieAtkCount ();
        if (atkCount > 0) {
            Evt.Ins.Fire (GameEvent.OnZombieOfflineAtk.ToString (), atkCount);
            PlayerSave.Ins.SetOfflineZombieAtkCount (0);
        }
        var netCachedTime = GameUtil.Ins.GetCachedNetTime ();
        long zombieHordArriveTime = PlayerSave.Ins.GetZombieHordArriveTime ();

        // The absolute difference makes the window symmetric around the arrival time. For example,
        // with zombieHordAtkDuration 600 the half-window is 300; an arrival at 1000 matches any
        // time from 700 to 1300.
        var distFromArrivingToAtk = Mathf.Abs ((int)(netCachedTime - zombieHordArriveTime));
        var atkDuration = Config.zombieHordAtkDuration * 0.5f;
        if (distFromArrivingToAtk <= atkDuration) {            
            Evt.Ins.Fire (GameEvent.OnZombieOnlineAtk.ToString (), null);
            // After an online attack is triggered, the next arrival moves one full interval past
            // now, so the same arrival cannot fire twice.
            zombieHordArriveTime = netCachedTime + Config.zombieHordAtkInterval;
            PlayerSave.Ins.SetZombieHordArriveTime (zombieHordArriveTime);
            PlayerSave.Ins.ScheduleSave ();
        }
    }
    /// <summary>
    /// The payload is object[]{finalized ObjID, placeholder BaseSave}. A new save and GameObject
    /// are created for the finalized ID and placed at the placeholder's position and rotation. The
    /// placeholder is then removed from the map save, the view list and the scene.
    /// </summary>
    void OnFinalizeComplete (System.Object obj) {
        OnCloseBaseView (null);
        var arr = (object[])obj;
        ObjID finalizedID = (ObjID)arr[0];
        BaseSave placeholderBS = arr[1] as BaseSave;
        // The placeholder's GameObject is looked up here, before LandCrl.Ins.Delete removes its
        // save below.
        GameObject placeholderGO = LandView.Ins.GetGOOnLand (placeholderBS);
        BaseSave finalBS = GameUtil.Ins.CreateEmptyBS (finalizedID);
        GameObject finalizeGO = LandView.Ins.CreateGO (finalBS);
        // The new save is added to the current map before the placeholder save is deleted, so the
        // map always contains one of the two.
        LandCrl.Ins.GetCurrentMapSave ().AddSave (finalBS);
        finalizeGO.transform.position = placeholderGO.transform.position;
        finalizeGO.transform.rotation = placeholderGO.transform.rotation;
        LandView.Ins.NotifyLandObjCrl (finalizeGO, finalBS);
        
        LandCrl.Ins.Delete (placeholderBS);
        LandView.Ins.RemoveGOFromList (placeholderGO);
        Destroy (placeholderGO);
    }

    /// <summary>
    /// Mirrors only the EventManager registrations from Start and the sceneLoaded subscription from
    /// Awake.
    /// </summary>
    void OnDestroy () {
        EventManager.removeListener(GameEvent.Input_CloseBluePrintView.ToString(), OnCloseBluePrintView);
        EventManager.removeListener(GameEvent.Input_AddResource.ToString(), OnAddResource);
        EventManager.removeListener(GameEvent.Input_TouchConfig.ToString(), OnTouchConfig);
        EventManager.removeListener(GameEvent.Input_FinishConfig.ToString(), OnFinishConfig);
        EventManager.removeListener(GameEvent.Input_EnterMap.ToString(), OnEnterMap);
        EventManager.removeListener(GameEvent.Input_EnterWorldMap.ToString(), OnEnterWorldMap);
        SceneManager.sceneLoaded -= OnSceneLoad;
    }

    /// <summary>
    /// Clears the inventory except the given slots, charging keepPrice only when at least one slot
    /// is kept. It then sends the journey back home with both times set to -1.
    /// </summary>
    public void OnPlayerRestart (List<SlotSave> keepSlots,int keepPrice) {
        InventoryCrl.Ins.ClearInventory (keepSlots);
        if (keepSlots != null && keepSlots.Count > 0) {
            PlayerSave.Ins.MinusCoin (keepPrice);
        }
        long ts = GameUtil.Ins.GetCachedNetTime ();
        var playerJourney = PlayerSave.Ins.GetPlayerJourney ();
        playerJourney.depatureTime = playerJourney.arriveTime = -1;
        playerJourney.departureMapID = ObjID.PlayerHome;
        playerJourney.arriveMapID = ObjID.PlayerHome;
        PlayerSave.Ins.ScheduleSave ();
        // Survival stats are refilled inside the callback handed to ChangeSceneCrl.LoadScene
        // rather than before the load.
        Crl<ChangeSceneCrl>.Ins.LoadScene (Const.SCENENAME_PLAYERHOME, null, () => {
            SurvialStatSave mainPlayerState = PlayerSave.Ins.GetMainPlayerSurvialStat ();
            FillSurvialStat (mainPlayerState, ObjID.MainPlayer);
        });
    }

    /// <summary>
    /// Repair cost scales each build material by the fraction of HP lost, truncated, with a floor
    /// of 1. For example, maxHP 100 and hp 40 give a ratio of 0.6: 5 wood costs 3 and 1 nail costs
    /// 1. An object at full HP still costs 1 of each material.
    /// </summary>
    void OnPlayerInteractRepair(Transform masterTF,Vector3 interactPoint) {
        BaseSave bs = LandView.Ins.GetBaseSaveOnLand (masterTF.gameObject);
        // The actual repair runs in the Action passed with the Input_Repair request to the main
        // character. The save captured here is re-checked inside that Action.
        Req.Ins.Notify(LandCrl.Ins.mainCharTF.gameObject, GameEvent.Input_Repair.ToString(), new object[]{masterTF, interactPoint,
            new Action(() => {
                if (bs == null) {
                    return;
                }
                int hp = SavePropUtil.Ins.GetHP (bs);
                // An object at zero HP cannot be repaired through this path.
                if (hp == 0) {
                    return;
                }
                HPConfig hpCfg = GameUtil.Ins.GetCfg<HPConfig> (bs);
                float lostHPRatio = ((float)(hpCfg.maxHP - hp)) / hpCfg.maxHP;
                DetailInfoCfg detailInfoCfg = GameUtil.Ins.GetCfg<DetailInfoCfg> (bs.objID);
                List<ResourcePack> listBuildMatsConsume = new List<ResourcePack>();
                foreach (var buildReq in detailInfoCfg.listBuildMaterials) {				
                    var amount = (int)(buildReq.amount * lostHPRatio);
                    if (amount == 0) {
                        amount = 1;
                    }
                    listBuildMatsConsume.Add (new ResourcePack (buildReq.objID,amount)); 
                }
                ResourcePack[] buildMatPack = listBuildMatsConsume.ToArray();
                if (InventoryCrl.Ins.IsSufficient (buildMatPack)) {
                    InventoryCrl.Ins.Minus (buildMatPack);
                    SavePropUtil.Ins.SetHP (bs, hpCfg.maxHP);
                    // Broadcasts each slot that InventoryCrl lists in listSlotEffected, so views
                    // refresh the slots touched by Minus.
                    foreach (var slotEffected in InventoryCrl.Ins.listSlotEffected) {
                        Evt.Ins.Fire (GameEvent.OnUpdateSlotSave.ToString (), slotEffected);
                    }
                    TPSView.Ins.ShowHarvestResource (listBuildMatsConsume, false);
                    var lob = masterTF.GetComponent<LandObjCrl>();
                    lob.RenderDmg_(0);
                } else {
                    Crl<Notice>.Ins.ShowNotice ("Insufficient resources to repair", false);
                }				
            })});		
    }
    /// <summary>
    /// Salvage returns a random share of the build materials of the object this rubble replaces,
    /// through the Action sent with Input_Salvage.
    /// </summary>
    void OnPlayerSalvage (Transform masterTF,Vector3 interactPoint) {
        BaseSave rubbleBS = LandView.Ins.GetBaseSaveOnLand (masterTF.gameObject);
        Req.Ins.Notify (LandCrl.Ins.mainCharTF.gameObject, 
            GameEvent.Input_Salvage.ToString (), 
            new object[] {
                masterTF, 
                interactPoint, 
                new Action (() => {
                    if (rubbleBS == null) {
                        return;
                    }
                    var replaceObjID = SavePropUtil.Ins.GetReplaceObjID (rubbleBS);
                    DetailInfoCfg detailInfoCfg = GameUtil.Ins.GetCfg<DetailInfoCfg>(replaceObjID);
                    // With two int arguments, Random.Range excludes the upper bound, so the share
                    // is 20 to MAXPERC_SALVAGE-1 percent. At 35%, 10 wood gives 3 and 2 nails give
                    // 0, and materials that round to 0 are dropped.
                    float percKeep = UnityEngine.Random.Range(20,Const.MAXPERC_SALVAGE)/100f;
                    var listResourceJammed = new List<ResourcePack>();
                    foreach (var rp in detailInfoCfg.listBuildMaterials) {
                        var keepCount = (int)(rp.amount * percKeep);
                        if (keepCount > 0) {
                            listResourceJammed.Add (new ResourcePack (rp.objID, keepCount));
                        }
                    }
                    foreach (var item in listResourceJammed) {
                        int unAdded = InventoryCrl.Ins.AddToInventory (GameUtil.Ins.CreateEmptyBS (item.objID), item.amount);
                        // Reduces each pack by what did not fit, so the harvest display shows only
                        // what was actually added. Items that did not fit are not kept anywhere
                        // else.
                        item.amount -= unAdded;
                    }
                    TPSView.Ins.ShowHarvestResource (listResourceJammed, true);
                    var rubble = masterTF.GetComponent<Rubble> ();
                    rubble.RenderDestroyFx_ ();
                    // Disables interaction, removes the object from LandView's list and deletes
                    // its save. The rubble GameObject itself is not destroyed in this method.
                    Req.Ins.Notify (masterTF.gameObject, GameEvent.EnableInteraction.ToString (), false);
                    LandView.Ins.RemoveGOFromList (masterTF.gameObject);
                    LandCrl.Ins.Delete (rubbleBS);
                })});
    }
    /// <summary>
    /// Opens the finalize screen for the interacted object's save, along with the basic and
    /// inventory views.
    /// </summary>
    void OnPlayerFinalize (Transform interactMasterTF,Vector3 interactPoint) {
        Crl<BasicView>.Ins.gameObject.SetActive (true);
        Crl<InventoryView>.Ins.gameObject.SetActive (true);
        BaseSave bs = LandView.Ins.GetBaseSaveOnLand (interactMasterTF.gameObject);
        FinalizeView.Ins.Init (bs);
        FinalizeView.Ins.gameObject.SetActive (true);
    }
    void OnPlayerInteractVehicle(Transform interactMasterTF,Vector3 interactPoint){
        Crl<BasicView>.Ins.gameObject.SetActive (true);
        Crl<InventoryView>.Ins.gameObject.SetActive (true);
        BaseSave vehicleBS = LandView.Ins.GetBaseSaveOnLand (interactMasterTF.gameObject);
        VehicleView.Ins.Init (vehicleBS);
        VehicleView.Ins.gameObject.SetActive (true);
    }
    /// <summary>
    /// Opens storage only for objects that have a StorageCfg. The storage title comes from the
    /// Mapping name of the object's ID.
    /// </summary>
    void OnPlayerInteractStorage (Transform interactMasterTF,Vector3 interactPoint) {
        BaseSave storageBS = LandView.Ins.GetBaseSaveOnLand(interactMasterTF.gameObject);
        var storageCfg = GameUtil.Ins.GetCfg<StorageCfg>(storageBS);
        if (storageCfg != null) {
            var listStorageSlot = SavePropUtil.Ins.GetListStorageSlot (storageBS);
            StorageCrl.Ins.Init (storageBS, AutoGenManagers<Mapping>.Ins.GetNameOfObjID(storageBS.objID), listStorageSlot);
            Crl<BasicView>.Ins.gameObject.SetActive (true);
            Crl<InventoryView>.Ins.gameObject.SetActive (true);
            Crl<StorageView>.Ins.gameObject.SetActive (true);
        }
    }
    /// <summary>
    /// Opening a container may require items. They are checked and consumed on every call, whether
    /// or not the loot was already opened. When they are missing, the notice names only the first
    /// required item.
    /// </summary>
    void OnPlayerInteractLoot(Transform masterTF, Vector3 interactPoint) {
        BaseSave bs = LandView.Ins.GetBaseSaveOnLand (masterTF.gameObject);
        var itemRequired = SpawnSettings.Ins.GetContainerRequirement (bs.objID);
        if(itemRequired!=null && itemRequired.Count > 0) {
            var requirement = itemRequired.ToArray();
            if(!InventoryCrl.Ins.IsSufficient(requirement)){
                var requiredDetail = GameUtil.Ins.GetCfg<DetailInfoCfg> (requirement [0].objID);
                Crl<Notice>.Ins.ShowNotice (Language.Ins.GetFormat ("Need {0} to open this container", requiredDetail.name));
                return;
            } else {
                InventoryCrl.Ins.Minus (requirement);
                PlayerSave.Ins.ScheduleSave ();
            }
        }
        // The harvest-style opening animation happens only once: after SetLootOpened, later
        // interactions show the storage view directly.
        var isNeedPerformLoot = SpawnSettings.Ins.IsContainerRequirePerformLoot (bs.objID);
        var isLootOpned = SavePropUtil.Ins.IsLootOpened (bs);
        if (isLootOpned) {
            isNeedPerformLoot = false;
        }
        var listLootSlot = SavePropUtil.Ins.GetListLootSlot (bs);
        // The storage controller is initialized before either branch, so the views opened later
        // show this container's loot slots.
        StorageCrl.Ins.Init (bs,AutoGenManagers<Mapping>.Ins.GetNameOfObjID(bs.objID), listLootSlot);
        if (isNeedPerformLoot) {
            var lootingMTF = masterTF;
            Req.Ins.Notify(LandCrl.Ins.mainCharTF.gameObject, GameEvent.Input_Harvest.ToString(), new object[]{masterTF, bs.objID,ObjID.Hand, interactPoint,
            new Action(() => {
                // Checked because the object may be destroyed or the save removed while the
                // harvest runs. The IsLootOpened check stops a second completion from reopening
                // the loot.
                if (lootingMTF == null) {
                    return;
                }
                BaseSave baseSave = LandView.Ins.GetBaseSaveOnLand (masterTF.gameObject);
                if (baseSave == null) {
                    return;
                }
                if (SavePropUtil.Ins.IsLootOpened (baseSave)) {
                    return;
                }
                SavePropUtil.Ins.SetLootOpened (baseSave,true);
                PlayerSave.Ins.ScheduleSave ();
                Crl<BasicView>.Ins.gameObject.SetActive (true);
                Crl<InventoryView>.Ins.gameObject.SetActive (true);
                Crl<StorageView>.Ins.gameObject.SetActive (true);
                Req.Ins.Notify (masterTF.gameObject, GameEvent.OnFinishOpenLoot.ToString ());
            })});
        } else {
            Crl<BasicView>.Ins.gameObject.SetActive (true);
            Crl<InventoryView>.Ins.gameObject.SetActive (true);
            Crl<StorageView>.Ins.gameObject.SetActive (true);
        }
    }
    /// <summary>
    /// Opens the production UI only for objects with a ProductionCfg. Other objects are ignored
    /// silently.
    /// </summary>
    void OnPlayerInteractProduction(Transform interactMasterTF,Vector3 interactPoint) {
        BaseSave bs = LandView.Ins.GetBaseSaveOnLand (interactMasterTF.gameObject);
        var productionCfg = GameUtil.Ins.GetCfg<ProductionCfg> (bs);
        if (productionCfg != null) {
            Crl<BasicView>.Ins.gameObject.SetActive (true);
            Crl<InventoryView>.Ins.gameObject.SetActive (true);
            Crl<ProductionView>.Ins.Init (bs);
            Crl<ProductionView>.Ins.gameObject.SetActive (true);
            return;
        } 
    }
    /// <summary>
    /// Handles chop, mine and pick-up interactions. It refuses when the inventory cannot hold the
    /// main drops, or when the mine type needs a tool the player lacks. ToolType.None and Pick need
    /// no tool and use the bare hand.
    /// </summary>
    void OnPlayerMine(Transform masterTF, Vector3 interactPoint) {
        BaseSave bs = LandView.Ins.GetBaseSaveOnLand (masterTF.gameObject);
        if (bs == null) {
            return;
        }
        MineCfg mineCfg = GameUtil.Ins.GetCfg<MineCfg>(bs);
        if (mineCfg != null) {
            if (!InventoryCrl.Ins.CanContainEnough (mineCfg.GetMainDropList ())) {
                Crl<Notice>.Ins.ShowNotice (Const.CSTR_INV_FULL, false);
                return;
            }
            ToolType toolType = mineCfg.mineType;
            SlotSave toolSlot = null;
            if (toolType != ToolType.None && toolType != ToolType.Pick) {
                toolSlot = GameUtil.Ins.GetToolFromInventory (toolType);
                if (toolSlot == null) {
                    // The notice names the tool by type: "Pickaxe" for Mining and "Hatchet" for
                    // any other tool type that is required.
                    string typeStr = "Hatchet";
                    if (toolType == ToolType.Mining) {
                        typeStr = "Pickaxe";
                    }
                    Crl<Notice>.Ins.ShowNotice (Language.Ins.GetFormatTranslate ("Require {0} to harvest", typeStr));
                    return;
                }
            }
            ObjID toolObjID = ObjID.Hand;
            if (toolSlot != null) {
                toolObjID = toolSlot.ContentSave.objID;
            }

            // Each completed harvest swing runs the Action below once. A node takes several
            // swings: hp 30 with mineDmg 12 goes to 18, then 6, then -6 on the third hit, which
            // depletes it.
            Req.Ins.Notify(LandCrl.Ins.mainCharTF.gameObject, GameEvent.Input_Harvest.ToString(), new object[]{masterTF, bs.objID,toolObjID, interactPoint,
                new Action(() => {
                    if ( toolObjID != ObjID.Hand) {
                        // toolSlot is captured from the moment of the interaction, and its item
                        // loses durability for each swing.
                        DecreaseDuration( toolSlot.ContentSave);		
                        Evt.Ins.Fire (GameEvent.OnToolBeingDmgByHarvest.ToString (), null);
                    }		
                    ToolCfg toolCfg = GameUtil.Ins.GetCfg<ToolCfg> (toolObjID);
                    int hp = SavePropUtil.Ins.GetHP(bs);
                    hp = (int)(hp - toolCfg.mineDmg);
                    SavePropUtil.Ins.SetHP(bs, hp);   
                    // Play Harvest Sound
                    Req.Ins.Notify(masterTF.gameObject, ReqID.PlayMine_HarvestSound.ToString());
                    if (hp <= 0) {
                        // Play Deplete Sound
                        Req.Ins.Notify(masterTF.gameObject, ReqID.PlayMine_DepleteSound.ToString());
                        List<ResourcePack> listDrop = mineCfg.GetDrops();
                        List<ResourcePack> listDropAcquired = new List<ResourcePack>();
                        foreach (ResourcePack drop in listDrop) {
                            int unAdded = InventoryCrl.Ins.AddToInventory(GameUtil.Ins.CreateEmptyBS(drop.objID), drop.amount);
                            // The acquired pack records only what fit in the inventory. The
                            // OnPlayerHarvest event still carries the full drop amount.
                            ResourcePack pack = new ResourcePack(drop.objID, drop.amount - unAdded);
                            listDropAcquired.Add(pack);
                            Evt.Ins.Fire (GameEvent.OnPlayerHarvest.ToString (), drop);
                        }
                        TPSView.Ins.ShowHarvestResource (listDropAcquired, true);

                        Req.Ins.Notify(masterTF.gameObject, GameEvent.EnableInteraction.ToString(), false);
                        ExpPoint expPoint = GameUtil.Ins.GetCfg<ExpPoint>(bs.objID);
                        if (expPoint != null) {
                            PlayerSave.Ins.GetMainPlayerSurvialStat().AddExp(expPoint.point);
                            PlayerSave.Ins.ScheduleSave();
                        }
                        // The save and the list entry are removed right away; the visual destroy
                        // effect is requested later through Invoker.
                        LandCrl.Ins.Delete (bs);
                        LandView.Ins.RemoveGOFromList (masterTF.gameObject);

                    
                        Invoker.invoke (()=> {
                            // By the time the delayed call runs, the GameObject may already be
                            // destroyed, and Unity's == null check catches that.
                            if (masterTF == null)
                            {
                                return;
                            }
                            Req.Ins.Notify(masterTF.gameObject, GameEvent.RenderDestroyFx.ToString());
                        }, 1);
                    }
                    // Saves after every swing, not only when the node is depleted.
                    PlayerSave.Ins.ScheduleSave();
                })});
        }
    }

    /// <summary>
    /// Subtracts the per-action cost from the item's durability. For example, durability 10 with
    /// cost 3 becomes 7 and is stored. If 2 remain, the result is -1: the slot is emptied and
    /// OnItemOutOfDuration fires, and the new value is not written back.
    /// </summary>
    public void DecreaseDuration(BaseSave itemBS) {
        var itemDuraCfg = Config.Get<DurationCfg> (itemBS.objID);
        var equippedDura = SavePropUtil.Ins.GetItemDuration (itemBS);
        equippedDura -= itemDuraCfg.durationCostPerAction;
        var slotEquipped = InventoryCrl.Ins.GetSlot (itemBS);
        if (equippedDura <= 0) {
            slotEquipped.SetEmpty ();
            Evt.Ins.Fire (GameEvent.OnItemOutOfDuration.ToString (), new object[] {
                itemBS,
                InventoryCrl.Ins.GetMainWeaponSlot (),
                InventoryCrl.Ins.GetSubSlot ()
            });
        } else {
            SavePropUtil.Ins.SetItemDuration (itemBS, equippedDura);
        }
        // Fired in both branches so the slot's view refreshes whether the item was worn down or
        // removed.
        Evt.Ins.Fire (GameEvent.OnUpdateSlotSave.ToString (), slotEquipped);
        PlayerSave.Ins.ScheduleSave ();
    }
    void OnEnterWorldMap (System.Object obj) {
        OnLeaveForWorldMap ();
    }
    /// <summary>
    /// The payload is object[]{map ObjID, optional Action}. The Action, when present, is passed to
    /// the scene change as its transition callback.
    /// </summary>
    void OnEnterMap (System.Object obj) {
        var arr = obj as object[];
        ObjID mapObjID = (ObjID)arr [0];
        Action transitCB = null;
        if (arr.Length > 1) {
            transitCB = arr [1] as Action;
        }
        var sceneName = AutoGenManagers<Mapping>.Ins.GetSceneNameOfObjID (mapObjID);
        Crl<ChangeSceneCrl>.Ins.LoadScene (sceneName, transitCB);
    }
    /// <summary>
    /// Hides every base-related view. Only ProductionView is null-checked, and it gets
    /// OnCloseProductionView fired before it is deactivated.
    /// </summary>
    void OnCloseBaseView (System.Object obj) {
        Crl<InventoryView>.Ins.gameObject.SetActive (false);
        Crl<CharacterView>.Ins.gameObject.SetActive (false);
        if (Crl<ProductionView>.Ins != null) {
            
            Evt.Ins.Fire (GameEvent.OnCloseProductionView.ToString (), null);
            Crl<ProductionView>.Ins.gameObject.SetActive (false);
        }
        Crl<StorageView>.Ins.gameObject.SetActive (false);
        Crl<BasicView>.Ins.gameObject.SetActive (false);
    }
    /// <summary>
    /// Returns from the config scene to bootstrap and re-shows the master canvas hidden by
    /// OnTouchConfig. Bootstrap then routes onward from Begin.
    /// </summary>
    void OnFinishConfig(System.Object obj) {
        SceneManager.LoadScene(Const.SCENENAME_BOOTSTRAP);
        GlobalEnv.Ins.masterCanvas.gameObject.SetActive (true);
    }

    void OnTouchConfig(System.Object obj) {
        GlobalEnv.Ins.masterCanvas.gameObject.SetActive (false);
        SceneManager.LoadScene(Const.SCENENAME_CONFIG);
    }

    /// <summary>
    /// Runs each second once the save is loaded: energy regeneration, then the horde schedule, then
    /// a broadcast tick for other listeners.
    /// </summary>
    private void On1Sec() {
        RestoreEnergyLost ();
        CheckForZombieArrivalTime ();
        Evt.Ins.Fire (GameEvent.One1Second.ToString (), null);
    }

    /// <summary>
    /// energyMileStone -1 means energy is not regenerating. Each whole energyRestoreTimePerUnit
    /// since the milestone adds 1 energy and moves the milestone forward by one unit, so partial
    /// time carries over. For example, with unit 300, milestone 1000 and now 1750, energy gains 2
    /// and the milestone becomes 1600.
    /// </summary>
    void RestoreEnergyLost() {
        var tm = PlayerSave.Ins.GetTimeMaker ();
        int currEnergy = PlayerSave.Ins.GetCurrentEnergy ();
        int restoreEnergy = currEnergy;
        if (tm.energyMileStone != -1) {
            var playerEnergyCfg = Config.Get<CharacterCfg> (ObjID.MainPlayer);
            if (currEnergy < playerEnergyCfg.maxEnergy) {
                var lost = (int)(GameUtil.Ins.GetCachedNetTime () - tm.energyMileStone);
                while (lost >= Config.energyRestoreTimePerUnit) {
                    lost -= Config.energyRestoreTimePerUnit; 
                    currEnergy += 1;
                    tm.energyMileStone = tm.energyMileStone + Config.energyRestoreTimePerUnit;
                    // Stops at maximum energy. The milestone is set back to -1 only on a later
                    // tick that finds energy already full.
                    if (currEnergy >= playerEnergyCfg.maxEnergy) {
                        break;
                    }
                }

            } else {
                tm.energyMileStone = -1;
            }

        }
        // Writes and schedules a save only when at least one unit was restored.
        if (restoreEnergy != currEnergy) {
            PlayerSave.Ins.SetCurrentEnergy (currEnergy);
            PlayerSave.Ins.ScheduleSave ();
        }
    }
	/// <summary>
	/// The payload must be an exact ObjID enum name. Enum.Parse throws for unknown names and for
	/// null.
	/// </summary>
	void OnAddResource(System.Object obj) {
        var strObjID = obj as string;
        ObjID targetObjID = (ObjID)System.Enum.Parse (typeof(ObjID), strObjID);
		AddRawResource (targetObjID);
	}
	void OnOpenInventory(System.Object obj) {
		Crl<BasicView>.Ins.gameObject.SetActive (true);
		Crl<InventoryView>.Ins.gameObject.SetActive (true);
		Crl<CharacterView>.Ins.gameObject.SetActive (true);
	}
	/// <summary>
	/// Reverses OnPressBuild: ends build mode, restores the third-person view, camera and
	/// character, moves the sound listener back to the character and turns fog on again.
	/// </summary>
	void OnCloseBuilMenu(System.Object obj) {
        LandBuilder.Ins.End();
        TPSView.Ins.Show();
        LandCrl.Ins.tpsCamTF.gameObject.SetActive(true);
        LandCrl.Ins.mainCharTF.gameObject.SetActive(true);
        Crl<SoundPlayer>.Ins.AttachTo(LandCrl.Ins.mainCharTF);
        RenderSettings.fog = true;
    }
    void OnCloseBluePrintView(System.Object obj) { 
        Crl<BluePrintView>.Ins.Hide (); 
    }
    void OnOpenBluePrint(System.Object obj) { 
        Crl<BluePrintView>.Ins.Show ();
    }
    /// <summary>
    /// Pressing R releases assets that are no longer referenced.
    /// </summary>
    void Update () {
        if (Input.GetKeyDown (KeyCode.R)) {
            Resources.UnloadUnusedAssets ();
        }
    }

    void SimulateInputZoom(){
        float zSpeedMulti = 3f;
        if (Input.GetKeyDown (KeyCode.Z)) {			
            zSpeed = zSpeedMulti;
            Crl<BuildView>.Ins.worldDrag.PrepareZoom (Input.mousePosition);
            zoom = true;
        } else if (Input.GetKeyUp (KeyCode.Z)) {
            zoom = false;
        }
        if (Input.GetKeyDown (KeyCode.X)) {
            zoom = true;
            Crl<BuildView>.Ins.worldDrag.PrepareZoom (Input.mousePosition);			
            zSpeed = -zSpeedMulti;
        } if (Input.GetKeyUp (KeyCode.X)) {
            zoom = false;
            Crl<BuildView>.Ins.worldDrag.OnEndZoom ();
        }
        if (zoom) {
            Crl<BuildView>.Ins.worldDrag.isOverrideZoom = true;
            int delta = (int)((Time.deltaTime * Screen.height) / zSpeed);
        } else {
            Crl<BuildView>.Ins.worldDrag.isOverrideZoom = false;
        }
    }
    /// <summary>
    /// Persists across frames, so a zoom stays active from key-down until key-up.
    /// </summary>
    bool zoom = false;
   
    public static string aboutToLoadScene;
    /// <summary>
    /// Adds one unit of the given object to the inventory and schedules a save.
    /// </summary>
    public void AddRawResource(ObjID objID) {
        InventoryCrl.Ins.AddToInventory (GameUtil.Ins.CreateEmptyBS(objID), 1);
        PlayerSave.Ins.ScheduleSave ();
    }
    /// <summary>
    /// If energy was full before this loss, regeneration starts counting from now. If energy was
    /// already below maximum, the existing milestone is kept, so partial progress is not lost. The
    /// result is not clamped at zero.
    /// </summary>
    public void LostEnergy (int energyLost) {
        CharacterCfg cfg = Config.Get<CharacterCfg> (ObjID.MainPlayer);
        int energy = PlayerSave.Ins.GetCurrentEnergy ();
        if (energy >= cfg.maxEnergy) {
            TimeMarker tm = PlayerSave.Ins.GetTimeMaker ();
            tm.energyMileStone = GameUtil.Ins.GetCachedNetTime ();
        }
        energy -= energyLost;
        PlayerSave.Ins.SetCurrentEnergy (energy);
        PlayerSave.Ins.ScheduleSave ();
    }
    /// <summary>
    /// Does nothing for an empty slot. Container items open a dialog whose Open button trades one
    /// container for its loot. Food items are consumed at once and refill stats.
    /// </summary>
    public void OnPlayerPressUse(SlotSave slot) {
        if (slot.IsEmpty ()) {
            return;
        }
        var containerCfg = GameUtil.Ins.GetCfg<ContainerCfg> (slot.ContentSave);
        if (containerCfg != null) {
            DialogContainer dialog = DialogController.Ins.CreateDialogContainer ();
            DialogController.Ins.Show (dialog.transform);
            DetailInfoCfg detail = GameUtil.Ins.GetCfg<DetailInfoCfg> (slot.ContentSave);
            dialog.SetTitle (Language.Ins.Get(containerCfg.containerTitle));
            dialog.SetDesc (Language.Ins.Get(detail.desc));
            dialog.SetItems (containerCfg.listLoot);
            dialog.btnClose.SetAction ((System.Object w) => {
                DialogController.Ins.Hide (dialog.transform);
            });
            dialog.btnOpen.SetAction ((System.Object w) => {
                List<ResourcePack> reject = null;
                // Nothing is consumed unless the inventory reports room for the loot. Anything
                // AddToInventory still rejects is sent to the inbox instead of being lost.
                if (InventoryCrl.Ins.CanContainEnough (containerCfg.listLoot)) {
                    List<SlotSave> listEffectSlots = new List<SlotSave>();
                    listEffectSlots.AddRange (InventoryCrl.Ins.Minus (slot, new ResourcePack[]{new ResourcePack(slot.ContentSave.objID, 1)}));
                    listEffectSlots.AddRange (InventoryCrl.Ins.AddToInventory (containerCfg.listLoot, out reject));
                    foreach(SlotSave effectedSlot in listEffectSlots){
                        Evt.Ins.Fire (ZMCConst.GameEvent.OnUpdateSlotSave.ToString (), effectedSlot);
                    }
                    if (reject != null && reject.Count > 0) {
                        PlayerSave.Ins.SendToInbox (reject);
                    }
                } else {
                    Crl<Notice>.Ins.ShowNotice (ZMCConst.Const.CSTR_INV_FULL);
                }
                DialogController.Ins.Hide (dialog.transform);
            });

        } else {
            FoodCfg foodCfg = Config.Get<FoodCfg> (slot.ContentSave.objID);
            if (foodCfg != null) {
                CharacterCfg mainPlayerCfg = Config.Get<CharacterCfg> (ObjID.MainPlayer);
                if (InventoryCrl.Ins.IsSufficient (new ResourcePack (slot.ContentSave.objID, 1))) {
                    InventoryCrl.Ins.Minus (slot, new ResourcePack (slot.ContentSave.objID, 1));
                    Evt.Ins.Fire (ZMCConst.GameEvent.OnPlayerUseSomeThingFromInventory.ToString (), slot.ContentSave.objID);
                    SurvialStatSave mainPlayerSurvivalStat = PlayerSave.Ins.GetMainPlayerSurvialStat ();
                    int hp = mainPlayerSurvivalStat.GetHP ();            
                    // Each refill is capped at the player's maximum. For example, hp 80 plus
                    // hpFill 30 with maxHP 100 gives 100.
                    hp = Mathf.Min (hp + foodCfg.hpFill, mainPlayerCfg.maxHP);
                    mainPlayerSurvivalStat.SetHP (hp);
                    int hunger = mainPlayerSurvivalStat.GetHunger ();
                    hunger =  Math.Min(foodCfg.hungerFill + hunger ,mainPlayerCfg.maxHunger);            
                    mainPlayerSurvivalStat.SetHunger (hunger);
                    int thirst = mainPlayerSurvivalStat.GetThirst ();
                    thirst = Math.Min (foodCfg.thirstFill + thirst , mainPlayerCfg.maxThirst);
                    mainPlayerSurvivalStat.SetThirst (thirst);
                    var afterConsumpSubItem = GameUtil.Ins.GetCfg<SubContentCfg> (slot.ContentSave);
                    // Some food leaves a sub-item after it is eaten. That item is added, and each
                    // affected slot is broadcast.
                    if (afterConsumpSubItem != null) {
                        var bs = GameUtil.Ins.CreateEmptyBS (afterConsumpSubItem.subObjID);
						InventoryCrl.Ins.AddToInventory (bs, afterConsumpSubItem.amount);
						foreach (var effectedSlot in InventoryCrl.Ins.listSlotEffected) {
							Evt.Ins.Fire (ZMCConst.GameEvent.OnUpdateSlotSave.ToString (), effectedSlot);
						}
                    }
                    Evt.Ins.Fire (ZMCConst.GameEvent.OnUpdateSlotSave.ToString (), slot);
                    PlayerSave.Ins.ScheduleSave ();
                }
            }
        }
    }
    /// <summary>
    /// The payload is object[]{Transform, InteractionType, Vector3}. Chop, Mine and PickUp share
    /// the mining path, and interaction types with no branch here are ignored.
    /// </summary>
    void OnPlayerInteract(System.Object obj) {
        var arr = obj as object[];
        Transform masterTF = arr [0] as Transform;
        InteractionType interactionType = (InteractionType)arr [1];
        Vector3 interactPoint = (Vector3)arr [2];
        if (interactionType == InteractionType.Chop || interactionType == InteractionType.Mine || interactionType == InteractionType.PickUp) {
            OnPlayerMine(masterTF, interactPoint);
        }else if(interactionType == InteractionType.Loot){
            OnPlayerInteractLoot(masterTF, interactPoint);
        }else if (interactionType == InteractionType.Production) {
            OnPlayerInteractProduction(masterTF, interactPoint);
        }else if (interactionType == InteractionType.Repair) {
            OnPlayerInteractRepair(masterTF, interactPoint);
        }
        else if (interactionType == InteractionType.Salvage) {
                OnPlayerSalvage(masterTF, interactPoint);
        }else if(interactionType == InteractionType.Finalize) {
            OnPlayerFinalize(masterTF, interactPoint);
        }else if (interactionType == InteractionType.Vehicle) {
            OnPlayerInteractVehicle(masterTF, interactPoint);
        }else if(interactionType == InteractionType.Storage) {
            OnPlayerInteractStorage(masterTF, interactPoint);
        }
    }
    /// <summary>
    /// Fires the leave event first. On any map except the player home, zombies with HP above zero
    /// are healed to full, while dead ones stay dead.
    /// </summary>
    void OnLeaveForWorldMap() {
     
        Evt.Ins.Fire (GameEvent.OnPlayerLeaveForWorldMap.ToString (), null);
        var ms = LandCrl.Ins.GetCurrentMapSave ();
        if (ms.objID != ObjID.PlayerHome) {
            foreach (var bs in ms.listBaseSave) {
                TagCfg tag = GameUtil.Ins.GetCfg<TagCfg> (bs);
                if (tag != null && tag.IsTag (ObjTag.Zombie)) {
                    int hp = SavePropUtil.Ins.GetHP (bs);
                    if (hp > 0) {
                        HPConfig hpCfg = GameUtil.Ins.GetCfg<HPConfig> (bs);
                        SavePropUtil.Ins.SetHP (bs, hpCfg.maxHP);
                    }
                }
            }
            PlayerSave.Ins.ScheduleSave ();
        }
        // If the base is under attack, the player must confirm. Yes fires OnPlayerFleeDefenseBase
        // and then travels; No only closes the dialog and stays.
        if (CombatCrl.Ins.IsBaseUnderAtk ()) {
            DialogConfirm dialog = DialogController.Ins.CreateConfirm ();
            DialogController.Ins.Show (dialog.transform);
            dialog.SetText ( Language.Ins.Get("Your base is under attack. Are you sure to leave now ?"));
            dialog.AddYesAction(()=> {
                Evt.Ins.Fire (GameEvent.OnPlayerFleeDefenseBase.ToString (), null);
                DialogController.Ins.Hide (dialog.transform);
                Crl<ChangeSceneCrl>.Ins.LoadScene (Const.SCENENAME_WORLDMAP);
            });
            dialog.AddNoAction(()=> {
                DialogController.Ins.Hide (dialog.transform);
            });
        }else {
            Crl<ChangeSceneCrl>.Ins.LoadScene (Const.SCENENAME_WORLDMAP);
        }
    }

    /// <summary>
    /// Removes at most one saved map with this ID. The scan runs from the end, so the last matching
    /// entry goes. The player home is never removed.
    /// </summary>
    void CheckForDeleteMapData (ObjID mapID) {
        if (mapID != ObjID.PlayerHome) {
            var currListMapSave = PlayerSave.Ins.GetListMapSave ();
            for (int i = currListMapSave.Count - 1; i >= 0; i--) {
                if (currListMapSave [i].objID == mapID) {
                    currListMapSave.RemoveAt (i);
                    PlayerSave.Ins.ScheduleSave ();
                    break;
                }
            }
        }
    }


    public void OnPressBuild(ZMCConst.ObjID objID) {
        DetailInfoCfg objIDBuildReq = Config.Get<DetailInfoCfg> (objID);
        // Materials are only checked here, not consumed, and the cheat flag bypasses the check. On
        // success the game switches to the top-down build camera with fog off.
        if (InventoryCrl.Ins.IsSufficient (objIDBuildReq.listBuildMaterials.ToArray()) || Cheater.isCheatCostOn) {
            Crl<BluePrintView>.Ins.Hide ();
            TPSView.Ins.Hide ();
            LandCrl.Ins.tpsCamTF.gameObject.SetActive (false);
            Crl<BuildView>.Ins.Show (objID);
            LandBuilder.Ins.OnPressBuild (objID);
            Crl<SoundPlayer>.Ins.AttachTo(LandBuilder.Ins.topViewCam.transform);
            RenderSettings.fog = false;
        } else { 
            Crl<Notice>.Ins.ShowNotice (Language.Ins.Get(Const.CSTR_INSUF_RESOURCES), false);
        }
    }

    /// <summary>
    /// A stored arrival time of 0 means nothing is scheduled, so the next arrival is set one
    /// interval from now. The horde stays from its arrival until arrival plus
    /// zombieHordAtkDuration.
    /// </summary>
    void CheckForZombieArrivalTime() {
        long netCachedTime = GameUtil.Ins.GetCachedNetTime ();
        long zombieHordArriveTime = PlayerSave.Ins.GetZombieHordArriveTime ();
        if (zombieHordArriveTime == 0) {
            zombieHordArriveTime = netCachedTime + Config.zombieHordAtkInterval;
            PlayerSave.Ins.SetZombieHordArriveTime (zombieHordArriveTime);
            PlayerSave.Ins.ScheduleSave ();
        }
        long zombieHordGoAwayTime = zombieHordArriveTime + Config.zombieHordAtkDuration;
        // Once that window has passed, missed attacks are counted as 1 plus the whole intervals
        // since it ended. For example, with interval 3600, duration 600 and arrival 10000, the
        // window ends at 10600. At 18000 that gives 1+2=3 offline attacks, and the next arrival
        // becomes 21600.
        if (netCachedTime > zombieHordGoAwayTime) {
            int zombieAtkCount = 1;
            int distFromArrival = (int)(((double)netCachedTime - zombieHordGoAwayTime) / Config.zombieHordAtkInterval);
            zombieAtkCount += distFromArrival;
            int currOfflineZombieAtkCount =  PlayerSave.Ins.GetOfflineZombieAtkCount ();
            currOfflineZombieAtkCount += zombieAtkCount;
            PlayerSave.Ins.SetOfflineZombieAtkCount (currOfflineZombieAtkCount);
            zombieHordArriveTime = netCachedTime + Config.zombieHordAtkInterval;
            PlayerSave.Ins.SetZombieHordArriveTime (zombieHordArriveTime);
        
        }
    }
    public void LoadScene(string sceneName) {
    }
}
