/*
 * Opens the shop and the two buy scenes for a fresh profile and buys through taps on the labels'
 * buttons. Labels are found by the item name of their base, and a buy button's collider tells
 * whether the item can still be bought. Coin purchases are checked on the profile's live bar data
 * and again in the saved profile. Real-money items go through the billing manager, whose purchases
 * come back cancelled unless a test raises a success itself. Each tap also asserts that the engine
 * recorded no exception.
 */
using UnityEngine;
using Xunit;

/// <summary>The shop (04_Shop) and the buy screens (BuyController, BuyScreen), through the player's touches.</summary>
public class ShopTests
{
	/// <summary>
	/// The product id a confirmed purchase of the bear pet comes back with.
	/// </summary>
	const string BearId = "shop_pet_bear";

	/// <summary>A fresh save with one profile holding that many coins (a new profile has none).</summary>
	static CBarItemsData NewProfile(int coins)
	{
		// Returns the live bar data, so later asserts see changes before any save, while
		// Harness.Saved reads what was stored.
		CBarItemsData bar = Harness.NewProfile().barItemsData;
		bar.money = coins;
		CProfileManager.Instance().Save();
		return bar;
	}

	/// <summary>The label (standard or spice tier) that shows that item.</summary>
	static Transform Label(string item)
	{
		// Both label kinds are searched; an item shown by neither throws ArgumentException.
		foreach (CShopStandardLabel label in Object.FindObjectsOfType(typeof(CShopStandardLabel)))
			if (label.GetBase().name == item)
				return label.transform;
		foreach (CShopUpgradeLabel label in Object.FindObjectsOfType(typeof(CShopUpgradeLabel)))
			if (label.GetBase().name == item)
				return label.transform;
		throw new System.ArgumentException("no label shows " + item);
	}

	static Transform BuyButton(string item)
	{
		Transform label = Label(item);
		// Transform.Find gives null when there is no such child, so a label without a thumbnail
		// falls back to its own ButtonBuy.
		Transform button = label.Find("Thumbnail/ButtonBuy");
		return button != null ? button : label.Find("ButtonBuy");
	}

	/// <summary>The player's tap on that object.</summary>
	static void Tap(Transform target)
	{
		Player.Tap(target.gameObject);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void AnUpgradeBoughtWithCoinsIsPaidUnlockedAndSaved()
	{
		CBarItemsData bar = NewProfile(1000);
		Player.Start("04_Shop");

		Tap(BuyButton("SHOP_ITEM_BOTTLE_MONEY"));
		Assert.Contains("Money bottle: its potions fetch more coins. COST: 600", Harness.Screen());
		Harness.Do("tap ButtonOk");

		// 1000 coins less the price of 600 leaves 400.
		Assert.Equal(400, bar.money);
		Assert.True(bar.IsBottle(EBootle.MONEY));
		Assert.Contains("MoneyLabel: 400", Harness.Screen());
		// An owned upgrade can no longer be bought.
		Assert.False(BuyButton("SHOP_ITEM_BOTTLE_MONEY").collider.enabled);
		Assert.Equal(400, Harness.Saved().CurrentProfile().barItemsData.money);
		Assert.Equal(EBootle.MONEY, Harness.Saved().CurrentProfile().barItemsData.bottleSlot1);
	}

	[Fact]
	public void TooFewCoinsAreRefusedAndCancelChangesNothing()
	{
		CBarItemsData bar = NewProfile(599);
		Player.Start("04_Shop");

		Tap(BuyButton("SHOP_ITEM_BOTTLE_MONEY"));
		Assert.Contains("You do not have enough coins for this. COST: 600", Harness.Screen());
		// The refusal box offers only Ok.
		Assert.False(Harness.Find<ButtonShared>("GUIWindowMessageBox(Clone)/ButtonCancel").collider.enabled);
		Harness.Do("tap ButtonOk");
		Assert.Equal(599, bar.money);
		Assert.False(bar.IsBottle(EBootle.MONEY));

		// Exactly the price is enough; Cancel still buys nothing.
		bar.money = 600;
		Tap(BuyButton("SHOP_ITEM_BOTTLE_MONEY"));
		Assert.Contains("Money bottle: its potions fetch more coins. COST: 600", Harness.Screen());
		Harness.Do("tap ButtonCancel");
		Assert.Equal(600, bar.money);
		Assert.False(bar.IsBottle(EBootle.MONEY));
		// The 600 set above was never saved, so the stored profile still has 599.
		Assert.Equal(599, Harness.Saved().CurrentProfile().barItemsData.money);
	}

	[Fact]
	public void OnlyTheNextSpiceTierCanBeBought()
	{
		CBarItemsData bar = NewProfile(5000);
		Player.Start("04_Shop");
		Harness.Do("tap 04_CategorySpices");

		// A new profile has tier 1 of mushrooms and roots, no other spice.
		Assert.False(BuyButton("SHOP_ITEM_SPICE_MUSHROOMS_1").collider.enabled);
		Assert.True(BuyButton("SHOP_ITEM_SPICE_MUSHROOMS_2").collider.enabled);
		Assert.False(BuyButton("SHOP_ITEM_SPICE_MUSHROOMS_3").collider.enabled);
		Assert.True(BuyButton("SHOP_ITEM_SPICE_MONSTERS_1").collider.enabled);
		Assert.False(BuyButton("SHOP_ITEM_SPICE_MONSTERS_2").collider.enabled);

		// Tier 3 would skip tier 2, so the tap opens no price dialog and buys nothing.
		Tap(BuyButton("SHOP_ITEM_SPICE_MONSTERS_3"));
		Assert.DoesNotContain("COST", Harness.Screen());
		Assert.Equal(ESpice_Monsters.NONE, bar.spiceSlot_Mo);

		Tap(BuyButton("SHOP_ITEM_SPICE_MUSHROOMS_2"));
		Harness.Do("tap ButtonOk");
		Assert.Equal(ESpice_Mushrooms.MUSHROOMS_2, bar.spiceSlot_Mu);
		// 5000 coins down to 4300 shows that tier 2 of mushrooms costs 700.
		Assert.Equal(4300, bar.money);
		Assert.False(BuyButton("SHOP_ITEM_SPICE_MUSHROOMS_2").collider.enabled);
		// Owning tier 2 makes tier 3 the next one to buy.
		Assert.True(BuyButton("SHOP_ITEM_SPICE_MUSHROOMS_3").collider.enabled);
	}

	// The lists longer than the screen scroll with a drag that begins on no button.
	[Fact]
	public void ADragOnNoButtonScrollsTheOtherList()
	{
		NewProfile(0);
		Player.Start("04_Shop");
		Harness.Do("tap 05_CategoryOther");
		Assert.DoesNotContain("Candles:", Harness.Screen());
		// The drag starts on the background, not on a button, and moves the list far enough that
		// the candles label comes on screen.
		Harness.Do("drag Background_iPad 05_CategoryOther", "wait 2");
		Assert.Contains("Candles:", Harness.Screen());
	}

	[Fact]
	public void TheActivePetIsChosenAmongTheOwnedPets()
	{
		CBarItemsData bar = NewProfile(0);
		CProfileManager.Instance().UnlockPet(EPetType.BEAR);
		Player.Start("04_Shop");
		Harness.Do("tap 05_CategoryOther");

		// The doll is not owned, so its checkbox changes nothing.
		Tap(Label("SHOP_ITEM_PET_DOLL").Find("Checkbox"));
		Assert.Equal(EPetType.NONE, bar.currentPet);
		Tap(Label("SHOP_ITEM_PET_BEAR").Find("Checkbox"));
		Assert.Equal(EPetType.BEAR, bar.currentPet);
		Assert.True(Label("SHOP_ITEM_PET_BEAR").Find("Checkbox/Selected").gameObject.active);

		CProfileManager.Instance().UnlockPet(EPetType.DOLL);
		// The round trip through another category lets the labels show the doll now unlocked.
		Harness.Do("tap 01_CategoryBottles", "tap 05_CategoryOther");
		Tap(Label("SHOP_ITEM_PET_DOLL").Find("Checkbox"));
		Assert.Equal(EPetType.DOLL, bar.currentPet);
		Assert.False(Label("SHOP_ITEM_PET_BEAR").Find("Checkbox/Selected").gameObject.active);
		// Tapping the chosen pet again leaves no pet chosen.
		Tap(Label("SHOP_ITEM_PET_DOLL").Find("Checkbox"));
		Assert.Equal(EPetType.NONE, bar.currentPet);
	}

	[Fact]
	public void RealMoneyItemsAndRestoreGrantNothingUnpaid_QuitAsksForTheMap()
	{
		CBarItemsData bar = NewProfile(100);
		Player.Start("04_Shop");

		Harness.Do("tap 08_CategoryMoney");
		Tap(BuyButton("SHOP_ITEM_MONEY_SMALL"));
		Harness.Do("tap 05_CategoryOther");
		Tap(BuyButton("SHOP_ITEM_PET_BEAR"));
		Harness.Do("tap 07_CategoryEpisodes");
		Tap(BuyButton("SHOP_ITEM_UNLOCK_EPISODE_2"));
		// Every billing request here comes back cancelled, so none of them grants anything.
		Harness.Do("tap RestoreButton", "wait 1");

		Assert.Contains("[IAB] purchaseProduct shop_coins_small: cancelled", Harness.Log.ToString());
		Assert.Contains("[IAB] restoreTransactions", Harness.Log.ToString());
		Assert.Equal(100, bar.money);
		Assert.False(CProfileManager.Instance().IsPet(EPetType.BEAR));
		Assert.Equal(EPetType.NONE, bar.currentPet);
		Assert.Equal(0, CProfileManager.Instance().unlocked);
		Assert.True(BuyButton("SHOP_ITEM_UNLOCK_EPISODE_2").collider.enabled);

		Harness.Do("tap 06_ButtonQuit");
		Assert.Equal("02_Map", Application.loadedLevelName);
	}

	[Fact]
	public void APurchaseTheBillingConfirmsIsGrantedAndSaved()
	{
		CBarItemsData bar = NewProfile(100);
		Player.Start("04_Shop");
		Harness.Do("tap 05_CategoryOther");
		Tap(BuyButton("SHOP_ITEM_PET_BEAR"));

		// Raises the billing manager's success for the bear; the frame after lets the shop act on
		// it.
		IABAndroidManager.RaisePurchaseSucceeded(BearId);
		Player.Frames(1);

		Assert.True(CProfileManager.Instance().IsPet(EPetType.BEAR));
		Assert.Equal(EPetType.BEAR, bar.currentPet);
		Assert.Equal(100, bar.money);
		Assert.False(BuyButton("SHOP_ITEM_PET_BEAR").collider.enabled);
		Assert.True(Label("SHOP_ITEM_PET_BEAR").Find("Checkbox").collider.enabled);
		Assert.True(Harness.Saved().bPetBearBought);
	}

	[Fact]
	public void BuyControllerUnlocksNothingUnpaid_BackAndRestoreLeave()
	{
		NewProfile(0);
		Player.Start("BuyController");
		Assert.Contains("Episode 2:", Harness.Screen());

		// Both columns' unlock buttons reach the billing manager and come back cancelled; the
		// scene stays open.
		Harness.Do("tap ColumnRight/ButtonUnlock", "tap ColumnLeft/ButtonUnlock");
		Assert.Matches(@"\[IAB\] purchaseProduct \S+\.shop_episode_2: cancelled", Harness.Log.ToString());
		Assert.Matches(@"\[IAB\] purchaseProduct \S+\.shop_full_version: cancelled", Harness.Log.ToString());
		Assert.Equal(0, CProfileManager.Instance().unlocked);
		Assert.Equal("BuyController", Application.loadedLevelName);

		Harness.Do("tap ButtonBack");
		Assert.Equal("01_MainMenu", Application.loadedLevelName);

		Player.Start("BuyController");
		Harness.Do("tap ButtonRestore", "wait 1");
		Assert.Equal(0, CProfileManager.Instance().unlocked);
		// Restore leaves for the map with nothing unlocked.
		Assert.Equal("02_Map", Application.loadedLevelName);
	}

	[Fact]
	public void BuyScreenBuysAsWritten_BackAndRestore()
	{
		NewProfile(0);
		Player.Start("BuyScreen");

		Harness.Do("tap RestoreButton", "wait 1");
		Assert.Equal("BuyScreen", Application.loadedLevelName);
		Harness.Do("tap BackButton");
		Assert.Equal("01_MainMenu", Application.loadedLevelName);

		Player.Start("BuyScreen");
		Harness.Do("tap BuyButton");
		// BuyButton here sets unlocked to 10 with no billing call and opens the map.
		Assert.Equal(10, CProfileManager.Instance().unlocked);
		Assert.Equal("02_Map", Application.loadedLevelName);
	}
}
