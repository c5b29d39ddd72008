/*
 * Drives one row of the shop list. SetShopItem fills in the description, price, buy button,
 * ownership background, selection checkbox and a spawned preview for a CShopItemBase. The buy
 * button and checkbox pass their clicks on through OnButtonBuyClicked and OnCheckboxDidClicked,
 * together with the item last passed in. Ownership comes from PlayerHasItem, which reads the
 * current profile's bar items, except for unlockers, whose state comes from the profile manager's
 * unlocked counter. Awake must have run before SetShopItem, because every child reference it uses
 * is looked up there by name.
 */
using UnityEngine;

public class CShopStandardLabel : MonoBehaviour
{
	Checkbox checkbox;	
	Checkbox checkboxCurrency;	
	TextWrapper wrapperDescription;
	TextWrapper wrapperCost;
	Transform backgroundOn;
	Transform backgroundOff;
	ButtonShared buttonBuy;
    Transform prefabAnchor;
    GameObject spawnedObject;

	public delegate void ButtonBuyClickedDelegate(CShopStandardLabel label, CShopItemBase item);
	public ButtonBuyClickedDelegate OnButtonBuyClicked;
	public delegate void CheckboxClickedDelegate(CShopStandardLabel label,CShopItemBase item);
	public CheckboxClickedDelegate OnCheckboxDidClicked;

	/// <summary>
	/// Holds the item from the last SetShopItem call; it is passed to both click delegates and
	/// returned by GetBase, and stays null until the first call.
	/// </summary>
	CShopItemBase currentItem;	
		
	void Awake()
	{
		checkbox = transform.FindChild("Checkbox").GetComponent<Checkbox>();
		
		Transform thumbnail = transform.FindChild("Thumbnail");
		Transform description = transform.FindChild("Description");
		
		wrapperDescription = description.FindChild("DescriptionLabel").GetComponent<TextWrapper>();
		float fontSize = ResolutionManager.Instance().gameplay_dialogFontSize;
		wrapperDescription.GetComponent<TextMesh>().characterSize = fontSize;
		// Scales the wrap width inversely to character size (0.1 is the base size), so with
		// fontSize = 0.05 the size doubles and the wrap keeps the same visual width.
		wrapperDescription.size *= 0.1f/fontSize;
		
		wrapperCost = description.FindChild("ItemCostLabel").GetComponent<TextWrapper>();
		wrapperCost.GetComponent<TextMesh>().characterSize = fontSize;
		wrapperCost.size *= 0.1f/fontSize;
		
		checkboxCurrency = description.FindChild("CurrencyCheckbox").GetComponent<Checkbox>();
		
		buttonBuy = thumbnail.FindChild("ButtonBuy").GetComponent<ButtonShared>();
		buttonBuy.transform.localScale = ResolutionManager.Instance().menuMain_dialogScale;
		
		backgroundOn = thumbnail.FindChild("BackgroundOn");
		backgroundOff = thumbnail.FindChild("BackgroundOff");
		
		prefabAnchor = thumbnail.FindChild("PrefabAnchor");
	}
	
	void Start()
	{
		// Subscriptions are made once here, and the handlers read currentItem at click time, so a
		// later SetShopItem changes what they report without resubscribing.
		buttonBuy.OnButtonClicked += OnButtonBuyClickedInternal;
		checkbox.OnButtonClicked += OnCheckboxClicked;
	}
	
	void Update()
	{
		
	}
	
	public void SetShopItem(CShopItemBase itemBase)
	{
		currentItem = itemBase;
		CBarItemsData barItemsData = CProfileManager.Instance().CurrentProfile().barItemsData;
		
		if (itemBase != null)
		{
			bool playerHasItem = PlayerHasItem(itemBase);
			bool gameDoesntProvideUnlocker = false;
						
			wrapperDescription.SetAndWrapText(LocKit.Instance().Get(itemBase.name));						
			
			// Real-money items show the currency checkbox ticked and map currencyValue to a fixed
			// price text: 1 gives 0.99, 2 gives 1.99, and so on up to 4, which gives 3.99; any
			// other value leaves the cost text as it was.
			if(itemBase.currencyRealMoney)
			{
				checkboxCurrency.gameObject.SetActiveRecursively(true);
				wrapperCost.gameObject.SetActiveRecursively(true);
				
				checkboxCurrency.SetCheckboxSelected(itemBase.currencyRealMoney);
				checkboxCurrency.SetButtonDisabled(false);

					{
						 switch (itemBase.currencyValue)
						{
						case 1:
							{	
									wrapperCost.SetAndWrapText("0.99");															
							}
						break;

						case 2:
							wrapperCost.SetAndWrapText("1.99");
						break;

						case 3:
							wrapperCost.SetAndWrapText("2.99");
						break;

						case 4:
							wrapperCost.SetAndWrapText("3.99");
						break;
				   		}
					}
			}
			else
			{
				checkboxCurrency.SetCheckboxSelected(itemBase.currencyRealMoney);
				checkboxCurrency.SetButtonDisabled(false);
								
				// In-game currency shows the raw amount, so a currencyValue of 250 displays as
				// 250.
				wrapperCost.SetAndWrapText(itemBase.currencyValue.ToString());
			}
		
			// Unlockers compare the profile manager's unlocked counter with the enum's integer
			// value: below it the item is unowned and the buy button is disabled, equal to it the
			// item can be bought, and above it the item counts as owned. Example: with unlocked
			// equal to (int)EU_Episode3, that episode is buyable and EU_Episode4 is disabled.
			if(currentItem.shopItemType == EShopItem.ESI_Unlocker)
			{
				switch(currentItem.unlockType)
				{
					case EUnlocker.EU_Episode2:
					case EUnlocker.EU_Episode3:
					case EUnlocker.EU_Episode4:
					case EUnlocker.EU_Episode5:
						if(CProfileManager.Instance().unlocked < (int)(currentItem.unlockType))
						{
							gameDoesntProvideUnlocker = true;
							playerHasItem = false;
						}
						else if(CProfileManager.Instance().unlocked == (int)(currentItem.unlockType))
						{
							gameDoesntProvideUnlocker = false;
							playerHasItem = false;
						}
						else
						{
							playerHasItem = true;
						}
					break;
					
					// The full-game unlocker counts as owned once unlocked reaches 4; below that
					// PlayerHasItem has already returned false for it, so it stays buyable.
					case EUnlocker.EU_FullGame:
						if(CProfileManager.Instance().unlocked >= 4){playerHasItem = true;}
					break;
				}
			}
			
			// Owned items, and unlockers the game does not offer yet, get a disabled buy button
			// with no title.
			if (playerHasItem || gameDoesntProvideUnlocker)
			{
				buttonBuy.SetButtonDisabled(true);
				buttonBuy.SetButtonTitle(string.Empty);
			} 			
			else
			{
				buttonBuy.SetButtonDisabled(false);				
				buttonBuy.SetButtonTitle("BUY");
			}
			
			backgroundOff.gameObject.SetActiveRecursively(!playerHasItem);
			backgroundOn.gameObject.SetActiveRecursively(playerHasItem);
			
			// Only pets use the checkbox: it is enabled once the pet is owned and ticked when it
			// is the profile's current pet; every other type gets a disabled, unticked box.
			switch (itemBase.shopItemType)
			{
			case EShopItem.ESI_Pet:
				if (playerHasItem && barItemsData.currentPet == itemBase.petType)
				{
					SetCheckboxState(true,true);					
				}
				else if (playerHasItem)
				{
					SetCheckboxState(true,false);
				}
				else
				{
					SetCheckboxState(false,false);
				}
			break;
			default:
				SetCheckboxState(false,false);
			break;
			}

			// The previous item's preview is destroyed before a new one is spawned, so a reused
			// label never shows two previews.
			if(spawnedObject)
			{
				Destroy(spawnedObject);
			}
			spawnedObject = null;

			if (itemBase.templateGameObject)
			{ 
				spawnedObject = Instantiate(itemBase.templateGameObject) as GameObject;
				spawnedObject.transform.parent = prefabAnchor;
				spawnedObject.transform.localPosition = Vector3.zero;
				spawnedObject.transform.localScale = Vector3.one;
			}
				
			//UNLOCKERS
			if(currentItem.shopItemType == EShopItem.ESI_Unlocker)
			{
				// Unlockers hide both ownership backgrounds and toggle the spawned template's
				// Locked and Unlocked children instead, so their template must be set and must
				// contain both children.
				backgroundOn.gameObject.SetActiveRecursively(false);
				backgroundOff.gameObject.SetActiveRecursively(false);
				
				spawnedObject.transform.FindChild("Locked").gameObject.SetActiveRecursively(!playerHasItem);
				spawnedObject.transform.FindChild("Unlocked").gameObject.SetActiveRecursively(playerHasItem);
			}
		}
		else
		{
			Debug.Log("NULL");
		}
	}
	
	void SetCheckboxState(bool enabled, bool selected)
	{
		checkbox.SetCheckboxSelected(selected);
		checkbox.SetButtonDisabled(!enabled);
	}
	
	/// <summary>
	/// Looks up ownership in the current profile by item type. Pets are checked on the profile
	/// manager rather than on the bar items, and unlockers and money always report false, leaving
	/// unlockers to SetShopItem's own rule. Types not listed are logged and treated as not owned.
	/// </summary>
	bool PlayerHasItem(CShopItemBase item)
	{
		CBarItemsData barItemsData = CProfileManager.Instance().CurrentProfile().barItemsData;
		switch (item.shopItemType)
		{
		case EShopItem.ESI_Amulet:
			return barItemsData.IsAmulet(item.amuletType);
		case EShopItem.ESI_Bottle:
			return barItemsData.IsBottle(item.bottleType);
		case EShopItem.ESI_Decoration:
			return barItemsData.IsDecoration(item.decorationType);
		case EShopItem.ESI_Helper:
			return barItemsData.IsHelper(item.helperType);
		case EShopItem.ESI_Pet:
			return CProfileManager.Instance().IsPet(item.petType);
		case EShopItem.ESI_Spice:
			// Spice fields are checked in a fixed order; the first one not NONE decides.
			if (item.spiceMushrooms != ESpice_Mushrooms.NONE)
			{
				return barItemsData.IsSpiceMushrooms(item.spiceMushrooms);
			}
			else if (item.spiceRoots != ESpice_Roots.NONE)
			{
				return barItemsData.IsSpiceRoots(item.spiceRoots);
			}
			else if (item.spiceMonsters != ESpice_Monsters.NONE)
			{
				return barItemsData.IsSpiceMonsters(item.spiceMonsters);
			}
			else if (item.spiceBigPowder != ESpice_BigPowder.NONE)
			{				
				return barItemsData.IsSpiceBigPowder(item.spiceBigPowder);
			}
			else if (item.spiceSmallPowder != ESpice_SmallPowder.NONE)
			{
				return barItemsData.IsSpiceSmallPowder(item.spiceSmallPowder);
			}
			return false;
		case EShopItem.ESI_Burner:
			return barItemsData.IsBurner(item.burnerType);
		case EShopItem.ESI_Unlocker:
			return false;
		case EShopItem.ESI_Money:
			return false;
		}
		
		Debug.Log("Unsupported item: "+item.shopItemType);
		return false;
	}
	
	/// <summary>
	/// Passes the shared button click on as this label plus its current item, and does nothing when
	/// no listener is attached.
	/// </summary>
	void OnButtonBuyClickedInternal(ButtonShared button)
	{
		if (OnButtonBuyClicked != null)
			OnButtonBuyClicked(this,currentItem);
	}
	
	void OnCheckboxClicked(ButtonShared checkbox)
	{
		if (OnCheckboxDidClicked != null)
			OnCheckboxDidClicked(this,currentItem);
	}
	
	public CShopItemBase GetBase()
	{
		return currentItem;
	}
}
