/*
 * Exposes the main player's damage, attack speed, armor and move speed through a scene singleton
 * set in Awake. Each value is read from a StatQuery that is built on first access from
 * InventoryCrl's slot list, main weapon slot and sub slot. InventoryCrl.Ins must exist at that
 * first read. When the inventory-change event arrives, the query is marked dirty and all stats are
 * recomputed together on the next read.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharacterStat : MonoBehaviour
{
    /// <summary>
    /// Singleton handle, assigned in Awake, so other components can use it only after this object
    /// has awoken.
    /// </summary>
    public static CharacterStat Ins = null;
    StatQuery statQuery;

    CharacterStat()
    {

    }

    void Awake()
    {
        Ins = GetComponent<CharacterStat>();
    }

    private void Start()
    {
        // Registered with this gameObject passed in, which ties the subscription to this object.
        Evt.Ins.AutoRegister(ZMCConst.GameEvent.OnMainPlayerInventoryChange.ToString(), OnMainPlayerInventoryChange, gameObject);
    }

    public int Dmg
    {
        get
        {
            return CharStatQuery.Dmg;
        }
    }

    public float AtkSpd
    {
        get
        {
            return CharStatQuery.AtkSpd;
        }
    }

    public int Armor
    {
        get
        {
            
            return CharStatQuery.Armor;
        }

    }

    public int MoveSpd
    {
        get
        {
            return CharStatQuery.MoveSpd;
        }
    }

    /// <summary>
    /// Created once and kept: the slot list and slot references are captured at that moment, so
    /// changes inside those slot objects are seen, but a list InventoryCrl later replaces is not.
    /// </summary>
    StatQuery CharStatQuery{
        get{
            if(statQuery == null){
                statQuery = new StatQuery(InventoryCrl.Ins.GetAllSlots(), InventoryCrl.Ins.GetMainWeaponSlot(), InventoryCrl.Ins.GetSubSlot());
            }
            return statQuery;
        }
    }

    void OnMainPlayerInventoryChange(object obj){
        // Marked dirty before the event fires, so listeners that read stats while handling
        // OnCharacterPropChange get recomputed values.
        CharStatQuery.IsDirty = true;
        EventManager.fire(ZMCConst.GameEvent.OnCharacterPropChange.ToString(), null, false);
    }

    /// <summary>
    /// Caches all four stats and recomputes them only while isDirty is set; any one getter
    /// refreshes every cached value.
    /// </summary>
    class StatQuery{
        readonly List<SlotSave> listSlotToHandle;
        readonly SlotSave weaponSlot;
        readonly SlotSave subSlot;
        /// <summary>
        /// Starts dirty so the first read of any stat triggers a full calculation.
        /// </summary>
        bool isDirty = true;

        int cachedAmor;
        int cachedDmg;
        int cachedMoveSpeed;
        float cachedAtkSpd;

        public StatQuery(List<SlotSave> slotsToHandle, SlotSave weaponSlot, SlotSave subSlot){
            this.listSlotToHandle = slotsToHandle;
            this.weaponSlot = weaponSlot;
            this.subSlot = subSlot;
        }
        public int Armor
        {

            get
            {
                if (isDirty)
                {
                    // Recalculation comes before the flag is cleared, so the flag stays set if
                    // ReCalAllStat throws and the next read tries again.
                    ReCalAllStat();
                    isDirty = false;
                }
                return cachedAmor;
            }
        }

        public int MoveSpd
        {
            get
            {

                if (isDirty)
                {
                    ReCalAllStat();
                    isDirty = false;
                }
                return cachedMoveSpeed;
            }

        }

        public int Dmg
        {
            get{
                if (isDirty)
                {
                    ReCalAllStat();
                    isDirty = false;
                }
                return cachedDmg;
            }
        }

        public bool IsDirty{ 
            get{
                return isDirty;
            }
            set
            {
                isDirty = value;
            }
        }

        public float AtkSpd
        {
            get
            {
                if (isDirty)
                {
                    ReCalAllStat();
                    isDirty = false;
                }
                return cachedAtkSpd;
            }
        }

        /// <summary>
        /// Armor is summed over the non-empty handled slots that have a StateFortifyCfg; for
        /// example, two such slots with armor 3 and 5 give 8.
        /// </summary>
        void ReCalAllStat(){
            int amor = 0;
            int moveSpeed = 0;
            foreach(SlotSave slotSave in listSlotToHandle){
                if(slotSave.IsEmpty()){
                    continue;
                }
                // Slot items with no StateFortifyCfg add nothing and are skipped.
                StateFortifyCfg stateFortifyCfg = Config.Get<StateFortifyCfg>(slotSave.ContentSave.objID);
                if(stateFortifyCfg == null){
                    continue;
                }

                amor += stateFortifyCfg.armor;
                moveSpeed = stateFortifyCfg.moveSpeed;
            }

            cachedAmor =  amor;
            cachedMoveSpeed = moveSpeed;

            // The main weapon slot takes precedence over the sub slot. When both are empty, damage
            // and attack speed are 0.
            cachedDmg = 0;
            cachedAtkSpd = 0;
            if (!weaponSlot.IsEmpty())
            {
                WeaponCfg weaponCfg = GameUtil.Ins.GetCfg<WeaponCfg>(weaponSlot.ContentSave);
                cachedDmg = weaponCfg.dmg;
                cachedAtkSpd = weaponCfg.atkRate;
            }
            else if (!subSlot.IsEmpty())
            {
                WeaponCfg weaponCfg = GameUtil.Ins.GetCfg<WeaponCfg>(subSlot.ContentSave);
                // A sub-slot item without a WeaponCfg gives no damage or attack speed.
                if (weaponCfg != null)
                {
                    cachedDmg = weaponCfg.dmg;
                    cachedAtkSpd = weaponCfg.atkRate;
                }
            }
        }
    }
}
