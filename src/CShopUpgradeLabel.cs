/*
 * Shows one spice upgrade level in the shop. SetShopItem spawns the item's preview, picks the
 * spice family whose field is not NONE, and hands Setup two levels: the one the profile holds in
 * that family's slot and the one the item offers. Setup turns those two numbers into the
 * background, buy button and arrow state, and the buy button passes its clicks on with the current
 * item.
 */
using UnityEngine;

public class CShopUpgradeLabel : MonoBehaviour
{
	Transform arrowOff;
	Transform arrowOn;
	Transform backgroundOn;
	Transform backgroundOff;
	ButtonShared buttonBuy;
	Transform prefabAnchor;
	
	public delegate void ButtonBuyClickedDelegate(CShopUpgradeLabel label, CShopItemBase item);
	public ButtonBuyClickedDelegate OnButtonBuyClicked;

	CShopItemBase currentItemBase;
	GameObject spawnedItem;
		
	void Awake()
	{		
		arrowOn = transform.FindChild("ArrowAnchor/ArrowOn");
		arrowOff = transform.FindChild("ArrowAnchor/ArrowOff");
		
		backgroundOn = transform.FindChild("BackgroundOn");
		backgroundOff = transform.FindChild("BackgroundOff");
		
		buttonBuy = transform.FindChild("ButtonBuy").GetComponent<ButtonShared>();
		buttonBuy.transform.localScale = ResolutionManager.Instance().menuMain_dialogScale;
		
		prefabAnchor = transform.FindChild("PrefabAnchor");
	}
	
	void Start()
	{
		buttonBuy.OnButtonClicked += OnButtonBuyClickedInternal;
	}
	
	void Update()
	{
		
	}
	
	public void SetShopItem(CShopItemBase itemBase)
	{
		// Replaces any earlier preview; the template must be set, since it is instantiated without
		// a check.
		if(spawnedItem != null){Destroy(spawnedItem);}
		
		GameObject o = Instantiate(itemBase.templateGameObject) as GameObject;
		o.transform.parent = prefabAnchor;
		o.transform.localPosition = Vector3.zero;
		o.transform.localScale = Vector3.one;
		
		spawnedItem = o;
			
		currentItemBase = itemBase;
		CBarItemsData barItemsData = CProfileManager.Instance().CurrentProfile().barItemsData;

		// Both stay 0 when no spice field is set, which Setup treats as a level already reached
		// with nothing to buy.
		int current = 0;
		int asked = 0;
			
		if (itemBase.spiceMushrooms != ESpice_Mushrooms.NONE)
		{
			current = (int)barItemsData.spiceSlot_Mu;
			asked = (int)itemBase.spiceMushrooms;
		}
		else if (itemBase.spiceRoots != ESpice_Roots.NONE)
		{
			current = (int)barItemsData.spiceSlot_Ro;
			asked = (int)itemBase.spiceRoots;
		}
		else if (itemBase.spiceMonsters != ESpice_Monsters.NONE)
		{
			current = (int)barItemsData.spiceSlot_Mo;
			asked = (int)itemBase.spiceMonsters;
		}
		else if (itemBase.spiceBigPowder != ESpice_BigPowder.NONE)
		{
			current = (int)barItemsData.spiceSlot_BP;
			asked = (int)itemBase.spiceBigPowder;
		}
		else if (itemBase.spiceSmallPowder != ESpice_SmallPowder.NONE)
		{
			current = (int)barItemsData.spiceSlot_SP;
			asked = (int)itemBase.spiceSmallPowder;
		}
			
		Setup(current,asked); 
	}
	
	void Setup(int current, int asked)
	{
		// Example: current 1 and asked 2 give the off background, an enabled BUY button and no
		// arrow; current 2 and asked 2 give the on background, a disabled button and ArrowOff;
		// current 3 and asked 2 show ArrowOn.
		bool enoughSlotLevel = current >= asked;
		
		backgroundOff.gameObject.SetActiveRecursively(!enoughSlotLevel);
		backgroundOn.gameObject.SetActiveRecursively(enoughSlotLevel);
		
		// Buying is allowed only for the level directly after the owned one, so levels cannot be
		// skipped.
		bool upgradeExistingItem = current == (asked - 1);
		buttonBuy.SetButtonDisabled(!upgradeExistingItem);
		if (!upgradeExistingItem)
		{
			buttonBuy.SetButtonTitle(string.Empty);
		}
		else
		{
			buttonBuy.SetButtonTitle("BUY");
		}
		
		if (current > asked)
		{
			arrowOn.gameObject.SetActiveRecursively(true);
			arrowOff.gameObject.SetActiveRecursively(false);
		}
		else if (current == asked)
		{
			arrowOn.gameObject.SetActiveRecursively(false);
			arrowOff.gameObject.SetActiveRecursively(true);
		}
		else
		{
			arrowOn.gameObject.SetActiveRecursively(false);
			arrowOff.gameObject.SetActiveRecursively(false);
		}
		
		// Level 3 never shows an arrow, overriding the choice made above.
		if (asked == 3)
		{
			arrowOn.gameObject.SetActiveRecursively(false);
			arrowOff.gameObject.SetActiveRecursively(false);
		}

	}
	
	void HideArrow()
	{
		arrowOn.gameObject.SetActiveRecursively(false);
		arrowOff.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Shows the owned background when true and the locked one when false.
	/// </summary>
	void Unlock(bool unlock)
	{
		backgroundOn.gameObject.SetActiveRecursively(unlock);
		backgroundOff.gameObject.SetActiveRecursively(!unlock);
	}
	
	void OnButtonBuyClickedInternal(ButtonShared button)
	{
		if (OnButtonBuyClicked != null)
			OnButtonBuyClicked(this, currentItemBase);
	}
	
	public CShopItemBase GetBase()
	{
		return currentItemBase;
	}
}
