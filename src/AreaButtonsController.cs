/*
 * Turns pointer input on the bar's areas into item selections and game actions. Each area button
 * raises a stay event while the pointer is over it and an up event on release. For each category,
 * a current highlight, a selected flag and a moved flag track what is picked, and ProcessStay,
 * ProcessUp and the unselect helpers move those through their states. Hovering one category drops
 * the picks in some others, and release handlers check the picks left (bottle with base at an Owen
 * slot, spice or decoration with a potion, potion or amulet at the desk) to fire the pairing
 * delegates wired to LevelController in Start. Tutorial hooks are optional, and the selection-type
 * list lets cutscenes disable every area or enable just one or two.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Singleton component reached through Instance(). The eight AreaButton fields below must be
/// assigned in the scene, because Awake and InitButtons dereference them directly.
/// </summary>
public class AreaButtonsController : MonoBehaviour 
{	
	public AreaButton AreaBase;
	public AreaButton AreaBottles;
	public AreaButton AreaDecorations;
	public AreaButton AreaSpices;
	public AreaButton AreaAmulets;
	public AreaButton AreaOwen;
	public AreaButton AreaTrash;
	public AreaButton AreaDesk;


	/// <summary>
	/// Highlight of the base currently picked. It is null whenever bBaseSelected is false, and the
	/// same pairing holds for the bottle, decoration, potion, spice and amulet fields below.
	/// </summary>
	private HighlightController currentClickedBase;
	private HighlightController prevClickedBase;

	private HighlightController currentBottle;
	private HighlightController prevBottle;

	private HighlightController currentDecoration;
	private HighlightController prevDecoration;

	private HighlightController currentPotion;
	private HighlightController prevPotion;

	private HighlightController currentSpice;
	private HighlightController prevSpice;

	private HighlightController currentAmulet;
	private HighlightController prevAmulet;

	/// <summary>
	/// Highlight of the trash button while it is held down. It is paired with trashDown so that
	/// OnTrashLeave switches it off only once.
	/// </summary>
	private HighlightController trash;

	private HighlightController currentSelectionHC;

	/// <summary>
	/// Scratch pointer resolved from the Owen or desk area by the latest stay or up handler.
	/// </summary>
	private AreaButtonPointer pointer;


	#region Is Selected
	/// <summary>
	/// In each category, Selected means the item is shown as picked. Moved is set by ProcessUp on
	/// the first release, so a second release on the same item unselects it: click once to pick,
	/// click again to drop.
	/// </summary>
	bool bDecorSelected = false;
	bool bDecorMoved = false;	
	
	bool bSpiceSelected = false;
	bool bSpiceMoved = false;

	bool bAmuletSelected = false;
	bool bAmuletMove = false;

	bool bBaseSelected = false;	
	bool bBaseMoved = false;

	bool bBottleSelected = false;
	bool bBottleMoved = false;
	
	bool bPotionSelected= false;
	bool bPotionMoved=false;
	#endregion

	/// <summary>
	/// Raw button index of the last hovered spice, or -1 until a spice is hovered. It is mapped
	/// past empty spice slots only when applied in PutSpiceToPotion.
	/// </summary>
	private int selectedSpice = -1;

	EPotionBase selectedPotionBase;
	EAmulet selectedAmulet;

	/// <summary>
	/// Shows only the trash child that matches the current level. Child i is active when i equals
	/// currentLevel, so level 2 shows only the third child, and a level beyond the child count
	/// shows none.
	/// </summary>
	void Awake()
	{
		Transform trash = AreaTrash.transform.GetChild(0);
		int currentLevel = CProfileManager.Instance().CurrentProfile().currentLevel;

		for (int i = 0; i < trash.GetChildCount(); ++i)
		{
			trash.GetChild(i).gameObject.SetActiveRecursively((i == currentLevel));
		}

		// offset areas for specific resolution
		AreaAmulets.transform.localPosition += ResolutionManager.Instance().level_areaAmuletsOffset;
		AreaBase.transform.localPosition += ResolutionManager.Instance().level_areaBasesOffset;
	}

	// Use this for initialization
	void Start () 
	{
		InitButtons();
	}

	/// <summary>
	/// Subscribes to each area's stay and up events, connects every pairing delegate to its
	/// LevelController handler, then fills selectionDict from the inspector list. A duplicate type
	/// in selectionTypes makes Dictionary.Add throw.
	/// </summary>
	private void InitButtons()
	{
		AreaBase.OnButtonRaycastHit += new ButtonShared.OnButtonRaycastHitDelegate(OnBaseStay);
		AreaBase.OnButtonUpListener += new ButtonShared.OnButtonUpDelegate(OnBaseUp);

		AreaBottles.OnButtonRaycastHit += new ButtonShared.OnButtonRaycastHitDelegate(OnBottleStay);
		AreaBottles.OnButtonUpListener += new ButtonShared.OnButtonUpDelegate(OnBottleUp);

		AreaOwen.OnButtonRaycastHit += new ButtonShared.OnButtonRaycastHitDelegate(OnOwenStay);
		// This uses assignment rather than +=, so it replaces any up listener the Owen area
		// already had.
		AreaOwen.OnButtonUpListener = new ButtonShared.OnButtonUpDelegate(OnOwenUp);

		AreaDecorations.OnButtonRaycastHit += new ButtonShared.OnButtonRaycastHitDelegate(OnDecorationStay);
		AreaDecorations.OnButtonUpListener += new ButtonShared.OnButtonUpDelegate(OnDecorationUp);

		AreaSpices.OnButtonRaycastHit += new ButtonShared.OnButtonRaycastHitDelegate(OnSpiceStay);
		AreaSpices.OnButtonUpListener += new ButtonShared.OnButtonUpDelegate(OnSpiceUp);

		AreaDesk.OnButtonRaycastHit += new ButtonShared.OnButtonRaycastHitDelegate(OnDeskStay);
		AreaDesk.OnButtonUpListener += new ButtonShared.OnButtonUpDelegate(OnDeskUp);

		AreaAmulets.OnButtonUpListener += new ButtonShared.OnButtonUpDelegate(OnAmuletUp);
		AreaAmulets.OnButtonRaycastHit += new ButtonShared.OnButtonRaycastHitDelegate(OnAmuletStay);

		AreaTrash.OnButtonClicked += new ButtonShared.OnButtonClickedDelegate(OnTrashClicked);
		AreaTrash.OnButtonUpListener += new ButtonShared.OnButtonUpDelegate(OnTrashUp);
		AreaTrash.OnButtonRaycastHit += new ButtonShared.OnButtonRaycastHitDelegate(OnTrashStay);

		LevelController lc = LevelController.Instance();

		// These subscriptions give the delegates that OnOwenUp, OnTrashClicked and
		// PutSpiceToPotion call without a null check a value. Start must therefore run before
		// those handlers see any input.
		onPairPotionWithCustomer += new OnPairPotionWithCustomerDelegate(lc.OnPairPotionWithCustomerDelegate);
		onPairBottleAndBaseAtOwen += new OnPairBottleAndBaseAtOwenDelegate(lc.OnBottleAndBasePairAtOwenDelegate);
		onPairPotionAndDecoration += new OnPairPotionAndDecorationDelegate(lc.OnPairPotionAndDecorationDelegate);
		onPairPotionAndDecorationToRemove += new OnPairPotionAndDecorationToRemoveDelegate(lc.OnPairPotionAndDecorationToRemoveDelegate);
		onPairPotionWithTrash += new OnPairPotionWithTrashDelegate(lc.OnPairPotionWithTrashDelegate);
		onPairPotionWithMushroom += new OnPairPotionWithMushroomDelegate(lc.OnPairPotionWithMushroomDelegate);
		onPairPotionWithRoot += new OnPairPotionWithRootsDelegate(lc.OnPairPotionWithRootsDelegate);
		onPairPotionWithMonster += new OnPairPotionWithMonsterDelegate(lc.OnPairPotionWithMonsterDelegate);
		onPairPotionWithSSpice += new OnPairPotionWithSSpiceDelegate(lc.OnPairPotionWithSSpiceDelegate);
		onPairPotionWithBSpice += new OnPairPotionWithBSpiceDelegate(lc.OnPairPotionWithBSpiceDelegate);
		onPairAmuletWithCustomer += new OnPairAmuletWithCustomerDelegate(lc.OnPairAmuletWithCustomer);
		onGetMoney += new OnGetMoneyDelegate(lc.OnMoneyTaken);

		foreach(SelectionType type in selectionTypes)
		{
			selectionDict.Add(type.type, type.area);
		}
	}

	/// <summary>
	/// Moves a category's pick onto newItem and reports whether the item changed. If current is
	/// null, the new item is highlighted, moved is reset and the result is true. If current
	/// differs, the old item is switched off, the new one on, moved is reset and the result is
	/// true. If it is the same item, ON is reasserted and the result is false. Callers use the true
	/// result so repeated stay events on the same item play no sound.
	/// </summary>
	private bool ProcessStay(HighlightController newItem,
		ref HighlightController currentItem,
		ref bool bSelected,
		ref bool bMoved)
	{
		if (currentItem == null)
		{			
			currentItem = newItem;
			currentItem.SetHighlightState(EHighlightState.ON);
			bMoved = false;
			bSelected = true;
			return true;
			
		}
		else
			if (currentItem != newItem)
		{
			currentItem.SetHighlightState(EHighlightState.OFF);
			currentItem = newItem;						
			currentItem.SetHighlightState(EHighlightState.ON);
			bMoved = false;
			bSelected = true;
			return true;
		}
		else
		{				
			// Moved is left untouched here, so a second release on an item already picked still
			// reaches the unselect branch of ProcessUp.
			currentItem.SetHighlightState(EHighlightState.ON);
			bSelected = true;
			return false;
		}
	}

	/// <summary>
	/// Does nothing unless the category is picked. The first release after a pick sets the ANIM
	/// state, and a later release on the same pick unselects it. bMoved ends up true in both cases,
	/// and only the next ProcessStay onto an item resets it.
	/// </summary>
	private void ProcessUp(ref HighlightController currentItem,
		ref bool bSelected,
		ref bool bMoved)
	{
		if (!bSelected)
			return;

		if (bMoved)
		{
			ProcessUnselect(ref currentItem,
				ref bSelected);	

		}		
		else
		{
			currentItem.SetHighlightState(EHighlightState.ANIM);
		}

		bMoved = true;
	}

	/// <summary>
	/// Resets without any check, so currentItem must be non-null. Callers either test the selected
	/// flag first or call this only after both picks were confirmed.
	/// </summary>
	private void ProcessUnselect(ref HighlightController currentItem,
		ref bool bSelected)
	{
		currentItem.SetHighlightState(EHighlightState.OFF);
		bSelected = false;
		currentItem = null;
	}

	/// <summary>
	/// Does nothing when the category is not picked, which lets hover handlers clear other
	/// categories without checking them first.
	/// </summary>
	private void SafeProcessUnselect(ref HighlightController currentItem,
		ref bool bSelected)
	{
		if (bSelected)
		{
			currentItem.SetHighlightState(EHighlightState.OFF);
			bSelected = false;
			currentItem = null;
		}		
	}

	/// <summary>
	/// Picks the bottle slot under the pointer and previews the selected base colour in it.
	/// Hovering where there is no slot drops the bottle and clears the preview. Base and potion
	/// picks are kept, so a base can stay picked while a bottle is chosen.
	/// </summary>
	private void OnBottleStay(ButtonShared b, Vector3 worldPosition)
	{
		AreaButton ab = b as AreaButton;

		// The previous slot is remembered only while a bottle is picked, since only then can it
		// hold a preview that needs clearing.
		BottleSlotController oldController = currentBottleSlotController;
		if(!bBottleSelected)
		{
			oldController = null;	
		}

		AreaButtonPointer abp = ab.GetVirtualButton();

		if (abp == null)
		{		
			SafeProcessUnselect(ref currentBottle, ref bBottleSelected);

			UnselectBottleSlotBase();							
		}
		else
		{
			BottleSlotController cc = abp as BottleSlotController;

			HighlightController hc = cc.GetHighlight();			

			// This is stored before ProcessStay, so UpdateBottleSlotBase compares the new slot
			// with oldController and clears the old preview if the hover moved.
			currentBottleSlotController = cc;

			if (ProcessStay(hc,
				ref currentBottle,
				ref bBottleSelected,
				ref bBottleMoved))
			{
				UpdateBottleSlotBase(oldController);	

				SoundManager.Instance().PlaySound(soundGlass, 1f);
			}
		}

		SafeProcessUnselect(ref currentSpice, ref bSpiceSelected);
		SafeProcessUnselect(ref currentAmulet, ref bAmuletSelected);
		SafeProcessUnselect(ref currentDecoration, ref bDecorSelected);
		OnTrashLeave();
	}

	public AudioClip soundSpice;
	public AudioClip soundGlass;
	public AudioClip soundDecor;
	public AudioClip soundAmulet;

	/// <summary>
	/// Drops any potion pick first, then toggles the bottle pick. The tutorial hook fires only
	/// while the bottle stays picked.
	/// </summary>
	private void OnBottleUp(ButtonShared b)
	{		
		SafeProcessUnselect(ref currentPotion, ref bPotionSelected);

		ProcessUp(ref currentBottle,
			ref bBottleSelected,
			ref bBottleMoved);

		if(tutorialBottleUP != null && bBottleSelected)
		{
			tutorialBottleUP();
		}

		// Passing null leaves every other slot alone and sets or clears only the current slot's
		// preview, based on the new flags.
		UpdateBottleSlotBase(null);
	}

	/// <summary>
	/// SetBaseValue runs on every stay event, so selectedPotionBase follows the hovered index, not
	/// only the picked base.
	/// </summary>
	private void OnBaseStay(ButtonShared b, Vector3 worldPosition)
	{
		AreaButton ab = b as AreaButton;

		SetBaseValue(ab.GetIndexOfCurrentButton());

		AreaButtonPointer abp = ab.GetVirtualButton();

		if (abp == null)
		{			
			SafeProcessUnselect(ref currentClickedBase, ref bBaseSelected);			
		}
		else
		{			
			AreaButtonPointerHighlighted cc = (AreaButtonPointerHighlighted)abp;

			HighlightController hc = cc.GetHighlight();

			if (ProcessStay(hc,
				ref currentClickedBase,
				ref bBaseSelected,
				ref bBaseMoved))
			{			
				SoundListManager.PlaySound(ESoundType.EST_AddWater, 1.0f);
			}			
		}	

		// Refreshes the preview so that a base picked now shows in a bottle that is already
		// picked.
		UpdateBottleSlotBase(null);

		// unselect
		SafeProcessUnselect(ref currentSpice, ref bSpiceSelected);
		SafeProcessUnselect(ref currentAmulet, ref bAmuletSelected);
		SafeProcessUnselect(ref currentDecoration, ref bDecorSelected);
		OnTrashLeave();
	}

	/// <summary>
	/// tutorialBaseUP fires on every release, whether or not the base stays picked. When this
	/// release unselects the base, the bottle slot preview is cleared.
	/// </summary>
	private void OnBaseUp(ButtonShared b)
	{
		SafeProcessUnselect(ref currentPotion, ref bPotionSelected);

		ProcessUp(ref currentClickedBase,
			ref bBaseSelected,
			ref bBaseMoved);

		if(tutorialBaseUP != null)
		{
			tutorialBaseUP();
		}

		if(!bBaseSelected)
		{
			UnselectBottleSlotBase();
		}		
	}

	/// <summary>
	/// Reads the Owen area's second virtual button. Hovering no slot or an empty slot drops the
	/// potion pick, and hovering a slot that holds a potion picks that potion. Any other slot state
	/// leaves the potion pick as it was.
	/// </summary>
	private void OnOwenStay(ButtonShared b, Vector3 worldPosition)
	{
		AreaButton ab = b as AreaButton;

		pointer = ab.GetVirtualSecondButton();

		if (pointer == null)
		{				
			//if left hand is empty
				SafeProcessUnselect(ref currentPotion, ref bPotionSelected);
			
			return;
		}

		OwenSlotController cc = (OwenSlotController)pointer;
		// Later pairing calls act on currentOwen, so a slot must have been hovered here before
		// OnTrashClicked, the customer handlers or the put methods use it.
		currentOwen = cc;

		switch(cc.GetSlotState())
		{
		case EOwenState.EMPTY:
			SafeProcessUnselect(ref currentPotion, ref bPotionSelected);			
			break;
		case EOwenState.POTION:
			HighlightController hc = cc.GetHighlightController();

			ProcessStay(hc, ref currentPotion, ref bPotionSelected, ref bPotionMoved);

			break;
		}
	}

	/// <summary>
	/// When both a base and a bottle are picked, the first virtual button is used to find the
	/// target slot instead of the second.
	/// </summary>
	private void OnOwenUp(ButtonShared b)
	{
		AreaButton ab = b as AreaButton;

		if(bBaseSelected && bBottleSelected)
		{
			pointer = ab.GetVirtualButton();
		}
		else
		{
			pointer = ab.GetVirtualSecondButton();
		}

		if (pointer == null)
		{			
			return;
		}

		OwenSlotController cc = (OwenSlotController)pointer;
		currentOwen = cc;

		switch(cc.GetSlotState())
		{
		case EOwenState.EMPTY:
			if (bBottleSelected && bBaseSelected)
			{
				// An empty slot with both picks starts a potion there, and then both picks are
				// cleared.
				onPairBottleAndBaseAtOwen(currentBottleSlotController, selectedPotionBase, pointer.transform);
				
				if(tutorialPairBottleBase != null)
				{
					tutorialPairBottleBase();
				}

				//unselect bottle and base
				ProcessUnselect(ref currentBottle, ref bBottleSelected);
				ProcessUnselect(ref currentClickedBase, ref bBaseSelected);
			}
			SafeProcessUnselect(ref currentPotion, ref bPotionSelected);
			break;
		// A slot holding a potion drops the base, amulet and bottle picks, then toggles the potion
		// pick.
		case EOwenState.POTION:
			SafeProcessUnselect(ref currentClickedBase, ref bBaseSelected);
            SafeProcessUnselect(ref currentAmulet, ref bAmuletSelected);
			SafeProcessUnselect(ref currentBottle, ref bBottleSelected);
			UnselectBottleSlotBase();

			// The spice and decoration checks below run after this toggle. A second release on the
			// same potion therefore unselects it and skips both.
			ProcessUp(ref currentPotion, ref bPotionSelected, ref bPotionMoved);

			if (bSpiceSelected && bPotionSelected)
			{
				PutSpiceToPotion();
			}

			if (bPotionSelected && bDecorSelected)
			{
				PutDecorationToPotion();
			}
			break;
		}
	}

	/// <summary>
	/// Besides picking the decoration, this turns the visible button index into a profile slot by
	/// skipping empty slots in order.
	/// </summary>
	private void OnDecorationStay(ButtonShared b, Vector3 worldPosition)
	{
		AreaButton ab = b as AreaButton;

		AreaButtonPointerHighlighted abp = (AreaButtonPointerHighlighted)ab.GetVirtualButton();

		HighlightController hc = abp.GetHighlight();

		if (ProcessStay(hc, ref currentDecoration, ref bDecorSelected, ref bDecorMoved))
		{
			SoundManager.Instance().PlaySound(soundDecor, 1f);
			
		}

		// Each check compares the index already shifted by the checks before it, so runs of empty
		// slots add up. For example, if slot0 is empty and slot1 is filled, hovering index 0 gives
		// 1, slot1 keeps it at 1, and decorationSlot1 is selected.
		int buttonIndex = ab.GetIndexOfCurrentButton();

		CBarItemsData barItemsData = CProfileManager.Instance().CurrentProfile().barItemsData;

		if (barItemsData.decorationSlot0 == EDecoration.NONE && buttonIndex >= 0)
		{
			buttonIndex++;
		}

		if (barItemsData.decorationSlot1 == EDecoration.NONE && buttonIndex >= 1)
		{
			buttonIndex++;
		}

		if (barItemsData.decorationSlot2 == EDecoration.NONE && buttonIndex >= 2)
		{
			buttonIndex++;
		}

		if (barItemsData.decorationSlot3 == EDecoration.NONE && buttonIndex >= 3)
		{
			buttonIndex++;
		}

		// An index shifted past 3 matches no case and leaves the previous selectedDecoration.
		SetDecorValue(buttonIndex);

		// unselect
		SafeProcessUnselect(ref currentClickedBase, ref bBaseSelected);
		SafeProcessUnselect(ref currentBottle, ref bBottleSelected);
		UnselectBottleSlotBase();
		SafeProcessUnselect(ref currentSpice, ref bSpiceSelected);
		SafeProcessUnselect(ref currentAmulet, ref bAmuletSelected);
		OnTrashLeave();
	}

	/// <summary>
	/// Toggles the decoration pick and, if a potion is already picked, applies the decoration.
	/// OnOwenUp covers the other order, where the potion is released after the decoration.
	/// </summary>
	private void OnDecorationUp(ButtonShared b)
	{
		ProcessUp(ref currentDecoration,
			ref bDecorSelected,
			ref bDecorMoved);

		// if potion was selected then put decoration on potion
		if (bDecorSelected && bPotionSelected)
		{
			PutDecorationToPotion();
		}
	}

	/// <summary>
	/// Picks the hovered spice and drops every other category except the potion, so a spice and a
	/// potion can still be combined.
	/// </summary>
	private void OnSpiceStay(ButtonShared b, Vector3 worldPosition)
	{
		AreaButton ab = b as AreaButton;

		AreaButtonPointerHighlighted abp = (AreaButtonPointerHighlighted)ab.GetVirtualButton();

		HighlightController hc = abp.GetHighlight();

		if (ProcessStay(hc, ref currentSpice, ref bSpiceSelected, ref bSpiceMoved))
		{
			// start constant sound here because flip-flop doesn't work well with spices
			SoundManager.Instance().PlaySound(soundSpice, 1f);
		}

		// unselect
		SafeProcessUnselect(ref currentBottle, ref bBottleSelected);
		SafeProcessUnselect(ref currentAmulet, ref bAmuletSelected);
		SafeProcessUnselect(ref currentClickedBase, ref bBaseSelected);
		UnselectBottleSlotBase();
		SafeProcessUnselect(ref currentDecoration, ref bDecorSelected);
		OnTrashLeave();

		// Stores the raw index, which is mapped to a spice kind only inside PutSpiceToPotion.
		SetSpiceValue(ab.GetIndexOfCurrentButton());
	}

	/// <summary>
	/// Toggles the spice pick and applies the spice when a potion is already picked. OnOwenUp
	/// covers the reverse order.
	/// </summary>
	private void OnSpiceUp(ButtonShared b)
	{
		ProcessUp(ref currentSpice,
			ref bSpiceSelected,
			ref bSpiceMoved);

		// if potion was selected then put spice into potion
		if (bSpiceSelected && bPotionSelected)
		{
			PutSpiceToPotion();
		}
	}	

	/// <summary>
	/// Uses the same empty-slot skipping as decorations, over amulet slots 0 to 3. Unlike the other
	/// hover handlers, it also drops a picked potion; amulets are used only by OnCustomerAmuletUp.
	/// </summary>
	private void OnAmuletStay(ButtonShared b, Vector3 worldPosition)
	{
		AreaButton ab = b as AreaButton;

		AreaButtonPointerHighlighted abp = (AreaButtonPointerHighlighted)ab.GetVirtualButton();

		HighlightController hc = abp.GetHighlight();

		if (ProcessStay(hc, ref currentAmulet, ref bAmuletSelected, ref bAmuletMove))
		{
			SoundManager.Instance().PlaySound(soundAmulet, 1f);
		}

		int buttonIndex = ab.GetIndexOfCurrentButton();
		CBarItemsData barItemsData = CProfileManager.Instance().CurrentProfile().barItemsData;

		if (barItemsData.amuletSlot0 == EAmulet.NONE && buttonIndex >= 0)
		{
			buttonIndex++;
		}

		if (barItemsData.amuletSlot1 == EAmulet.NONE && buttonIndex >= 1)
		{
			buttonIndex++;
		}

		if (barItemsData.amuletSlot2 == EAmulet.NONE && buttonIndex >= 2)
		{
			buttonIndex++;
		}

		if (barItemsData.amuletSlot3 == EAmulet.NONE && buttonIndex >= 3)
		{
			buttonIndex++;
		}

		SetAmuletValue(buttonIndex);

		// unselect
		SafeProcessUnselect(ref currentBottle, ref bBottleSelected);
		SafeProcessUnselect(ref currentClickedBase, ref bBaseSelected);
		UnselectBottleSlotBase();
		SafeProcessUnselect(ref currentDecoration, ref bDecorSelected);
		SafeProcessUnselect(ref currentSpice, ref bSpiceSelected);
		SafeProcessUnselect(ref currentPotion, ref bPotionSelected);
		OnTrashLeave();
	}

	/// <summary>
	/// Only toggles the pick; handing the amulet to a customer happens on a desk release.
	/// </summary>
	private void OnAmuletUp(ButtonShared b)
	{
		ProcessUp(ref currentAmulet,
			ref bAmuletSelected,
			ref bAmuletMove);
	}

	/// <summary>
	/// Dispatches a desk release by the slot's state: a customer order takes the picked potion, a
	/// customer amulet takes the picked amulet, and money is collected. Other states do nothing.
	/// </summary>
	private void OnDeskUp(ButtonShared b)
	{
		AreaButton ab = b as AreaButton;

		pointer = ab.GetVirtualButton();

		if (pointer == null)
		{			
			return;
		}

		// currentDeskSlot stays set after the release, and the tutorial queries below read it.
		currentDeskSlot = (DeskSlotController)pointer;

		switch(currentDeskSlot.GetSlotState())
		{
		case EDeskState.CUSTOMER_ORDER:
			OnCustomerOrderUp(b);
			break;
		case EDeskState.CUSTOMER_AMULET:
			OnCustomerAmuletUp(b);
			break;
		case EDeskState.MONEY:
			OnMoneyUp(b);
			break;
		}
	}

	/// <summary>
	/// Hovering the desk only releases the trash highlight.
	/// </summary>
	private void OnDeskStay(ButtonShared b, Vector3 worldPosition)
	{
		OnTrashLeave();
	}

	/// <summary>
	/// trashDown makes the highlight get fetched and set to ANIM once per press rather than on each
	/// stay event. The up event or any other hovered area clears it through OnTrashLeave.
	/// </summary>
	private void OnTrashStay(ButtonShared b, Vector3 worldPosition)
	{
		if (!trashDown)
		{
			AreaButton ab = b as AreaButton;

			AreaButtonPointerHighlighted abp = ab.GetVirtualButton() as AreaButtonPointerHighlighted;

			trash = abp.GetHighlight();

			trash.SetHighlightState(EHighlightState.ANIM);
			trashDown = true;
		}
	}

	private void OnTrashUp(ButtonShared b)
	{
		OnTrashLeave();
	}

	private void OnTrashLeave()
	{
		if (trashDown)
		{
			trash.SetHighlightState(EHighlightState.OFF);
			trashDown = false;
		}
	}

	/// <summary>
	/// Discards the picked potion. It stops the slot's meter, hands the slot to
	/// onPairPotionWithTrash and drops the potion pick, using the Owen slot from the last hover.
	/// </summary>
	private void OnTrashClicked(ButtonShared b)
	{
		if (bPotionSelected)
		{			
			currentOwen.StopMeter();
		
			onPairPotionWithTrash(currentOwen);
			SafeProcessUnselect(ref currentPotion, ref bPotionSelected);
		}
	}

	/// <summary>
	/// Serves the picked potion only when the slot's potion controller allows it, and the desk
	/// area's current button index identifies the customer. Otherwise the potion stays picked.
	/// </summary>
	private void OnCustomerOrderUp(ButtonShared b)
	{
		if (bPotionSelected && currentOwen.GetCurrentPotionController().CanGetPotion())
		{
            AreaButton ab = b as AreaButton;
            if (onPairPotionWithCustomer != null)
                onPairPotionWithCustomer(currentOwen, ab.GetIndexOfCurrentButton());
            // TUTORIAL

			if(tutorialPairCustomerPotion != null)
			{
				tutorialPairCustomerPotion();
			}
			// TUTORIAL END
			SafeProcessUnselect(ref currentPotion, ref bPotionSelected);
		}
	}

	/// <summary>
	/// Here the tutorial hook fires before the pairing call, while in the potion case it fires
	/// after.
	/// </summary>
	private void OnCustomerAmuletUp(ButtonShared b)
	{
		if (bAmuletSelected)
		{
			AreaButton ab = b as AreaButton;

			if(tutorialPairAmuletCustomer != null)
			{
				tutorialPairAmuletCustomer();
			}
			
			if(onPairAmuletWithCustomer != null)
				onPairAmuletWithCustomer(selectedAmulet, ab.GetIndexOfCurrentButton());

			SafeProcessUnselect(ref currentAmulet, ref bAmuletSelected);
		}
	}

	/// <summary>
	/// Passes the current desk slot's money to onGetMoney. No pick is needed, and none is changed.
	/// </summary>
	private void OnMoneyUp(ButtonShared b)
	{		
		if(tutorialMoneyUP != null)
		{
			tutorialMoneyUP();
		}

		int gold = currentDeskSlot.GetMoney();

		if(onGetMoney != null)
		{
			onGetMoney(gold);
		}
	}

	/// <summary>
	/// Maps the raw spice index onto five fixed spice kinds by skipping empty slots, in the order
	/// mushrooms, roots, monsters, big powder, small powder. A burned base skips both the pairing
	/// and the meter refresh, but both picks are cleared either way.
	/// </summary>
	private void PutSpiceToPotion()
	{
		if (currentOwen.potion.currentBottle.potionBase != EPotionBase.BURNED)
		{
			CBarItemsData barItemsData = CProfileManager.Instance().CurrentProfile().barItemsData;

			// For example, if mushrooms are empty and the rest are filled, raw index 1 becomes 2
			// at the first check, the later checks leave it alone, and the monster spice is
			// applied.
			int spiceIndex = selectedSpice;

			if (barItemsData.spiceSlot_Mu == ESpice_Mushrooms.NONE && spiceIndex >= 0)
			{
				spiceIndex++;
			}

			if (barItemsData.spiceSlot_Ro == ESpice_Roots.NONE && spiceIndex >= 1)
			{
				spiceIndex++;
			}

			if (barItemsData.spiceSlot_Mo == ESpice_Monsters.NONE && spiceIndex >= 2)
			{
				spiceIndex++;
			}

			if (barItemsData.spiceSlot_BP == ESpice_BigPowder.NONE && spiceIndex >= 3)
			{
				spiceIndex++;
			}

			if (barItemsData.spiceSlot_SP == ESpice_SmallPowder.NONE && spiceIndex >= 4)
			{
				spiceIndex++;
			}

			switch (spiceIndex)
			{
			case 0:
				onPairPotionWithMushroom(currentOwen, barItemsData.spiceSlot_Mu);
				break;
			case 1:
				onPairPotionWithRoot(currentOwen, barItemsData.spiceSlot_Ro);

				if(tutorialPairSpicePotion != null)
				{
					tutorialPairSpicePotion();
				}
				break;
			case 2:
				onPairPotionWithMonster(currentOwen, barItemsData.spiceSlot_Mo);
				break;
			case 3:
				onPairPotionWithBSpice(currentOwen, barItemsData.spiceSlot_BP);
				break;
			case 4:
				onPairPotionWithSSpice(currentOwen, barItemsData.spiceSlot_SP);
				break;
			}

			// This runs even when the shifted index matched no case.
			currentOwen.RefreshMeter();
		}

		ProcessUnselect(ref currentPotion, ref bPotionSelected);
		ProcessUnselect(ref currentSpice, ref bSpiceSelected);
	}

	/// <summary>
	/// Applying the decoration the potion already wears removes it instead, so the same decoration
	/// button toggles it on and off.
	/// </summary>
	private void PutDecorationToPotion()
	{
		EDecoration potionDecoration = currentOwen.GetCurrentPotionController().GetDecoration();

		if (potionDecoration == selectedDecoration)
		{
			onPairPotionAndDecorationToRemove(currentOwen);
		}
		else
		{
			onPairPotionAndDecoration(currentOwen, selectedDecoration);
		}

		if(tutorialPairDecorPotion != null)
		{
			tutorialPairDecorPotion();
		}

		SafeProcessUnselect(ref currentDecoration, ref bDecorSelected);
		SafeProcessUnselect(ref currentPotion, ref bPotionSelected);
	}

	#region delegate definitions
	/// <summary>
	/// Signatures of the pairing events raised by the release handlers. Each spice kind has its own
	/// delegate, which carries that kind's enum value.
	/// </summary>
	public delegate void OnPairPotionWithBSpiceDelegate(OwenSlotController ow, ESpice_BigPowder s);

	public delegate void OnPairPotionWithSSpiceDelegate(OwenSlotController ow, ESpice_SmallPowder s);

	public delegate void OnPairPotionWithMonsterDelegate(OwenSlotController ow, ESpice_Monsters s);

	public delegate void OnPairPotionWithRootsDelegate(OwenSlotController ow, ESpice_Roots s);

	public delegate void OnPairPotionWithMushroomDelegate(OwenSlotController ow, ESpice_Mushrooms s);

	public delegate void OnPairPotionWithTrashDelegate(OwenSlotController ow);

	public delegate void OnPairPotionAndDecorationDelegate(OwenSlotController ow, EDecoration decor);

	public delegate void OnPairPotionAndDecorationToRemoveDelegate(OwenSlotController ow);

	public delegate void OnPairPotionWithCustomerDelegate(OwenSlotController owen, int slot);

	public delegate void OnPairAmuletWithCustomerDelegate(EAmulet a, int slot);

	public delegate void OnGetMoneyDelegate(int money);

	public delegate void OnPairBottleAndBaseAtOwenDelegate(BottleSlotController con, EPotionBase bp, Transform slot);
	#endregion

	#region callbacks and delegates
	/// <summary>
	/// Public multicast fields filled in InitButtons. Because they are public, other code can add
	/// handlers as well.
	/// </summary>
	public OnPairBottleAndBaseAtOwenDelegate		onPairBottleAndBaseAtOwen;
	public OnPairPotionAndDecorationDelegate		onPairPotionAndDecoration;
	public OnPairPotionAndDecorationToRemoveDelegate	onPairPotionAndDecorationToRemove;
	public OnPairPotionWithMushroomDelegate			onPairPotionWithMushroom;
	public OnPairPotionWithRootsDelegate			onPairPotionWithRoot;
	public OnPairPotionWithMonsterDelegate			onPairPotionWithMonster;
	public OnPairPotionWithBSpiceDelegate			onPairPotionWithBSpice;
	public OnPairPotionWithSSpiceDelegate			onPairPotionWithSSpice;
	public OnPairPotionWithTrashDelegate			onPairPotionWithTrash;
	public OnPairPotionWithCustomerDelegate			onPairPotionWithCustomer;
	public OnPairAmuletWithCustomerDelegate			onPairAmuletWithCustomer;
	public OnGetMoneyDelegate						onGetMoney;
	#region custscene events
	// TUTORIAL
	public delegate void TutorialBaseUP();
	public delegate void TutorialBottleUP();
	public delegate void TutorialPairBottleBase();
	public delegate void TutorialPairSpicePotion();
	public delegate void TutorialPairDecorPotion();
	public delegate void TutorialPairPotionCustomer();
	public delegate void TutorialPairAmuletCustomer();
	public delegate void TutorialMoneyUP();
	
	/// <summary>
	/// Optional tutorial hooks. They are null by default and are checked before every call, so play
	/// works without them.
	/// </summary>
	public TutorialBaseUP tutorialBaseUP = null;
	public TutorialBottleUP tutorialBottleUP = null;
	public TutorialPairBottleBase tutorialPairBottleBase = null;
	public TutorialPairSpicePotion tutorialPairSpicePotion = null;
	public TutorialPairDecorPotion tutorialPairDecorPotion = null;
	public TutorialPairPotionCustomer tutorialPairCustomerPotion = null;
	public TutorialPairAmuletCustomer tutorialPairAmuletCustomer = null;
	public TutorialMoneyUP tutorialMoneyUP = null;
	#endregion
	#endregion

	#region changing value functions
	

	/// <summary>
	/// Copies the base stored in the profile slot that matches the hovered index. Bases get no
	/// empty-slot skipping, and an index outside 0 to 5, such as a negative one, leaves
	/// selectedPotionBase unchanged.
	/// </summary>
	private void SetBaseValue(int buttonIndex)
	{
		CBarItemsData barItemsData = CProfileManager.Instance().CurrentProfile().barItemsData;

		switch (buttonIndex)
		{
			case 0:
				selectedPotionBase = barItemsData.baseSlot0;
				break;
			case 1:
				selectedPotionBase = barItemsData.baseSlot1;
				break;
			case 2:
				selectedPotionBase = barItemsData.baseSlot2;
				break;			
			case 3:
				selectedPotionBase = barItemsData.baseSlot3;
				break;
			case 4:
				selectedPotionBase = barItemsData.baseSlot4;
				break;	
			case 5:
				selectedPotionBase = barItemsData.baseSlot5;
				break;			
		}
	}

	/// <summary>
	/// Bottle slot that last showed, or still shows, a base preview. The reference is kept after
	/// the bottle is unpicked so that its colour can still be cleared.
	/// </summary>
	private BottleSlotController currentBottleSlotController;

	/// <summary>
	/// Clears the preview colour but keeps the slot reference.
	/// </summary>
	private void UnselectBottleSlotBase()
	{
		if(currentBottleSlotController != null)
		{			
			currentBottleSlotController.SetBaseColor(EPotionBase.NONE);
		}
	}

	/// <summary>
	/// First clears the previous slot's preview if the hover moved to another slot. It then shows
	/// the selected base in the current slot only when both a base and a bottle are picked, and
	/// clears it otherwise.
	/// </summary>
	private void UpdateBottleSlotBase(BottleSlotController old)
	{		
		if(old != null && old != currentBottleSlotController)
		{
			old.SetBaseColor(EPotionBase.NONE);
		}

		if(currentBottleSlotController != null)
		{
			if(bBaseSelected && bBottleSelected)
			{
				currentBottleSlotController.SetBaseColor(selectedPotionBase);
			}
			else
			{
				currentBottleSlotController.SetBaseColor(EPotionBase.NONE);
			}
		}
	}


	private void SetBottleValue(int buttonIndex)
	{

	}

	/// <summary>
	/// Decoration of the last hovered decoration slot, which PutDecorationToPotion compares with
	/// the potion's current one.
	/// </summary>
	EDecoration selectedDecoration;

	private void SetDecorValue(int buttonIndex)
	{
		CBarItemsData barItemsData = CProfileManager.Instance().CurrentProfile().barItemsData;

		switch (buttonIndex)
		{
			case 0:
				selectedDecoration = barItemsData.decorationSlot0;
				break;
			case 1:
				selectedDecoration = barItemsData.decorationSlot1;
				break;
			case 2:
				selectedDecoration = barItemsData.decorationSlot2;
				break;			
			case 3:
				selectedDecoration = barItemsData.decorationSlot3;
				break;
		}
	}

	private void SetPotionValue(int buttonIndex)
	{
	}

	private OwenSlotController currentOwen = null;

	/// <summary>
	/// Uses the same slot lookup as SetDecorValue. A shifted index outside 0 to 3 keeps the
	/// previous amulet.
	/// </summary>
	private void SetAmuletValue(int buttonIndex)
	{		
		CBarItemsData barItemsData = CProfileManager.Instance().CurrentProfile().barItemsData;

		switch (buttonIndex)
		{
			case 0:
				selectedAmulet = barItemsData.amuletSlot0;
				break;
			case 1:
				selectedAmulet = barItemsData.amuletSlot1;
				break;
			case 2:
				selectedAmulet = barItemsData.amuletSlot2;
				break;			
			case 3:
				selectedAmulet = barItemsData.amuletSlot3;
				break;
		}
	}	

	private void SetSpiceValue(int buttonIndex)
	{
		selectedSpice = buttonIndex;
	}
	#endregion


	#region disable/enable functions

	/// <summary>
	/// Inspector entry that links a selection type to its area. InitButtons indexes these entries
	/// by type in selectionDict.
	/// </summary>
	[Serializable]
	public class SelectionType
	{
		public ESelectionType type;
		public AreaButton	area;
	}

	public List<SelectionType> selectionTypes;

	/// <summary>
	/// Disables every listed area. EndCutsceneMode re-enables all of them, whatever single-area
	/// state had been set before.
	/// </summary>
	public void SetCutsceneMode()
	{
		DisableSelection();
	}

	public void EndCutsceneMode()
	{
		EnableSelection();
	}

	private void DisableSelection()
	{
		foreach (SelectionType type in selectionTypes)
		{
			type.area.isDisabled = true;
		}
	}

	public void EnableSelection()
	{
		foreach (SelectionType type in selectionTypes)
		{
			type.area.isDisabled = false;
		}
	}

	/// <summary>
	/// NONE disables every area. Any other type disables all areas, then re-enables only the one
	/// mapped to it. A type missing from the list throws KeyNotFoundException after everything has
	/// already been disabled.
	/// </summary>
	public void SetSelectionState(ESelectionType type)
	{
		if (type == ESelectionType.NONE)
		{
			foreach (SelectionType selectionType in selectionTypes)
			{
				selectionType.area.isDisabled = true;
			}
			return;
		}

		DisableSelection();
		selectionDict[type].isDisabled = false;
	}

	#region Methods for tutorial
	/// <summary>
	/// Leaves exactly two areas enabled. Passing the same type twice leaves just that one enabled.
	/// </summary>
	public void SetSelectionState(ESelectionType type, ESelectionType type2)
	{
		DisableSelection();

		selectionDict[type].isDisabled = false;
		selectionDict[type2].isDisabled = false;
	}

	/// <summary>
	/// The potion highlight is null exactly when the potion pick flag is false, so this tracks the
	/// pick.
	/// </summary>
	public bool IsPotionSelected()
	{
		if(currentPotion != null)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// This tests the last hovered base rather than only a picked one, because SetBaseValue runs on
	/// every base hover.
	/// </summary>
	public bool IsTutorialBase()
	{
		if(selectedPotionBase == EPotionBase.RED)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns false until an Owen slot has been hovered.
	/// </summary>
	public bool IsTutorialOwenSlotFilled()
	{
		if(currentOwen != null)
		{
			if(currentOwen.owenState != EOwenState.EMPTY)
			{
				return true;
			}

			return false;
		}

		return false;
	}

	/// <summary>
	/// Compares the raw button index, before any empty-slot skipping.
	/// </summary>
	public bool IsTutorialSpice()
	{
		if(selectedSpice == 1)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Becomes true at the first Owen hover and stays true from then on.
	/// </summary>
	public bool IsTutorialPotion()
	{
		if(currentOwen != null)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// currentDeskSlot is null until a desk release has happened, so this and the two queries below
	/// need one first.
	/// </summary>
	public bool IsTutorialCustomerOrder()
	{
		if(currentDeskSlot.state == EDeskState.CUSTOMER_ORDER)
		{
			return true;
		}

		return false;
	}

	public bool IsTutorialAmulet()
	{
		if(selectedAmulet == EAmulet.GARLIC)
		{
			return true;
		}

		return false;
	}

	public bool IsTutorialCustomerAmulet()
	{
		if(currentDeskSlot.state == EDeskState.CUSTOMER_AMULET)
		{
			return true;
		}

		return false;

	}

	public bool IsTutorialCustomerMoney()
	{
		if(currentDeskSlot.state == EDeskState.MONEY)
		{
			return true;
		}

		return false;
	}
	#endregion

	#endregion

	/// <summary>
	/// Maps each selection type to its area. It is filled once in InitButtons and read by
	/// SetSelectionState.
	/// </summary>
	private Dictionary<ESelectionType, AreaButton> selectionDict = new Dictionary<ESelectionType, AreaButton>();

	private bool trashDown;

	DeskSlotController currentDeskSlot;

	// singleton
	private static AreaButtonsController instance;

	/// <summary>
	/// Finds the component in the scene on first use and caches it, returning null if there is
	/// none. Unity's overloaded comparison treats a destroyed cached object as null, which triggers
	/// a fresh search.
	/// </summary>
	public static AreaButtonsController Instance()
	{
		if(instance != null) { return instance; }

		instance = FindObjectOfType(typeof(AreaButtonsController)) as AreaButtonsController;
		return instance;
	}
}
