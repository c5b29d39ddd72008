/*
 * Shows one shop entry as unlocked or purchasable and handles buying it. SetItemView must run
 * first, because it stores the item that OnUnlock charges for and unlocks.
 */
using UnityEngine;

public class ShopItemController : MonoBehaviour {
	public ButtonShared button;
	public Transform BG_on;
	public Transform BG_off;
	public Transform description_on;

	public TextMesh price;
	public TextMesh description;
	public Renderer image;

	private TextWrapper wraper;

	private CShopItem shopItem;
	// Use this for initialization
	void Awake () {
		wraper = description.GetComponent<TextWrapper>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetItemView(CShopItem item)
	{
		shopItem = item;
		// An unlocked item loses its buy button. A locked one routes button clicks to OnUnlock.
		if (item.bUnlocked)
		{
			BG_off.gameObject.SetActiveRecursively(false);
			button.gameObject.SetActiveRecursively(false);
		} else {
			BG_on.gameObject.SetActiveRecursively(false);
			button.OnButtonClicked = OnUnlock;
		}
		description_on.gameObject.SetActiveRecursively(true);
		price.text = item.price.ToString();
		wraper.SetAndWrapText(item.description);
		image.material.mainTexture = item.icon;
	}

	public void OnUnlock(ButtonShared b)
	{
		if (PurchaseValidator.CheckIfEnoughMoney(shopItem.price))
		{
			PurchaseValidator.PayInGame(shopItem.price);
			// The handler is detached before the item unlocks, so a second click cannot charge
			// again. The profile is saved after the money and the unlock both change.
			button.OnButtonClicked = null;
			BG_off.gameObject.SetActiveRecursively(false);
			description_on.gameObject.SetActiveRecursively(true);
			BG_on.gameObject.SetActiveRecursively(true);
			button.gameObject.SetActiveRecursively(false);
			shopItem.Unlock();
			CProfileManager.Instance().Save();
		} else {
			Debug.Log("DIALOG NIMAKASY");
		}
	}
}
