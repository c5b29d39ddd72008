/*
 * Plays a scripted list of dialog segments one after another, driving everything from Update as a
 * chain of timers and wait flags. StartDialog resets the state, binds the shared full-screen
 * clicker for skipping and applies the first segment's spawn and hide settings. Update then runs
 * the stages in order: fader tracking, end delay, start delay, waiting on the cat or a required
 * click, the segment's wait, and then DisplayCloud. DisplayCloud shows a localized speech box and
 * applies the segment's side effects. A segment ends when its cloud timer runs out or a skip click
 * arrives, but never while an item click is pending. After the last segment a 0.5 s end delay
 * runs, then OnFinish is called once and the controller goes inactive.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DialogController : MonoBehaviour
{
	[Serializable]
	public class DialogAnimFrame
	{
		/// <summary>
		/// Which character gets its animation locked to frame when the owning segment is displayed.
		/// </summary>
		public DialogController.EDialogFrame who;
		public int frame = -1;
	}

	[Serializable]
	public class DialogTextSegment
	{
		/// <summary>
		/// NONE means no customer is spawned. Any other value is spawned into
		/// currentDeskSlots[spawnCustomerSlot] when this segment becomes current.
		/// </summary>
		public ECustomerType spawnCustomer = ECustomerType.NONE;

		/// <summary>
		/// When this segment ends, every occupied desk slot whose character_id equals this value is
		/// asked to leave. NONE skips this.
		/// </summary>
		public ECustomerType hideCustomer = ECustomerType.NONE;

		/// <summary>
		/// Values of 0 or more are passed to LevelController.UnlockPotionBase when the cloud is
		/// displayed. The default of -1 unlocks nothing.
		/// </summary>
		public int unlockBottle = -1;

		/// <summary>
		/// Localization key, looked up together with DialogIndex. An empty string shows no cloud
		/// and sets the cloud timer to 0.01 s, so the segment ends almost at once.
		/// </summary>
		public string DialogString;

		public int DialogIndex;

		public DialogController.EDialogType DialogType;

		public FadeController showItem;

		public FadeController hideItem;

		/// <summary>
		/// When set, this transform is made clickable and the dialog will not advance until it is
		/// clicked.
		/// </summary>
		public Transform nowMustTakeItem;

		public int spawnCustomerSlot;

		/// <summary>
		/// Seconds counted down before this segment's cloud is displayed.
		/// </summary>
		public float wait;

		/// <summary>
		/// When this segment ends, the global fader is shown and all progress halts until its
		/// weight reaches 1.
		/// </summary>
		public bool bFade;

		public bool bCatHidden;

		/// <summary>
		/// When the dialog advances to this segment, the cat flies away and this transform becomes
		/// the click target the dialog waits on.
		/// </summary>
		public Transform FlyOutCat;

		public DialogController.DialogAnimFrame[] anims;

		[NonSerialized]
		public bool bWasShown;
	}

	public enum EDialogType
	{
		EDCat,
		EDPlayer,
		EDCustomer,
		EDGameObject,
		EDCustomerLeft,
		EDCustomerUp,
		EDCustomerUpLeft
	}

	public enum EDialogFrame
	{
		EDF_Cat,
		EDF_CustomerSlot0,
		EDF_CustomerSlot1,
		EDF_CustomerSlot2,
		EDF_CustomerSlot3
	}

	public delegate void FinishSequenceDelegate();

	public bool isCutscene;

	public List<DialogController.DialogTextSegment> DialogList;

	private float LeftCharacterWeight;

	private float RightCharacterWeight;

	private float currentCloudTimer;

	/// <summary>
	/// Negative means the dialog is not ending. Once set to 0 or more, it counts down to the
	/// OnFinish call.
	/// </summary>
	private float endDelayTimer = -1f;

	public DialogController.FinishSequenceDelegate OnFinish;

	private int conversationSentenceID;

	/// <summary>
	/// Set by a skip click; it makes the current segment end on the next Update even if its cloud
	/// timer has not expired.
	/// </summary>
	private bool wantNextSentence;

	public bool isCanSkipText = true;

	private bool isActive;

	private float startDelayTimer;

	private float waitingTimer;

	/// <summary>
	/// True while waiting for the global fader to become fully opaque.
	/// </summary>
	private bool faderTrack;

	/// <summary>
	/// False during a segment's wait period, true once DisplayCloud has run for it.
	/// </summary>
	private bool anyCloudDisplayed;

	/// <summary>
	/// Set while a nowMustTakeItem or FlyOutCat click is pending. It blocks advancing and skip
	/// clicks.
	/// </summary>
	private bool bWaitForButtonShared;

	/// <summary>
	/// Set for a pending FlyOutCat click. Update stops before the cloud stage while this is set.
	/// </summary>
	private bool bWaitForButtonSharedCat;

	private DialogBoxController acutalDialogCloud;

	private DialogBoxController prevDialogCloud;

	/// <summary>
	/// Full-screen button whose clicks request the next sentence when skipping is allowed.
	/// </summary>
	private ButtonShared nullClicker;

	public DialogBoxController templateDefaultDialogBox;

	public ButtonShared defaultNullClicker;

	private List<DeskSlotController> currentDeskSlots;

	private CatController current_cat;

	private FadeController globalFader;

	/// <summary>
	/// Appends a segment that has only text, index and type set. Every other field keeps its
	/// default, so no spawn, unlock or wait is applied.
	/// </summary>
	public void AddDialogStatement(string text, int id, DialogController.EDialogType type)
	{
		if (DialogList == null)
		{
			DialogList = new List<DialogController.DialogTextSegment>();
		}
		DialogController.DialogTextSegment dialogTextSegment = new DialogController.DialogTextSegment();
		dialogTextSegment.DialogString = text;
		dialogTextSegment.DialogIndex = id;
		dialogTextSegment.DialogType = type;
		DialogList.Add(dialogTextSegment);
	}

	/// <summary>
	/// Resets playback to segment 0 and starts it. nullClicker is dereferenced unconditionally, so
	/// either a LevelController or defaultNullClicker must exist. deskSlots may be null only if no
	/// segment spawns, hides or animates customers.
	/// </summary>
	public void StartDialog(List<DeskSlotController> deskSlots = null)
	{
		this.current_cat = CatController.Instance();
		this.currentDeskSlots = deskSlots;
		GameObject globalFaderObject = GameObject.Find("/GlobalFader");
		if (globalFaderObject != null)
		{
			this.globalFader = globalFaderObject.GetComponent<FadeController>();
			if (this.globalFader != null)
			{
				// At 0.74 per second, a full fade from 0 to 1 takes about 1 / 0.74 ≈ 1.35 s.
				this.globalFader.SetFadeSpeed(0.74f);
			}
		}
		if (LevelController.Instance() != null)
		{
			this.nullClicker = LevelController.Instance().levelSlots.nullClicker;
		}
		else if (this.defaultNullClicker != null)
		{
			this.nullClicker = this.defaultNullClicker;
		}
		if (this.isCutscene)
		{
			this.nullClicker.SetButtonDisabled(false);
		}
		if (this.isCanSkipText)
		{
			// Assignment rather than +=, so this replaces any earlier click handler on the shared
			// clicker.
			this.nullClicker.OnButtonClicked = new ButtonShared.OnButtonClickedDelegate(this.OnNullClicked);
			this.nullClicker.SetButtonDisabled(false);
		}
		else
		{
			this.nullClicker.OnButtonClicked = null;
			this.nullClicker.SetButtonDisabled(true);
		}
		this.conversationSentenceID = 0;
		// One second passes before the first segment's wait begins.
		this.startDelayTimer = 1f;
		this.endDelayTimer = -1f;
		this.isActive = true;
		if (this.DialogList.Count > 0)
		{
			this.waitingTimer = this.DialogList[this.conversationSentenceID].wait;
		}
		else
		{
			// With an empty list Update finishes right away, so this value is never counted down.
			this.waitingTimer = 0.01f;
		}
		this.anyCloudDisplayed = false;
		this.wantNextSentence = false;
		// Update applies spawnCustomer and other entry settings only when it advances to a
		// segment, so segment 0 needs them applied here.
		if (this.DialogList.Count > 0)
		{
			DialogController.DialogTextSegment dialogTextSegment = this.DialogList[0];
			if (dialogTextSegment.spawnCustomer != ECustomerType.NONE)
			{
				this.currentDeskSlots[dialogTextSegment.spawnCustomerSlot].SpawnNewCustomerCutScene(dialogTextSegment.spawnCustomer);
			}
			if (dialogTextSegment.bCatHidden)
			{
				this.current_cat.SetCatState(ECatState.HIDDEN);
			}
		}
	}

	/// <summary>
	/// Shows the cloud for one segment and applies its side effects: bottle unlock, item show and
	/// hide, required click, and animation locks.
	/// </summary>
	private void DisplayCloud(int conversationID)
	{
		this.anyCloudDisplayed = true;
		DialogController.DialogTextSegment dialogTextSegment = this.DialogList[conversationID];
		if (this.prevDialogCloud != null)
		{
			this.prevDialogCloud.HideText(true);
		}
		if (dialogTextSegment.DialogString.Length == 0)
		{
			// An empty text gives no box. The 0.01 s timer lets Update end the segment on the next
			// frames.
			this.currentCloudTimer = 0.01f;
			this.prevDialogCloud = null;
		}
		else
		{
			// A cloud with text ends by itself after 15 s if no skip click arrives.
			this.currentCloudTimer = 15f;
			Transform parent = null;
			DialogBoxController original = null;
			SoundListManager.PlaySound(ESoundType.EST_DialogBox, 1f);
			switch (dialogTextSegment.DialogType)
			{
			case DialogController.EDialogType.EDCat:
				parent = LevelController.Instance().levelSlots.slotCat;
				original = CGameData.Instance().prefabCat;
				break;
			case DialogController.EDialogType.EDCustomer:
			case DialogController.EDialogType.EDCustomerLeft:
			case DialogController.EDialogType.EDCustomerUp:
			case DialogController.EDialogType.EDCustomerUpLeft:
				parent = LevelController.Instance().levelSlots.slotCustomer;
				original = CGameData.Instance().prefabCustomer;
				break;
			case DialogController.EDialogType.EDPlayer:
				parent = LevelController.Instance().levelSlots.slotPlayer;
				original = CGameData.Instance().prefabPlayer;
				break;
			case DialogController.EDialogType.EDGameObject:
				parent = base.transform;
				original = this.templateDefaultDialogBox;
				break;
			}
			// The prefab and parent come from the switch above. EDGameObject uses this object's
			// own transform and templateDefaultDialogBox.
			DialogBoxController dialogBoxController = UnityEngine.Object.Instantiate(original) as DialogBoxController;
			dialogBoxController.transform.parent = parent;
			dialogBoxController.transform.localPosition = Vector3.zero;
			// The offsets are local to the customer slot. For example, EDCustomerUpLeft places the
			// box at (-1.5, 2.3, 0).
			switch (dialogTextSegment.DialogType)
			{
			case DialogController.EDialogType.EDCustomerLeft:
				dialogBoxController.transform.localPosition = Vector3.left * 1.5f;
				break;
			case DialogController.EDialogType.EDCustomerUp:
				dialogBoxController.transform.localPosition = Vector3.up * 2.3f;
				break;
			case DialogController.EDialogType.EDCustomerUpLeft:
				dialogBoxController.transform.localPosition = Vector3.left * 1.5f + Vector3.up * 2.3f;
				break;
			}
			dialogBoxController.transform.localRotation = Quaternion.identity;
			// The localized text is fetched with the key and index, so the same key can yield
			// different lines.
			string inputText = LocKit.Instance().Get(dialogTextSegment.DialogString, dialogTextSegment.DialogIndex);
			dialogBoxController.ShowText(inputText);
			this.prevDialogCloud = dialogBoxController;
		}
		if (dialogTextSegment.unlockBottle >= 0)
		{
			LevelController.Instance().UnlockPotionBase(dialogTextSegment.unlockBottle);
		}
		if (dialogTextSegment.showItem != null)
		{
			dialogTextSegment.showItem.Show();
		}
		if (dialogTextSegment.hideItem != null)
		{
			dialogTextSegment.hideItem.Hide();
		}
		if (dialogTextSegment.nowMustTakeItem != null)
		{
			this.AddButtonSharedToItem(dialogTextSegment.nowMustTakeItem);
		}
		if (dialogTextSegment.anims != null && dialogTextSegment.anims.Length > 0)
		{
			// Each entry locks the chosen character to its frame. Customer slots index
			// currentDeskSlots from 0 to 3 directly, so those slots must exist and hold a
			// customer.
			for (int i = 0; i < dialogTextSegment.anims.Length; i++)
			{
				switch (dialogTextSegment.anims[i].who)
				{
				case DialogController.EDialogFrame.EDF_Cat:
					CatController.Instance().ForceLockAnim(dialogTextSegment.anims[i].frame);
					break;
				case DialogController.EDialogFrame.EDF_CustomerSlot0:
					this.currentDeskSlots[0].customer.ForceLockAnim(dialogTextSegment.anims[i].frame);
					break;
				case DialogController.EDialogFrame.EDF_CustomerSlot1:
					this.currentDeskSlots[1].customer.ForceLockAnim(dialogTextSegment.anims[i].frame);
					break;
				case DialogController.EDialogFrame.EDF_CustomerSlot2:
					this.currentDeskSlots[2].customer.ForceLockAnim(dialogTextSegment.anims[i].frame);
					break;
				case DialogController.EDialogFrame.EDF_CustomerSlot3:
					this.currentDeskSlots[3].customer.ForceLockAnim(dialogTextSegment.anims[i].frame);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Turns a scene transform into a click target. It adds a button and a 0.45-radius sphere
	/// collider, and moves the transform to the nullClicker's z. It then sets bWaitForButtonShared,
	/// which holds the dialog until ItemClicked runs.
	/// </summary>
	private void AddButtonSharedToItem(Transform t)
	{
		ButtonShared buttonShared = t.gameObject.AddComponent<ButtonShared>();
		SphereCollider sphereCollider = t.gameObject.AddComponent<SphereCollider>();
		sphereCollider.radius = 0.45f;
		Vector3 position = t.position;
		position.z = this.nullClicker.transform.position.z;
		t.position = position;
		buttonShared.OnButtonUpListener += new ButtonShared.OnButtonUpDelegate(this.ItemClicked);
		this.bWaitForButtonShared = true;
	}

	/// <summary>
	/// Each early return below is a stage that must finish before the later stages run in the same
	/// frame. While a level is paused, no timer advances.
	/// </summary>
	private void Update()
	{
		if (!this.isActive)
		{
			return;
		}
		LevelController levelController = LevelController.Instance();
		if (levelController != null && levelController.GetPause())
		{
			return;
		}
		// An empty list finishes at once. isActive stays true, but OnFinish is cleared, so later
		// frames only disable the clicker again.
		if (this.DialogList.Count == 0)
		{
			this.nullClicker.SetButtonDisabled(true);
			if (this.OnFinish != null)
			{
				this.OnFinish();
			}
			this.OnFinish = null;
			return;
		}
		if (this.faderTrack)
		{
			// Once fully opaque, the fader fades back out. The next segment's bCatHidden decides
			// the cat state, and a 2 s delay lets the fade-out play before the next wait starts.
			if (this.globalFader.GetWeight() >= 1f)
			{
				this.faderTrack = false;
				this.globalFader.Hide();
				if (this.conversationSentenceID < this.DialogList.Count && this.DialogList[this.conversationSentenceID].bCatHidden)
				{
					this.current_cat.SetCatState(ECatState.HIDDEN);
				}
				else
				{
					this.current_cat.SetCatState(ECatState.NORMAL);
				}
				this.startDelayTimer = 2f;
			}
			return;
		}
		// The comparison with -0f means the countdown is active for any value of 0 or more.
		if (this.endDelayTimer >= -0f)
		{
			this.endDelayTimer -= Time.deltaTime;
			if (this.endDelayTimer <= 0f)
			{
				if (this.nullClicker != null)
				{
					this.nullClicker.SetButtonDisabled(true);
				}
				if (this.OnFinish != null)
				{
					this.OnFinish();
				}
				this.OnFinish = null;
				this.isActive = false;
			}
			return;
		}
		if (this.startDelayTimer > 0f)
		{
			this.startDelayTimer -= Time.deltaTime;
			return;
		}
		// Progress waits while the cat is flying or a FlyOutCat click is pending.
		if (this.current_cat != null && (this.current_cat.CatFlying() || this.bWaitForButtonSharedCat))
		{
			return;
		}
		// First the segment's wait counts down, and then the cloud is displayed on a later frame.
		if (!this.anyCloudDisplayed)
		{
			if (this.waitingTimer > 0f)
			{
				this.waitingTimer -= Time.deltaTime;
			}
			else
			{
				this.DisplayCloud(this.conversationSentenceID);
			}
			return;
		}
		// The cloud timer keeps running during an item wait. ItemClicked sets it to 0.01 anyway.
		this.currentCloudTimer -= Time.deltaTime;
		if (this.bWaitForButtonShared)
		{
			return;
		}
		// The segment ends when the timer expires or a skip was requested. For example, with a 15
		// s cloud and no click, this passes after 15 s.
		if (this.currentCloudTimer > 0f && !this.wantNextSentence)
		{
			return;
		}
		if (this.DialogList[this.conversationSentenceID].hideCustomer != ECustomerType.NONE)
		{
			for (int i = 0; i < this.currentDeskSlots.Count; i++)
			{
				if (this.currentDeskSlots[i].state != EDeskState.EMPTY && this.currentDeskSlots[i].character_id == this.DialogList[this.conversationSentenceID].hideCustomer)
				{
					this.currentDeskSlots[i].LeaveCustomerOnDemand();
				}
			}
		}
		if (this.DialogList[this.conversationSentenceID].bFade)
		{
			// Showing the fader starts the faderTrack stage. Because conversationSentenceID is
			// advanced below, the fader stage checks the next segment's bCatHidden.
			this.globalFader.Show();
			this.faderTrack = true;
		}
		if (this.prevDialogCloud != null)
		{
			this.prevDialogCloud.HideText(true);
			this.prevDialogCloud = null;
		}
		this.anyCloudDisplayed = false;
		this.conversationSentenceID++;
		this.wantNextSentence = false;
		if (this.conversationSentenceID >= this.DialogList.Count)
		{
			// Past the last segment, a 0.5 s end delay runs before OnFinish.
			this.endDelayTimer = 0.5f;
		}
		else
		{
			DialogController.DialogTextSegment dialogTextSegment = this.DialogList[this.conversationSentenceID];
			if (dialogTextSegment.spawnCustomer != ECustomerType.NONE)
			{
				this.currentDeskSlots[dialogTextSegment.spawnCustomerSlot].SpawnNewCustomerCutScene(dialogTextSegment.spawnCustomer);
			}
			if (dialogTextSegment.FlyOutCat != null)
			{
				// The cat hides by flying, and the dialog then waits for a click on FlyOutCat.
				this.current_cat.CatFlyHide();
				this.AddButtonSharedToItem(dialogTextSegment.FlyOutCat);
				this.bWaitForButtonSharedCat = true;
			}
			this.waitingTimer = this.DialogList[this.conversationSentenceID].wait;
		}
	}

	/// <summary>
	/// A skip is accepted only while a cloud is up and no item click is pending. During a segment's
	/// wait, clicks are ignored.
	/// </summary>
	private void OnNullClicked(ButtonShared sender)
	{
		if (this.isCanSkipText && this.anyCloudDisplayed && !this.bWaitForButtonShared)
		{
			this.wantNextSentence = true;
		}
	}

	/// <summary>
	/// Stops the dialog immediately if it is running. OnFinish is called only when
	/// withFinnishSequence is true, and it is cleared in both cases.
	/// </summary>
	public void ForceOff(bool withFinnishSequence)
	{
		if (this.isActive)
		{
			if (this.prevDialogCloud != null)
			{
				this.prevDialogCloud.HideText(true);
			}
			if (this.OnFinish != null && withFinnishSequence)
			{
				this.OnFinish();
			}
			this.OnFinish = null;
			this.isActive = false;
			this.nullClicker.SetButtonDisabled(true);
		}
	}

	/// <summary>
	/// Ends the required-click wait for both items and the cat. The 0.01 s cloud timer makes the
	/// segment end on the next frame, and the clicked object is deactivated so it cannot be clicked
	/// again.
	/// </summary>
	private void ItemClicked(ButtonShared bs)
	{
		this.currentCloudTimer = 0.01f;
		this.bWaitForButtonShared = false;
		this.bWaitForButtonSharedCat = false;
		bs.gameObject.SetActiveRecursively(false);
		SoundListManager.PlaySound(ESoundType.EST_ClickNote, 1f);
	}
}
