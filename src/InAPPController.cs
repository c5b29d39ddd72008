/*
 * Fills one shop entry from a CInAPP item, setting its price, wrapped description and icon, and
 * binds the buy button to OnUnlock.
 */
using UnityEngine;

public class InAPPController : MonoBehaviour
{
	public EInAPP type;

	public ButtonShared button_buy;

	public TextMesh price;

	public TextMesh description;

	public Renderer image;

	private TextWrapper wraper;

	private CInAPP shopItem;

	private void Awake()
	{
		this.wraper = this.description.GetComponent<TextWrapper>();
	}

	public void SetItemView(CInAPP item)
	{
		this.shopItem = item;
		this.button_buy.OnButtonClicked = new ButtonShared.OnButtonClickedDelegate(this.OnUnlock);
		this.price.text = item.shopValue.ToString();
		this.wraper.SetAndWrapText(item.description);
		// Reading Renderer.material gives this renderer its own material instance, so the icon
		// does not change other users of the material.
		this.image.material.mainTexture = item.icon;
	}

	public void OnUnlock(ButtonShared b)
	{
		MonoBehaviour.print("unlocked");
	}
}
