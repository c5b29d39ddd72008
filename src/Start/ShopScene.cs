using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// 04_Shop: the camera, the window system (the confirmation box and the shop message box) and
	/// ShopController with its children. ShopController places the category bar itself (two rows
	/// at the top: CategoryBar in front at z -2); the labels it makes go in three rows under it
	/// (the standard labels 8.6 wide at x 0, the spice upgrade labels in five columns of three
	/// tiers). The coins and Restore sit at the right of the second row; the scroll bar (hidden by
	/// the shop) at the right edge; the backgrounds behind everything.
	/// </summary>
	public static void Shop()
	{
		MainCamera();
		GuiRoot();

		GameObject go = Node("ShopController", null, Vector3.zero);
		Transform t = go.transform;

		// The quit button lies 1.12 right of 05_CategoryOther: the bar's buttons are 1.1 wide.
		Transform bar = Node("CategoryBar", t, new Vector3(0f, 0f, -2f)).transform;
		Vector3 size = new Vector3(1.1f, 0.6f, 0.1f);
		string[] categories = { "01_CategoryBottles", "02_CategoryDecorations", "03_CategoryAmulets", "04_CategorySpices", "05_CategoryOther", "07_CategoryEpisodes", "08_CategoryMoney" };
		foreach (string name in categories)
		{
			Checkbox checkbox = Button<Checkbox>(name, bar, Vector3.zero, size);
			ShopSelectedMark(checkbox.transform, new Vector3(-0.45f, 0f, -0.01f));
		}
		Button<ButtonShared>("06_ButtonQuit", bar, Vector3.zero, size).SetButtonTitle(LocKit.Get("MUI_TEXT_BUTTON_LABEL_QUIT"));

		Transform scrollBar = Node("ScrollBar", t, new Vector3(4.85f, -0.5f, -2f)).transform;
		GameObject scroll = Sprite("Scroll", scrollBar, Vector3.zero).gameObject;
		scroll.AddComponent<BoxCollider>().size = new Vector3(0.3f, 4f, 0.1f);
		Sprite("Thumb", scroll.transform, new Vector3(0f, 2f, -0.01f));
		scroll.AddComponent<UISlider>();
		Transform buttons = Node("Buttons", scrollBar, Vector3.zero).transform;
		Button<ButtonShared>("ButtonUp", buttons, new Vector3(0f, 2.4f, 0f), new Vector3(0.4f, 0.4f, 0.1f));
		Button<ButtonShared>("ButtonDown", buttons, new Vector3(0f, -2.4f, 0f), new Vector3(0.4f, 0.4f, 0.1f));

		Transform money = Node("MoneyCounter", t, new Vector3(1.9f, 2.45f, -2f)).transform;
		Sprite("Coin", money, new Vector3(-0.8f, 0f, 0f));
		Text("MoneyLabel", money, Vector3.zero, string.Empty);
		Button<ButtonShared>("RestoreButton", t, new Vector3(3.8f, 2.45f, -2f), new Vector3(1.5f, 0.6f, 0.1f));

		Sprite("Background_iPad", t, new Vector3(0f, 0f, 5f));
		Sprite("Background_iPad2", t, new Vector3(0f, 0f, 4.9f));

		ShopController shop = go.AddComponent<ShopController>();
		shop.templateStandardLabel = ShopStandardLabel();
		shop.templateUpgradeLabel = ShopUpgradeLabel();

		// Resources/Data/shop.json holds the 13 item lists, named as ShopController's fields.
		ReadData("Data/shop", shop);
		foreach (FieldInfo field in typeof(ShopController).GetFields())
			if (field.FieldType == typeof(List<CShopItemBase>))
				ShopItems((List<CShopItemBase>)field.GetValue(shop));
	}

	/// <summary>A checkbox's tick (Checkbox shows its child "Selected" while selected): a text, so that it shows on screen without art.</summary>
	static void ShopSelectedMark(Transform checkbox, Vector3 localPosition)
	{
		Text("Selected", checkbox, localPosition, "\u2713");
	}

	/// <summary>
	/// Gives every item its picture (templateGameObject, shown on the label's PrefabAnchor): a
	/// prefab named after the item with its icon (a blank placeholder, Resources "ShopIcons/NAME").
	/// A spice's picture carries its name too: the upgrade label has no text of its own. An
	/// episode unlocker's picture has the children Locked and Unlocked that the label switches.
	/// </summary>
	static void ShopItems(List<CShopItemBase> items)
	{
		foreach (CShopItemBase item in items)
		{
			item.templateGameObject = Resources.Prefab(null, delegate
			{
				GameObject picture = Node(item.name, null, Vector3.zero);
				Sprite("Icon", picture.transform, Vector3.zero).sharedMaterial.mainTexture = Resources.Load("ShopIcons/" + item.name, typeof(Texture2D)) as Texture2D;
				if (item.shopItemType == EShopItem.ESI_Spice)
				{
					Text("Caption", picture.transform, new Vector3(0f, 0.3f, -0.01f), LocKit.Get(item.name));
				}
				if (item.shopItemType == EShopItem.ESI_Unlocker)
				{
					Sprite("Locked", picture.transform, new Vector3(0f, 0f, -0.01f));
					Sprite("Unlocked", picture.transform, new Vector3(0f, 0f, -0.01f));
				}
				return picture;
			});
		}
	}

	/// <summary>
	/// One shop row (8.6 x 1.6): the pet checkbox at the left, the thumbnail (picture, owned or
	/// not background, buy button under the picture), then the description with the price and
	/// the real-money mark.
	/// </summary>
	static CShopStandardLabel ShopStandardLabel()
	{
		return Resources.Prefab(null, delegate
		{
			GameObject label = Node("CShopStandardLabel", null, Vector3.zero);
			Transform t = label.transform;
			Checkbox checkbox = Button<Checkbox>("Checkbox", t, new Vector3(-3.9f, 0f, -0.1f), new Vector3(0.6f, 0.6f, 0.1f));
			ShopSelectedMark(checkbox.transform, new Vector3(0f, 0f, -0.01f));

			Transform thumbnail = Node("Thumbnail", t, new Vector3(-2.5f, 0f, 0f)).transform;
			Sprite("BackgroundOn", thumbnail, new Vector3(0f, 0f, 0.05f));
			Sprite("BackgroundOff", thumbnail, new Vector3(0f, 0f, 0.05f));
			Node("PrefabAnchor", thumbnail, new Vector3(0f, 0.2f, -0.05f));
			Button<ButtonShared>("ButtonBuy", thumbnail, new Vector3(0f, -0.5f, -0.1f), new Vector3(1.4f, 0.5f, 0.1f));

			Transform description = Node("Description", t, new Vector3(1.4f, 0f, 0f)).transform;
			Text("DescriptionLabel", description, new Vector3(0f, 0.3f, -0.1f), string.Empty).gameObject.AddComponent<TextWrapper>().size = new Vector2(540f, 60f);
			Text("ItemCostLabel", description, new Vector3(0.4f, -0.45f, -0.1f), string.Empty).gameObject.AddComponent<TextWrapper>().size = new Vector2(200f, 20f);
			Checkbox currency = Button<Checkbox>("CurrencyCheckbox", description, new Vector3(-0.6f, -0.45f, -0.1f), new Vector3(0.4f, 0.4f, 0.1f));
			Sprite("Selected", currency.transform, new Vector3(0f, 0f, -0.01f));
			return label.AddComponent<CShopStandardLabel>().gameObject;
		}).GetComponent<CShopStandardLabel>();
	}

	/// <summary>One spice tier (1.8 x 1.6): its picture, owned or not background, buy button, and the arrow to the next tier below.</summary>
	static CShopUpgradeLabel ShopUpgradeLabel()
	{
		return Resources.Prefab(null, delegate
		{
			GameObject label = Node("CShopUpgradeLabel", null, Vector3.zero);
			Transform t = label.transform;
			Sprite("BackgroundOn", t, new Vector3(0f, 0f, 0.05f));
			Sprite("BackgroundOff", t, new Vector3(0f, 0f, 0.05f));
			Node("PrefabAnchor", t, new Vector3(0f, 0.25f, -0.05f));
			Button<ButtonShared>("ButtonBuy", t, new Vector3(0f, -0.45f, -0.1f), new Vector3(1.4f, 0.45f, 0.1f));
			Transform arrow = Node("ArrowAnchor", t, new Vector3(0f, -0.85f, 0f)).transform;
			Sprite("ArrowOn", arrow, Vector3.zero);
			Sprite("ArrowOff", arrow, Vector3.zero);
			return label.AddComponent<CShopUpgradeLabel>().gameObject;
		}).GetComponent<CShopUpgradeLabel>();
	}
}
