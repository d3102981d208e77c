/*
 * Drives the on-screen HUD of the third-person play view. Button, joystick and hold/release input
 * is turned into game events fired through Evt.Ins or EventManager. Game events received through
 * Evt.Ins refresh the level and exp bar, HP, name, weapon buttons, interact button, hunger and
 * thirst warnings, the leave-map countdown and the base-attack warning. OnDectectedTransform
 * records the current interaction target, which the interact button sends back out as its payload;
 * ShowInteraction picks a tool slot that OnUpdateSlotSave later compares against. Awake registers
 * the exp and level handlers, and OnEnable repaints the weapon buttons on each show. Start wires
 * every button, fills the icon map that ShowInteraction and UpdateInteractSlot read, and paints
 * the starting values.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CnControls;
using System.Collections.Generic;

public class TPSView : MonoBehaviour
{
	/// <summary>
	/// Static handle to this view, assigned in Awake; a later Awake on another instance overwrites
	/// it.
	/// </summary>
	public static TPSView Ins;

	public MButton btnInventory;
	public MButton btnBluePrint;
	public MButton btnShop;
	public MButton btnArchievement;
	public MButton btnInteract;
	public Button btnAddResource;
	public MButton btnSettings;
	/// <summary>
	/// Both btnMainWeapon and btnAtk fire the same press and release attack events and show the
	/// same held item.
	/// </summary>
	public HoldDownableButton btnMainWeapon;
	public MButton btnSubWeapon;
	public Button btnConfig;
	public Button btnWorldMap;
	public MButton btnZAtkNow;
	public MButton btnChangePose;
	public MButton btnAddSP;
	public HoldDownableButton btnAtk;

	public SimpleJoystick joyStick;

	public Slider expSlider;
	public Text levelAmount;
	public GameObject sampleAddExp;
	public GameObject sampleLevelUp;
	public Text hpValue;
	public Text playerName;
	public Text zombieAtkWarning;
	public Slider hpSlider;
	public Transform AddResourceGroup;
	public Image iconHungerWarning;
	public Image iconThirstWarning;
	public Image crossHair;
	public Transform leaveMapWarning;

	/// <summary>
	/// interactingTF, interactType and interactPoint hold the last target that OnDectectedTransform
	/// accepted. btnInteract sends them as an object[] in that order, and they keep their values
	/// after the target is lost.
	/// </summary>
	private Transform interactingTF;
	private ZMCConst.InteractionType interactType;
	private Vector3 interactPoint;
	/// <summary>
	/// Set by ShowInteraction to the Chop or Mine tool, or to null. OnUpdateSlotSave compares it by
	/// reference to decide whether to repaint the interact button.
	/// </summary>
	private SlotSave toolSlot;

	public Text warning;
	/// <summary>
	/// Seconds still to display; the countdown coroutine decrements it once per second.
	/// </summary>
	private int leaveForWorldMapCountDown;
	/// <summary>
	/// Handle to the latest link of the self-restarting countdown chain. Each tick overwrites it,
	/// so stopping this handle stops the running link.
	/// </summary>
	private Coroutine routineCountDownLeaveMap;

	/// <summary>
	/// Maps each interaction type to the icon shown when no tool applies. Several types share one
	/// icon object.
	/// </summary>
	Dictionary<ZMCConst.InteractionType, Transform> dicInteractionIcon = new Dictionary<ZMCConst.InteractionType, Transform>();

	/// <summary>
	/// LeanTween unique id of the running crosshair blink, or -1 before the first blink.
	/// </summary>
	private int blinkColorCHID = -1;

	private void Awake()
	{
		Ins = GetComponent<TPSView>();

		// Registered in Awake rather than Start, so exp and level events are handled even before
		// Start runs.
		Evt.Ins.AutoRegister (ZMCConst.GameEvent.OnPlayerAddExp.ToString (), OnPlayerAddExp, gameObject);
		Evt.Ins.AutoRegister (ZMCConst.GameEvent.OnCharacterLevelChange.ToString (), OnPlayerLevelUp, gameObject);
	}

	void OnPlayerLevelUp(object obj)
	{
		// The payload must be the new level as a boxed int, or the cast throws.
		int level = (int)obj;
		UpdateLevelAmount(level);

		// Clones the hidden template, puts it under the template's parent, shows it and hands it
		// to Fx for the fade.
		GameObject gLevelUp = GameObject.Instantiate(sampleLevelUp);

		Utils.SetParentRecTransformIntact(gLevelUp.transform, sampleLevelUp.transform.parent);
		gLevelUp.gameObject.SetActive(true);

		Fx.Ins.ShowUpAndFade2D(gLevelUp, 488f, 3f);
	}

	void OnPlayerAddExp(object obj)
	{
		int expValue = (int)obj;

		GameObject gAddExp = GameObject.Instantiate(sampleAddExp);
		gAddExp.gameObject.SetActive(true);
		Text txtExp = gAddExp.GetComponent<Text>();
		// A payload of 25 shows "+ 25 exp".
		txtExp.text = "+ " + expValue + " exp";

		Utils.SetParentRecTransformIntact(gAddExp.transform, sampleAddExp.transform.parent);

		Fx.Ins.ShowUpAndFade2D(gAddExp, 60f, 2f);

		// The bar is read back from the save rather than from the payload.
		UpdateLevelSlider();
	}

	void UpdateLevelSlider()
	{
		SurvialStatSave surSave = PlayerSave.Ins.GetMainPlayerSurvialStat();
		int exp = surSave.GetExp();
		int lv = surSave.GetLevel();

		// The next level is clamped to the maximum. At lv 3 with max 10 the bar uses the
		// requirement of level 4; at lv 10 it reuses the requirement of level 10. Exp 50 against a
		// requirement of 200 gives 0.25.
		int nextLevel = System.Math.Min(lv + 1, ExpCfg.Ins.GetMaxLv());
		expSlider.value = (float)exp/ExpCfg.Ins.GetExpReq(nextLevel);
	}

	void UpdateHPInfo()
	{
		SurvialStatSave surSave = PlayerSave.Ins.GetMainPlayerSurvialStat();
		HPConfig hpCfg = Config.Get<HPConfig>(ZMCConst.ObjID.MainPlayer);

		int hp = surSave.GetHP();
		hpValue.text = hp + "";
		// Hp 70 with maxHP 100 gives 0.7, which falls in the orange band (at least 0.35 and below
		// 0.8). The thresholds read the slider's value after the slider clamps it to its range.
		hpSlider.value = (float)hp/hpCfg.maxHP;

		if (hpSlider.value >= 0.8f) {
			hpValue.color = Color.green;
		} else if (hpSlider.value >= 0.35f) {
			hpValue.color = Utils.GetColorFromHex ("FF8900FF");
		} else {
			hpValue.color = Color.red;
		}
	}

	void UpdatePlayerName()
	{
		SurvialStatSave surSave = PlayerSave.Ins.GetMainPlayerSurvialStat();
		playerName.text = surSave.charName;
	}

	protected void OnEnable ()
	{
		// OnEnable runs before Start on first enable and again on every Show, so the weapon
		// buttons always reflect the inventory when the view appears.
		UpdateWeaponButton ();
	}

	void UpdateWeaponButton()
	{
		SlotSave mainWeaponSlot = InventoryCrl.Ins.GetMainWeaponSlot ();
		SlotSave subWeaponSlot = InventoryCrl.Ins.GetSubSlot ();

		// When the sub slot stands in for the main weapon, the two slots are painted swapped, so
		// the main button shows the item actually in hand.
		if (InventoryCrl.Ins.IsSubSlotReplaceMainWeapon())
		{
			UpdateMainWeaponSlot (subWeaponSlot);
			UpdateSubWeaponSlot (mainWeaponSlot);
		}
		else
		{
			UpdateMainWeaponSlot (mainWeaponSlot);
			UpdateSubWeaponSlot (subWeaponSlot);
		}
	}

	void UpdateMainWeaponSlot(SlotSave slot)
	{
		// The main button never shows a stack count, and -1 hides it.
		SetAmountForButton (btnMainWeapon.transform, -1);

		// An empty slot shows the fist sprite and hides the durability ring.
		if (slot.IsEmpty ()) {
			SetSpriteForMainButton (btnMainWeapon.transform, AutoGenManagers<Mapping>.Ins.GetSmallSizeSpriteFrom(ZMCConst.ObjID.Fist));
			SetDurationForCircle (btnMainWeapon.transform, -1);

		} else {
			// Durability 30 against maxDuration 60 gives a half ring of 0.5.
			float curDuration = SavePropUtil.Ins.GetItemDuration (slot.ContentSave);
			SetSpriteForMainButton (btnMainWeapon.transform, AutoGenManagers<Mapping>.Ins.GetSmallSizeSpriteFrom(slot.ContentSave.objID));

			DurationCfg durationCfg = Config.Get<DurationCfg> (slot.ContentSave.objID);
			// Items with no DurationCfg show no ring.
			if (durationCfg != null) {
				SetDurationForCircle (btnMainWeapon.transform, curDuration / durationCfg.maxDuration);
			} else {
				SetDurationForCircle (btnMainWeapon.transform, -1);
			}
		}


		// btnAtk gets exactly the same sprite, count and ring treatment as btnMainWeapon.
		SetAmountForButton (btnAtk.transform, -1);

		if (slot.IsEmpty ())
		{
			SetSpriteForMainButton (btnAtk.transform, AutoGenManagers<Mapping>.Ins.GetSmallSizeSpriteFrom(ZMCConst.ObjID.Fist));
			SetDurationForCircle (btnAtk.transform, -1);
		}
		else
		{
			float curDuration = SavePropUtil.Ins.GetItemDuration (slot.ContentSave);
			SetSpriteForMainButton (btnAtk.transform, AutoGenManagers<Mapping>.Ins.GetSmallSizeSpriteFrom(slot.ContentSave.objID));

			DurationCfg durationCfg = Config.Get<DurationCfg>(slot.ContentSave.objID);
			if (durationCfg != null) {
				SetDurationForCircle (btnAtk.transform, curDuration / durationCfg.maxDuration);
			} else {
				SetDurationForCircle (btnAtk.transform, -1);
			}
		}
	}

	void SetDurationForCircle(Transform transform, float value)
	{
		// A button with no Duration child is left unchanged, including its Item, Fist and Icon
		// children.
		Transform duration = Utils.FindDeepChild (transform, "Duration");
		if (duration == null) {
			return;
		}

		Transform tfItemIcon = Utils.FindDeepChild (transform, "Item");
		Transform tfFist = Utils.FindDeepChild (transform, "Fist");
		Transform tfIcon = Utils.FindDeepChild (transform, "Icon");

		// The progress component is taken from the button root, not from the Duration child. It is
		// used only in the ring branch.
		MProgressCircle mpc = transform.GetComponent<MProgressCircle> ();
		// -1 is the no-ring sentinel: it shows the Item and Fist children and hides Icon and the
		// ring. Any other value, 0 included, shows Icon and the ring.
		if (value == -1) {
			if (tfItemIcon != null) {
				tfItemIcon.gameObject.SetActive (true);
			}
			if (tfFist != null) {
				tfFist.gameObject.SetActive (true);
			}
			if (tfIcon != null) {
				tfIcon.gameObject.SetActive (false);
			}
			duration.gameObject.SetActive (false);
		} else {
			if (tfItemIcon != null) {
				tfItemIcon.gameObject.SetActive (false);
			}
			if (tfFist != null) {
				tfFist.gameObject.SetActive (false);
			}
			if (tfIcon != null) {
				tfIcon.gameObject.SetActive (true);
			}
			duration.gameObject.SetActive (true);

			// The value is a fraction of full durability, such as 0.5.
			mpc.SetPerCent (value);
		}
	}

	void UpdateSubWeaponSlot(SlotSave slot)
	{
		// An empty sub slot hides the whole sub-weapon button.
		if (slot.IsEmpty ()) {
			btnSubWeapon.gameObject.SetActive (false);
		} else {
			btnSubWeapon.gameObject.SetActive (true);
			// The sub button's sprite child is named "Icon_". The "Icon" child looked up by
			// SetDurationForCircle is a different one.
			Transform tfIcon = Utils.FindDeepChild (btnSubWeapon.transform, "Icon_");
			tfIcon.GetComponent<Image> ().sprite = AutoGenManagers<Mapping>.Ins.GetSmallSizeSpriteFrom(slot.ContentSave.objID);

			DurationCfg durationCfg = Config.Get<DurationCfg> (slot.ContentSave.objID);
			// Items with a DurationCfg show a ring and no count; other items show the slot's
			// amount and no ring.
			if (durationCfg != null) {
				float curDuration = SavePropUtil.Ins.GetItemDuration (slot.ContentSave);
				SetDurationForCircle (btnSubWeapon.transform, curDuration / durationCfg.maxDuration);
				SetAmountForButton (btnSubWeapon.transform, -1);
			} else {
				SetAmountForButton (btnSubWeapon.transform, slot.GetAmount());
				SetDurationForCircle (btnSubWeapon.transform, -1);
			}
		}
	}

	void SetAmountForButton(Transform btn, int amount)
	{
		Transform tfAmount = Utils.FindDeepChild (btn, "Amount");
		if (tfAmount == null) {
			return;
		}

		Text txt = tfAmount.GetComponent<Text>();

		// The count only appears above 1: 5 shows "5", while 1 or -1 hide the text.
		if (amount > 1) {
			txt.gameObject.SetActive (true);
			txt.text = amount + "";
		} else {
			txt.gameObject.SetActive (false);
		}
	}

	void SetSpriteForMainButton(Transform btn, Sprite sprite)
	{
		Transform tfIcon = Utils.FindDeepChild (btn, "Icon");
		// btn must have an Icon child; FindDeepChild's result is used without a null check.
		tfIcon.GetComponent<Image> ().sprite = sprite;
	}

	// Use this for initialization
	protected void Start ()
	{
		// The text is cleared first, then each active debug or save flag appends one line.
		warning.text = string.Empty;
		if (PlayerSave.Ins.disableSave) {
			warning.text += "Warning : Disable save actived !!!\n";
		}

		if (PlayerSave.Ins.eraseData) {
			warning.text += "Warning : data being erase every time !!!\n";
		}

		if (MDebug.enableDebug) {
			warning.text += "Warning : Loggin is currently on\n";
		}

		if (Cheater.globalCheatOn) {
			warning.text += "Warning : Cheater is currently on\n";
		}

		// The joystick's direction vector is forwarded as the event payload.
		joyStick.callBack = delegate(Vector2 nav){
			Evt.Ins.Fire(ZMCConst.GameEvent.Input_JoyStick.ToString(), nav);
		};

		btnChangePose.SetAction ((object w)=>{
			Evt.Ins.Fire(ZMCConst.GameEvent.Input_ChangePlayerPose.ToString(), null);
		});

		btnSettings.SetAction ((object w)=>{
			DialogSettings dialog = DialogController.Ins.CreateDialogSettings();
			DialogController.Ins.Show(dialog.transform);
		});

		btnInventory.SetAction ((object w)=>{
			Evt.Ins.Fire(ZMCConst.GameEvent.Input_OpenInventory.ToString(), null);
		});

		btnBluePrint.SetAction ((object w)=>{
			Evt.Ins.Fire(ZMCConst.GameEvent.Input_OpenBluePrint.ToString(), null);
		});

		btnShop.SetAction ((object w)=>{
			Evt.Ins.Fire(ZMCConst.GameEvent.Input_OpenShop.ToString(), null);
		});

		btnArchievement.SetAction ((object w)=>{
			Evt.Ins.Fire(ZMCConst.GameEvent.Input_Achievement.ToString(), null);
		});

		btnInteract.SetAction ((object w)=>{
			// The payload is the last detection, in the order transform, type, hit point.
			Evt.Ins.Fire(ZMCConst.GameEvent.Input_Interact.ToString(), new object[]{interactingTF, interactType, interactPoint});
		});

		// Listeners added from script are cleared before this one is added.
		btnAddResource.onClick.RemoveAllListeners ();
		btnAddResource.onClick.AddListener (() => {
			// The InputField text is read at click time and sent as a raw string. It goes through
			// EventManager, not Evt.Ins, so handlers must subscribe there.
			InputField txtResNum = Utils.FindDeepChild(btnAddResource.transform, "InputField").GetComponent<InputField>();
			EventManager.fire(ZMCConst.GameEvent.Input_AddResource.ToString(), txtResNum.text);

		});

		// A hold-down fires the press-attack event and a release fires the release-attack event.
		// btnAtk repeats this below.
		btnMainWeapon.AddHoldDownAction ((PointerEventData wasted)=>{
			OnBtnMainWeaponTouch();
		});

		btnMainWeapon.AddReleaseAction ((PointerEventData wasted)=>{
			OnBtnMainWeaponRelease();
		});

		btnAtk.AddHoldDownAction ((PointerEventData wasted) => {
			OnBtnMainWeaponTouch ();
		});

		btnAtk.AddReleaseAction ((PointerEventData wasted) => {
			OnBtnMainWeaponRelease ();
		});

		btnSubWeapon.SetAction ((object w)=>{
			OnBtnSubWeaponTouch();
		});

		btnConfig.onClick.RemoveAllListeners();
		btnConfig.onClick.AddListener (() => {
			EventManager.fire (ZMCConst.GameEvent.Input_TouchConfig.ToString (), null);
		});

		btnWorldMap.onClick.RemoveAllListeners ();
		btnWorldMap.onClick.AddListener (() => {
			EventManager.fire (ZMCConst.GameEvent.Input_EnterWorldMap.ToString(), null);
		});

		btnZAtkNow.SetAction ((object w)=>{
			Evt.Ins.Fire(ZMCConst.GameEvent.Input_ZAtkNow.ToString(), null);

		});

		btnAddSP.SetAction ((object w)=>{
			Evt.Ins.Fire(ZMCConst.GameEvent.Input_AddSP.ToString(), null);
		});

		// Dictionary.Add throws on a duplicate key, so the map is cleared first.
		dicInteractionIcon.Clear ();
		Transform tfIMine = Utils.FindDeepChild (btnInteract.transform, "IconMine");
		Transform tfICog = Utils.FindDeepChild (btnInteract.transform, "IconCog");
		Transform tfIPick = Utils.FindDeepChild (btnInteract.transform, "IconPick");
		Transform tfIChop = Utils.FindDeepChild (btnInteract.transform, "IconChop");
		Transform tfIRepair = Utils.FindDeepChild (btnInteract.transform, "IconRepair");

		// Loot, PickUp and Salvage share IconPick; Production, Finalize, Vehicle and Storage share
		// IconCog. A type missing from this map makes the lookup in UpdateInteractSlot throw when
		// no tool is found.
		dicInteractionIcon.Add (ZMCConst.InteractionType.Mine, tfIMine);
		dicInteractionIcon.Add (ZMCConst.InteractionType.Production, tfICog);
		dicInteractionIcon.Add (ZMCConst.InteractionType.Loot, tfIPick);
		dicInteractionIcon.Add (ZMCConst.InteractionType.PickUp, tfIPick);
		dicInteractionIcon.Add (ZMCConst.InteractionType.Chop, tfIChop);
		dicInteractionIcon.Add (ZMCConst.InteractionType.Repair, tfIRepair);
		dicInteractionIcon.Add (ZMCConst.InteractionType.Salvage, tfIPick);
		dicInteractionIcon.Add (ZMCConst.InteractionType.Finalize, tfICog);
		dicInteractionIcon.Add (ZMCConst.InteractionType.Vehicle, tfICog);
		dicInteractionIcon.Add (ZMCConst.InteractionType.Storage, tfICog);

		Evt.Ins.AutoRegister (ZMCConst.GameEvent.OnPlayerWillLeaveForWorldMap.ToString (), OnPlayerWillLeaveForWorldMap, gameObject);
		Evt.Ins.AutoRegister (ZMCConst.GameEvent.OnPlayerStayAtMap.ToString (), OnPlayerStayAtMap, gameObject);
		Evt.Ins.AutoRegister (ZMCConst.GameEvent.OnMainPlayerMeleeAtkMiss.ToString (), OnMainPlayerMeleeAtkMiss, gameObject);
		Evt.Ins.AutoRegister (ZMCConst.GameEvent.OnUpdateSlotSave.ToString (), OnUpdateSlotSave, gameObject);
		Evt.Ins.AutoRegister (ZMCConst.GameEvent.UpdatePlayerPose.ToString (), OnUpdatePlayerPose, gameObject);
		Evt.Ins.AutoRegister (ZMCConst.GameEvent.OnDetectedTransform.ToString (), OnDectectedTransform, gameObject);

		Evt.Ins.AutoRegister (ZMCConst.GameEvent.OnCharacterHPChange.ToString(), (object wasted) => {
			UpdateHPInfo();
		}, gameObject);

		Evt.Ins.AutoRegister (ZMCConst.GameEvent.OnCharacterNameChange.ToString (), (object wasted) => {
			UpdatePlayerName();
		}, gameObject);

		// Once per second: the check is skipped when no main player transform answers, otherwise
		// hunger and thirst are checked.
		Evt.Ins.AutoRegister (ZMCConst.GameEvent.One1Second.ToString(), (object w) => {
			object obj = Req.Ins.Get(ZMCConst.GameEvent.AskForMainPlayerTF.ToString());

			if (obj == null) 
			{
				return;
			}

			SurvialStatSave surSave = PlayerSave.Ins.GetMainPlayerSurvialStat();

			bool isLosingHP = false;
			if (surSave.GetHunger() <= 0) 
			{
				// The blink tween starts only if none is running on the icon, so repeated ticks
				// don't stack tweens.
				if (!LeanTween.isTweening(iconHungerWarning.gameObject)) 
				{
					// Alpha ping-pongs between 0.25 and 1, each way taking 0.35 s.
					LeanTween.value(iconHungerWarning.gameObject, 0.25f, 1f, 0.35f).setLoopPingPong().setOnUpdate((float val)=>{
						Color c = iconHungerWarning.color;
						c.a = val;
						iconHungerWarning.color = c;
					});
				}

				iconHungerWarning.gameObject.SetActive(true);
				isLosingHP = true;
			} 
			else 
			{
				iconHungerWarning.gameObject.SetActive(false);
			}

			if (surSave.GetThirst() <= 0) 
			{
				iconThirstWarning.gameObject.SetActive(true);
				if (!LeanTween.isTweening(iconThirstWarning.gameObject)) {
					LeanTween.value(iconThirstWarning.gameObject, 0.25f, 1f, 0.35f).setLoopPingPong().setOnUpdate((float val)=>{
						Color c = iconThirstWarning.color;
						c.a = val;
						iconThirstWarning.color = c;
					});
				}

				isLosingHP = true;
			} 
			else {
				iconThirstWarning.gameObject.SetActive(false);
			}

			// The notice repeats on every tick while hunger or thirst is at or below zero.
			if (isLosingHP) {
				Crl<Notice>.Ins.ShowNotice("You are losing HP !!. Find something to eat or drink", false);
			}

		}, gameObject);

		Evt.Ins.AutoRegister (ZMCConst.GameEvent.OnUpdateNotify.ToString (), ShowNotify, gameObject);
		// Paints the current values once, because the handlers registered above only react to
		// later changes.
		UpdateLevelSlider();
		UpdateLevelAmount(PlayerSave.Ins.GetMainPlayerSurvialStat().GetLevel());
		UpdateHPInfo();
		UpdatePlayerName();

		// The pulled notification uses the same two-bool payload as OnUpdateNotify.
		ShowNotify(Req.Ins.Get(ZMCConst.GameEvent.AskForNotification.ToString()));

		// Starts the endless five-second poll for base attacks.
		StartCoroutine (CheckForShowZombieAtkBase ());
	}

	void SetLeaveWarningCountDown(int sec)
	{
		// leaveMapWarning must contain a CountDown child with a Text.
		Text countDown = Utils.FindDeepChild (leaveMapWarning, "CountDown").GetComponent<Text> ();
		countDown.text = sec + "";

		// The digit shrinks from scale 2 to 1 over 0.5 s. After a 0.75 s delay it fades out over
		// 0.25 s, so one cycle fits the coroutine's one-second tick.
		LeanTween.value (countDown.gameObject, 2, 1, 0.5f).setOnUpdate ((float scl) => {
			countDown.transform.localScale = new Vector3 (scl, scl, scl);
		});

		// A local copy of the colour is captured by the lambda, and only its alpha changes per
		// frame.
		Color cpyColor = Color.white;
		LeanTween.value(leaveMapWarning.gameObject, 1f, 0, 0.25f).setOnUpdate((float alpha)=>{
			cpyColor.a = alpha;
			countDown.color = cpyColor;
		}).setOnComplete(()=>{
			// Resets to opaque white so the next digit starts visible.
			countDown.color = Color.white;
		}).setDelay(0.75f);
	}

	IEnumerator RoutineCountDownlForLeaveWorldMap()
	{
		// The current value is shown before it is decremented. A start of 3 shows 3, 2 and 1 for a
		// second each; at 0 the panel is hidden at once.
		SetLeaveWarningCountDown (leaveForWorldMapCountDown);

		if (leaveForWorldMapCountDown <= 0) {
			leaveMapWarning.gameObject.SetActive (false);
			yield return null;
		} else {
			leaveForWorldMapCountDown -= 1;
			yield return new WaitForSeconds (1);
			// Each tick starts a fresh coroutine and stores its handle, instead of looping inside
			// one coroutine.
			routineCountDownLeaveMap = StartCoroutine (RoutineCountDownlForLeaveWorldMap ());
		}
	}

	void OnPlayerWillLeaveForWorldMap(object obj)
	{
		leaveMapWarning.gameObject.SetActive (true);

		// Stops any earlier chain, so a repeated warning restarts the count instead of running two
		// countdowns.
		if (routineCountDownLeaveMap != null) {
			StopCoroutine (routineCountDownLeaveMap);
		}

		leaveForWorldMapCountDown = Config.leaveForWorldMapSec;
		routineCountDownLeaveMap = StartCoroutine(RoutineCountDownlForLeaveWorldMap ());
	}

	void OnPlayerStayAtMap(object obj)
	{
		// The counter is not reset here; OnPlayerWillLeaveForWorldMap resets it on the next
		// warning.
		StopCoroutine (routineCountDownLeaveMap);
		leaveMapWarning.gameObject.SetActive (false);
	}

	void OnMainPlayerMeleeAtkMiss(object obj)
	{
		Color normalCHColor = Utils.GetColorFromHex ("50AE42FF");
		Color blinkCHColor = Utils.GetColorFromHex ("BA230AFF");

		// Cancels the previous blink by id, so a new miss restarts the blink instead of
		// overlapping it.
		LeanTween.cancel (blinkColorCHID);
		// The value runs from 1 to 11 over 0.5 s. Its integer part alternates between odd (normal
		// colour) and even (blink colour), giving about five blinks, and it ends at 11, which is
		// odd, so the normal colour is restored.
		blinkColorCHID = LeanTween.value (crossHair.gameObject, 1f, 11f, 0.5f).setOnUpdate ((float val) => {
			int i = (int)val;
			if(i % 2 == 0)
			{
				crossHair.color = blinkCHColor;
			}
			else
			{
				crossHair.color = normalCHColor;
			}
		}).uniqueId;
	}

	IEnumerator CheckForShowZombieAtkBase()
	{
		while (true)
		{
			// Waits 5 s before each check, the first one included. false is passed as the default
			// answer.
			yield return new WaitForSeconds(5);
			bool isBaseBeingAtk = (bool)Req.Ins.GetDefaut(ZMCConst.GameEvent.AskForBaseBeingAtk.ToString(), null, false);

			if (isBaseBeingAtk)
			{
				// The pulse starts only when no tween is already running, so it keeps going across
				// polls.
				if (!LeanTween.isTweening(zombieAtkWarning.gameObject))
				{
					Color alphaColor = zombieAtkWarning.color;
					zombieAtkWarning.gameObject.SetActive(true);

					LeanTween.value (zombieAtkWarning.gameObject, 0, 1f, 0.5f).setLoopPingPong().setOnUpdate ((float alphaVal) => {
						alphaColor.a = alphaVal;
						zombieAtkWarning.color = alphaColor;
					});
				}
			}
			else
			{
				// When the base is not under attack, all tweens on the label are cancelled and it
				// is hidden.
				LeanTween.cancel(zombieAtkWarning.gameObject);
				zombieAtkWarning.gameObject.SetActive(false);
			}
		}
	}

	void ShowNotify(object obj)
	{
		// The payload must be an object[] whose first two entries are bools: achievement notice
		// and mission completed. Either one shows the badge, which is child 0 of the achievement
		// button.
		object[] objs = (object[])obj;
		bool hasAchievementNotify = (bool)objs[0];
		bool hasMissionCompleted = (bool)objs[1];

		btnArchievement.transform.GetChild (0).gameObject.SetActive(hasAchievementNotify || hasMissionCompleted);
	}

	void OnDectectedTransform(object obj)
	{
		// A null payload means nothing is detected: the interact button is hidden and the weapon
		// buttons are repainted.
		if (obj != null)
		{
			RaycastHit rayInfo = (RaycastHit)obj;

			if(rayInfo.collider != null)
			{
				Transform tf = GameUtil.Ins.GetMasterTF(rayInfo.collider.transform);

				// If no interaction type answers for the hit object, the stored target and the
				// button keep their earlier state.
				object thing = Req.Ins.Get(tf.gameObject, ZMCConst.GameEvent.AskForInteractType.ToString());

				if (thing != null) {
					interactType = (ZMCConst.InteractionType)thing;
					interactingTF = tf;
					interactPoint = rayInfo.point;

					ShowInteraction(interactType);
				}
			}
		}
		else
		{
			HideInteract();
			UpdateWeaponButton();
		}
	}

	void OnUpdatePlayerPose(object obj)
	{
		bool isNormalPose = (bool)obj;

		// Child 0 shows when the pose is not normal, child 1 when it is.
		btnChangePose.transform.GetChild(0).gameObject.SetActive(!isNormalPose);
		btnChangePose.transform.GetChild(1).gameObject.SetActive(isNormalPose);
	}

	void OnBtnMainWeaponRelease()
	{
		Evt.Ins.Fire (ZMCConst.GameEvent.Input_PlayerReleaseAtk.ToString (), null);
	}

	void UpdateLevelAmount(int level)
	{
		levelAmount.text = "lvl : " + level;
	}

	void OnBtnMainWeaponTouch()
	{
		Evt.Ins.Fire (ZMCConst.GameEvent.Input_PlayerPressAtk.ToString (), null);
	}

	void OnBtnSubWeaponTouch()
	{
		SlotSave subSlot = InventoryCrl.Ins.GetSubSlot ();
		if (subSlot.IsEmpty()) {
			return;
		}

		// A food item in the sub slot is used. Any other item swaps with the main weapon slot, and
		// the new pair is announced.
		FoodCfg foodCfg = Config.Get<FoodCfg> (subSlot.ContentSave.objID);
		if (foodCfg != null)
		{
			GlobalController.Ins.OnPlayerPressUse (subSlot);			
		}
		else
		{
			SlotSave mainWeaponSlot = InventoryCrl.Ins.GetMainWeaponSlot ();
			InventoryCrl.Ins.Swap (mainWeaponSlot, subSlot);

			Evt.Ins.Fire (ZMCConst.GameEvent.UpdateMainPlayerHoldItem.ToString (), new object[]{InventoryCrl.Ins.GetMainWeaponSlot(), InventoryCrl.Ins.GetSubSlot()});
		}

	}

	void OnUpdateSlotSave(object obj)
	{
		SlotSave slot = obj as SlotSave;
		// Slots are compared by reference. Either weapon slot repaints the weapon buttons, and the
		// current tool slot also repaints the interact button.
		if ((slot == InventoryCrl.Ins.GetMainWeaponSlot()) || (slot == InventoryCrl.Ins.GetSubSlot()))
		{
			UpdateWeaponButton ();
		}

		if (toolSlot != null && slot == toolSlot)
		{
			UpdateInteractSlot (toolSlot);
		}
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void ShowInteraction(ZMCConst.InteractionType interactType)
	{
		// None hides the interact button, drops the tool and shows the main weapon button again;
		// btnAtk is never hidden.
		if (interactType == ZMCConst.InteractionType.None) {
			btnInteract.gameObject.SetActive (false);
			toolSlot = null;
			btnMainWeapon.gameObject.SetActive (true);
			return;
		}

		foreach(var item in dicInteractionIcon)
		{
			item.Value.gameObject.SetActive (false);
		}

		// Only Chop and Mine look up a tool; every other interaction type shows no tool.
		toolSlot = null;
		if (interactType == ZMCConst.InteractionType.Chop || interactType == ZMCConst.InteractionType.Mine) {
			ZMCConst.ToolType toolType = ZMCConst.ToolType.Chopping;
			if (interactType == ZMCConst.InteractionType.Mine) {
				toolType = ZMCConst.ToolType.Mining;
			}
			// This may return null when the player has no such tool; UpdateInteractSlot then shows
			// the blank icon.
			toolSlot = GameUtil.Ins.GetToolFromInventory (toolType);

		}
		btnInteract.gameObject.SetActive (true);
		UpdateInteractSlot (toolSlot);

		// While an interaction is offered, the interact button takes the main weapon button's
		// place.
		btnMainWeapon.gameObject.SetActive (false);
	}

	void UpdateInteractSlot(SlotSave toolSlot)
	{

		Transform tfBlank = Utils.FindDeepChild (btnInteract.transform, "IconBG");
		Transform tfDuration = Utils.FindDeepChild (btnInteract.transform, "Duration");
		Image imgIcon = Utils.FindDeepChild (btnInteract.transform, "Icon").GetComponent<Image>();

		foreach(var item in dicInteractionIcon)
		{
			item.Value.gameObject.SetActive (false);
		}

		// With no tool, the blank background and the type icon are shown. The icon is looked up by
		// the interactType field, which OnDectectedTransform sets before calling ShowInteraction.
		if (toolSlot == null)
		{
			tfDuration.gameObject.SetActive (false);
			imgIcon.gameObject.SetActive (false);
			tfBlank.gameObject.SetActive (true);
			dicInteractionIcon [interactType].gameObject.SetActive (true);

		}
		else
		{
			// With a tool, its sprite is shown and the ring reflects its durability when a
			// DurationCfg exists.
			tfBlank.gameObject.SetActive (false);
			tfDuration.gameObject.SetActive (true);
			imgIcon.gameObject.SetActive (true);
			imgIcon.sprite = AutoGenManagers<Mapping>.Ins.GetSmallSizeSpriteFrom (toolSlot.ContentSave.objID);

			float curDuration = SavePropUtil.Ins.GetItemDuration (toolSlot.ContentSave);
			DurationCfg durationCfg = Config.Get<DurationCfg> (toolSlot.ContentSave.objID);
			if (durationCfg != null) {
				SetDurationForCircle (btnInteract.transform, curDuration / durationCfg.maxDuration);
			}
		}
	}

	public void ShowHarvestResource(List<ResourcePack> listResPack, bool add = true)
	{
		// Each call clones the hidden group template, so several popups can float at once.
		Transform resourceGroup = GameObject.Instantiate(AddResourceGroup.gameObject).transform;
		Utils.SetParent (resourceGroup, AddResourceGroup.parent);
		resourceGroup.gameObject.SetActive (true);

		// Child 0 is the blank row template; the clones are added after it.
		Transform blankElement = resourceGroup.GetChild (0);

		if (listResPack.Count > 0) {
			foreach(ResourcePack resPack in listResPack)
			{
				Transform elementAdd = GameObject.Instantiate(blankElement.gameObject).transform;

				Utils.SetParent(elementAdd, resourceGroup);

				Text txt = Utils.FindDeepChild(elementAdd, "Text").GetComponent<Text>();
				Image icon = Utils.FindDeepChild(elementAdd, "Icon").GetComponent<Image>();

				// add = true with amount 5 shows "+ 5"; add = false shows "- 5".
				string sign = add ? "+" : "-";
				txt.text = string.Format("{0} {1}", sign, resPack.amount);
				icon.sprite = AutoGenManagers<Mapping>.Ins.GetSmallSizeSpriteFrom(resPack.objID);
				elementAdd.gameObject.SetActive(true);
			}
		} else {
			// An empty list still shows one row, with the translated "Nothing looted" text and the
			// template's icon.
			Transform elementAdd = GameObject.Instantiate(blankElement.gameObject).transform;

			Utils.SetParent (elementAdd, resourceGroup);

			Text txt = Utils.FindDeepChild (elementAdd, "Text").GetComponent<Text> ();
			txt.text = Language.Ins.Get ("Nothing looted");
			elementAdd.gameObject.SetActive (true);
		}

		RectTransform rectTF = resourceGroup.GetComponent<RectTransform>();
		Vector2 prePos = rectTF.anchoredPosition;
		CanvasGroup cg = resourceGroup.GetComponent<CanvasGroup>();
		// The group rises by 110 units over 1 s, fading from 1 to 0, and is destroyed at the end.
		LeanTween.value (0f, 110f, 1f).setEaseOutExpo().setOnUpdate ((float newVal) => {
			rectTF.anchoredPosition = prePos + new Vector2(0, newVal);
			cg.alpha = 1 - newVal / 110;

		}).setOnComplete(()=>{
			Destroy(resourceGroup.gameObject);
		});
	}

	public void HideInteract()
	{
		// Hiding goes through the None case of ShowInteraction, which also clears toolSlot and
		// shows the main weapon button.
		ShowInteraction (ZMCConst.InteractionType.None);
	}
}
