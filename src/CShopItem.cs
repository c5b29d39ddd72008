using UnityEngine;
/// <summary>
/// Shop item, it contains a local reference to the cbar obejct that this object
/// is connected to.
/// </summary>
public class CShopItem {
	
	public string name;
	public string description;
	public bool   bUnlocked;
	public int    price;
	
	public Texture icon;
	
	private CPotionItem barDataReference;
	
	
	public CShopItem( CPotionItem item ) {
		name = item.name;
		description = item.description;
		price = item.shopValue;
		icon = item.icon;
		bUnlocked = item.bUnlocked;
		barDataReference = item;
	}
	
	/// <summary>
	/// Marks this copy unlocked, then hands the original item to CGameData.
	/// </summary>
	public void Unlock() {
		bUnlocked = true;
		CGameData.Instance().Unlock(barDataReference);
	}
}
