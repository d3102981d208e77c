// The game's constants: ids, event names, save keys and fixed strings, one namespace.
namespace ZMCConst
{
    /// <summary>
    /// Member numbers follow declaration order from zero. Inserting or reordering members gives
    /// each later member a new number, so anything stored as a number rather than a name would read
    /// back as a different id.
    /// </summary>
    public enum ObjID
    {
        /// <summary>
        /// As the zero member, None is the value of any ObjID field left unset, such as
        /// SubContentCfg.subObjID before a config fills it.
        /// </summary>
        None,
        AchievementCfg,
        Fist,
        Hand,
        IronSpear,
        MainPlayer,
        MissionCfg,
        PlayerHome,
        StoneHatchet,
        StonePickaxe,
        StoneSpear,
        TutorialCfg,
        ExpCfg,
        Wood,
        Stone,
        EmptyCan,
        CannedFood,
        SupplyBox,
        Backpack,
        Hat,
        Shirt,
        Pants,
        Shoes,
        Pistol,
        Tree,
        Rock,
        Branch,
        /// <summary>
        /// SpawnSettings does not use this id to decide whether a container needs the loot action.
        /// It checks for the LootBox entry of ObjTag in the container's TagCfg.
        /// </summary>
        LootBox,
        WoodWall,
        WallFrame,
        Rubble,
        WoodStorage,
        Campfire,
        Truck,
        Turret,
        Zombie,
        Key,
        LockedCrate,
        Forest,
    }

    /// <summary>
    /// Events are keyed by member name through ToString(), so renaming a member changes the key for
    /// every sender and listener together. Payloads travel as object and each listener casts them.
    /// </summary>
    public enum GameEvent
    {
        AIAskForApproachValid,
        AskForBaseBeingAtk,
        AskForHP,
        AskForInteractType,
        AskForMainPlayerAvatarTF,
        AskForMainPlayerMoveDir,
        AskForMainPlayerTF,
        AskForNotification,
        AskForTPSCameraTransform,
        AvatarChangeWeapon,
        AvatarLookHoriontalAtPoint,
        AvatarPerformDie,
        AvatarPerformGetHit,
        AvatarPerformHarvest,
        AvatarPerformHolster,
        AvatarPerformMeleeAtk,
        AvatarPerformMove,
        AvatarPerformReadyWeapon,
        AvatarPerformShoot,
        AvatarPerformStop,
        AvatarStartPerformMove,
        AvatarStartPerformStop,
        DrawGrayIconOnMiniMap,
        EnableInteraction,
        GetPlayerUsingWeapon,
        GetRayCastHit,
        Input_Achievement,
        Input_AddResource,
        Input_AddSP,
        Input_ChangePlayerPose,
        Input_ClearGPGData,
        Input_ClickButton,
        Input_CloseBasicView,
        Input_CloseBluePrintView,
        Input_CloseBuilMode,
        Input_DragOrientation,
        Input_EnterMap,
        Input_EnterWorldMap,
        Input_FinishConfig,
        Input_Harvest,
        Input_Interact,
        Input_JoyStick,
        Input_OnTouchGlossary,
        Input_OpenBluePrint,
        Input_OpenInventory,
        Input_OpenShop,
        Input_PlayerPressAtk,
        Input_PlayerReleaseAtk,
        Input_Repair,
        Input_Salvage,
        Input_TopViewTap,
        Input_TouchConfig,
        Input_ZAtkNow,
        IsMuteMusic,
        IsMuteSound,
        ModelChange,
        OnAddInventoryList,
        OnAnimEvent,
        OnAssetStartToUnLoad,
        OnAutoRenderBullet,
        OnAvatarHoldingItem,
        OnBulletHitObj,
        OnChangeSoundVolume,
        /// <summary>
        /// SurvialStatSave.SetHP fires this with the new HP as an int.
        /// </summary>
        OnCharacterHPChange,
        /// <summary>
        /// AddExp fires this only when a call gains at least one level, with the final level as
        /// payload.
        /// </summary>
        OnCharacterLevelChange,
        OnCharacterNameChange,
        OnCharacterPropChange,
        OnClaimedAchievement,
        OnClaimedMission,
        OnCloseProductionView,
        OnDetectedTransform,
        OnFinalizeComplete,
        OnFinishOpenLoot,
        OnFx_BloodSpatch,
        OnGetHit,
        OnHarvest,
        OnItemOutOfDuration,
        OnLoadingScene,
        OnMainPlayerDie,
        OnMainPlayerFire,
        OnMainPlayerInventoryChange,
        OnMainPlayerMeleeAtk,
        OnMainPlayerMeleeAtkMiss,
        OnMainPlayerUpdateOutFit,
        OnMasterTFDectected,
        OnMinimapIconDestroy,
        OnPlaySound,
        /// <summary>
        /// AddExp fires this on every call with the points added.
        /// </summary>
        OnPlayerAddExp,
        OnPlayerAtHome,
        OnPlayerFleeDefenseBase,
        OnPlayerHarvest,
        OnPlayerLeaveForWorldMap,
        OnPlayerMoveToMap,
        OnPlayerStayAtMap,
        OnPlayerUseSomeThingFromInventory,
        OnPlayerWillLeaveForWorldMap,
        OnRemoveInventoryList,
        OnSceneLoaded,
        OnSeftDestruct,
        /// <summary>
        /// StorageView and VehicleView pass this payload to InventoryView.SwapWithInventory
        /// together with their own slot list.
        /// </summary>
        OnSwapDragableItem,
        OnToggle,
        OnToolBeingDmgByHarvest,
        OnTriggerEnter,
        OnTriggerExit,
        OnUpdateListBluePrint,
        OnUpdateNotify,
        OnUpdateSkillPoint,
        /// <summary>
        /// Listeners cast the payload to SlotSave and hand it to InventoryView.RenderSlot with
        /// their drawn items.
        /// </summary>
        OnUpdateSlotSave,
        OnZAIAtkTF,
        OnZombieDie,
        OnZombieDieOnInit,
        OnZombieOfflineAtk,
        OnZombieOnlineAtk,
        One1Second,
        RenderDestroyFx,
        ReqReturn_DrawToMinimap,
        UpdateMainPlayerHoldItem,
        UpdatePlayerPose,
    }

    public enum SaveField
    {
        AC_CurrentZombieWave,
        AC_SkillPointSpent,
        AC_SurGiftBoxRewardedCount,
        AC_VideoViewedDay,
        AC_VideoWatched,
        Bool_IsGraphicHigh,
        Bool_IsMuteMusic,
        Bool_IsMuteSound,
        Coin,
        Dic_PushNotificationID,
        FirstPayComplete,
        Float_LookSensitive,
        Int_OfflineZombieAtkCount,
        Inventory,
        LanguageID,
        List_Achievement,
        List_BluePrint,
        List_InboxItems,
        List_MapSave,
        List_Mission,
        List_TutorialCompleted,
        Long_ZombieHordArriveTime,
        PlayerEnergy,
        PlayerJourney,
        SkillPoint,
        SurvialStat,
        TimeMarker,
    }

    public enum SaveProp
    {
        ACFloat_Duration,
        ACInt_Fuel_Buffering,
        ACInt_HP,
        ACInt_OutputAccumTime,
        ACInt_VehicleFuel,
        ACLong_LastTime,
        Bool_IsLootOpened,
        BuildVarID,
        Enum_FuelID,
        Enum_ReplaceObjID,
        FuelSlot,
        LastRecipe,
        ListLootSlot,
        ListProductionInputSlot,
        ListStorageSlot,
        List_Config,
        List_FinalizeSlot,
        LostBodyPart,
        OutputSlot,
        Position,
        Rotation,
        Scale,
        SlotConstraints,
        VehicleSlot,
        ZombieAIType,
    }

    /// <summary>
    /// SlotConstraintsCfg keeps a list of these. Backpack, as the zero member, is what an unset
    /// value holds.
    /// </summary>
    public enum SlotConstraintsID
    {
        Backpack,
        Bottom,
        Food,
        Hat,
        Shoe,
        Top,
        Weapon,
    }

    /// <summary>
    /// None is the zero member and so the value of an unset InteractionType.
    /// </summary>
    public enum InteractionType
    {
        None,
        Chop,
        Finalize,
        Loot,
        Mine,
        PickUp,
        Production,
        Repair,
        Salvage,
        Storage,
        Vehicle,
    }

    /// <summary>
    /// ToolCfg.toolType holds one of these; an unset field reads as None.
    /// </summary>
    public enum ToolType
    {
        None,
        Chopping,
        Mining,
        Pick,
    }

    /// <summary>
    /// This enum has no None, so an unset ObjTag reads as LootBox, the zero member. TagCfg.IsTag
    /// only checks its list, so this default matters only for a lone ObjTag field left unset.
    /// </summary>
    public enum ObjTag
    {
        LootBox,
        Zombie,
        Turret,
    }

    /// <summary>
    /// ToolCfg.playerActID and WeaponCfg.atkType hold these; an unset one reads as None.
    /// </summary>
    public enum ActID
    {
        None,
        Loot,
        Punch,
        Chop,
        Mine,
        PickUp,
        Stab,
        Shoot,
    }

    /// <summary>
    /// WeaponCfg.holdType holds one of these; an unset one reads as None.
    /// </summary>
    public enum WeaponHoldID
    {
        None,
        Fist,
        Melee,
        Pistol,
    }

    /// <summary>
    /// None is the only member and also the zero value, so every value of this type is None unless
    /// another number is cast in.
    /// </summary>
    public enum BodyPart
    {
        None,
    }

    public enum ZombieAIType
    {
        /// <summary>
        /// As with BodyPart, None is the only member and the default.
        /// </summary>
        None,
    }

    public enum BuildVarID
    {
        None,
        Original,
        Metal,
    }

    public enum BluePrintCategory
    {
        Item,
        Structure,
    }

    public enum ReqID
    {
        PlayMine_DepleteSound,
        PlayMine_HarvestSound,
    }

    public enum ObjPath
    {
        Weapon,
        Land,
    }

    public enum AchievementID
    {
        None,
        KillZombie,
    }

    public enum MissionID
    {
        None,
        ChopTree,
    }

    public enum MsgID
    {
        /// <summary>
        /// As with BodyPart, None is the only member and the default.
        /// </summary>
        None,
    }

    public enum LanguageID
    {
        /// <summary>
        /// English is the only member and therefore the default.
        /// </summary>
        English,
    }

    /// <summary>
    /// StoreView.ShowTab compares child names with ToString(). For a tab to show, tabContainer
    /// needs children named exactly Coin and Item. A name that matches nothing hides every child.
    /// </summary>
    public enum StoreTab
    {
        Coin,
        Item,
    }

    /// <summary>
    /// These are compile-time constants, which the compiler copies into each place that reads them.
    /// MAXPERC_SALVAGE is the only number among them.
    /// </summary>
    public static class Const
    {
        public const string SCENENAME_BOOTSTRAP = "Bootstrap";
        public const string SCENENAME_CONFIG = "ConfigScene";
        public const string SCENENAME_PLAYERHOME = "PlayerHome";
        public const string SCENENAME_WORLDMAP = "WorldMap";
        public const string LAYERNAME_ZOMBIE = "Zombie";
        public const string LAYERNAME_WILDLIFE = "Wildlife";
        public const string CSTR_INSUF_RESOURCES = "Insufficient resources";
        public const string CSTR_INV_FULL = "Inventory is full";
        public const int MAXPERC_SALVAGE = 60;
    }
}
