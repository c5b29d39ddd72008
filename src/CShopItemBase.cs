using UnityEngine;

/// <summary>
/// Serializable so shop entries can be set up in the inspector; only the type field that matches
/// shopItemType is read, and spice items use whichever spice field is not NONE.
/// </summary>
[System.Serializable]
public class CShopItemBase
{
	public string name;
	public EShopItem shopItemType;
	public GameObject templateGameObject;
	public bool currencyRealMoney;
	public int currencyValue;	
	public string inappID;
	public string inappIDAndroid;
	
	public EBootle bottleType;
	public EAmulet amuletType;
	public ESpice_BigPowder spiceBigPowder;
	public ESpice_Monsters spiceMonsters;
	public ESpice_Mushrooms spiceMushrooms;
	public ESpice_Roots spiceRoots;
	public ESpice_SmallPowder spiceSmallPowder;
	public EDecoration decorationType;
	public EPetType petType;
	public EHelperType helperType;
	public EMoney money;
	public EBurner burnerType;
	public EUnlocker unlockType;
}
