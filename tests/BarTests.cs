using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The bar (03_Location): a chapter played, the pause menu, the pet, and the rules a
/// chapter rests on. Each test starts the bar for a new profile at a plain chapter (episode 0,
/// chapter 1: one spice an order, RED or VIOLET, LILY, GARLIC; expert 120 and master 240 coins).
/// </summary>
public class BarTests
{
	const int Expert = 120, Master = 240;

	static LevelController Level { get { return LevelController.Instance(); } }

	/// <summary>The first desk whose customer shows an order, once one does.</summary>
	static int WaitForOrder()
	{
		for (int frame = 0; frame < 300; frame++)
		{
			for (int i = 0; i < 4; i++)
				if (Level.GetDeskSlots()[i].state == EDeskState.CUSTOMER_ORDER)
					return i;
			Player.Frames(1);
		}
		throw new Xunit.Sdk.XunitException("no customer ordered");
	}

	static COrder Order(int desk) { return Level.GetDeskSlots()[desk].customer.GetCustomerOrder(); }

	static OwenSlotController Oven(int oven) { return Harness.Find<OwenSlotController>("Oven" + oven); }

	/// <summary>As the player does: a bottle, the base, the oven; each spice once the potion is uncorked; the decoration.</summary>
	static void Brew(COrder order, EPotionBase potionBase, int oven)
	{
		string o = " Oven" + oven;
		Harness.Do("tap Bottle0", "tap Base" + (int)potionBase, "tap" + o);
		if (order.potionSpice5 != ESpice_Mushrooms.NONE)
			Harness.Do("wait 2.1", "drag Spice0" + o);
		if (order.potionSpice4 != ESpice_Roots.NONE)
			Harness.Do("wait 2.1", "drag Spice1" + o);
		if (order.potionDecoration != EDecoration.NONE)
			Harness.Do("drag Decoration0" + o);
		Harness.Do("wait 2.1");
	}

	// A customer orders, the player brews and serves the potion, gives the amulet and takes
	// the coins, which the info panel shows.
	[Fact]
	public void ServingACustomerEarnsTheCoinsShownOnTheInfoPanel()
	{
		Harness.StartBar(1);
		int desk = WaitForOrder();
		COrder order = Order(desk);
		int price = order.GetPotionValue();
		Brew(order, order.potionBase, 0);
		Harness.Do("drag Oven0 Desk" + desk);
		Assert.Equal(EDeskState.CUSTOMER_DRINK, Level.GetDeskSlots()[desk].state);
		Assert.Equal(EOwenState.EMPTY, Oven(0).owenState);

		Harness.Do("wait 5.5");
		if (order.potionAmulet != EAmulet.NONE)
		{
			Assert.Contains("Desk" + desk + "/Amulets/GARLIC/Label: wants GARLIC", Harness.Screen());
			Harness.Do("drag Amulet0 Desk" + desk);
		}
		Assert.Equal(EDeskState.MONEY, Level.GetDeskSlots()[desk].state);
		Harness.Do("tap Desk" + desk);
		Assert.Equal(EDeskState.EMPTY, Level.GetDeskSlots()[desk].state);
		Assert.Contains("InfoPanel/Panel/Coins: " + price, Harness.Screen());
	}

	// The menu pauses the chapter (a customer waits for ever); Options and back; Restart asks
	// and replays the chapter; Quit asks and goes to the main menu.
	[Fact]
	public void TheMenuPausesAndItsButtonsDoWhatTheirBoxesSay()
	{
		Harness.StartBar(1);
		int desk = WaitForOrder();
		Harness.Do("tap ButtonMenu", "wait 40");
		Assert.True(Level.GetPause());
		Assert.Equal(EDeskState.CUSTOMER_ORDER, Level.GetDeskSlots()[desk].state);
		Harness.Do("tap ButtonOptions");
		Assert.Contains("GUIWindowOptions(Clone)/DialogTitle: Options", Harness.Screen());
		Harness.Do("tap ButtonClose", "tap ButtonResume");
		Assert.False(Level.GetPause());

		LevelController before = Level;
		Harness.Do("tap ButtonMenu", "tap ButtonRestart");
		Assert.Contains("DialogBody: " + LocKit.Get("MUI_TEXTS_DIALOG_SURE_RESTART_BODY"), Harness.Screen());
		Harness.Do("tap ButtonOk");
		Assert.Equal("03_Location", Application.loadedLevelName);
		Assert.NotSame(before, Level);
		Assert.False(Level.GetPause());

		Harness.Do("tap ButtonMenu", "tap ButtonQuit");
		Assert.Contains("DialogBody: " + LocKit.Get("MUI_TEXTS_DIALOG_BODY_QUIT_TO_MENU"), Harness.Screen());
		Collider resume = Harness.Find<GUIWindowInGameMenu>("GUIWindowInGameMenu(Clone)").buttonResume.collider;
		Harness.Do("tap ButtonOk");
		Assert.Equal("01_MainMenu", Application.loadedLevelName);
		// The menu stayed hidden (its buttons off) as the bar was left, as on restart.
		Assert.False(resume.enabled);
	}

	// The pet chosen in the shop sits in the bar and serves a ready potion that
	// matches an order by itself.
	[Fact]
	public void APetChosenInTheShopServesAMatchingPotion()
	{
		Harness.StartBar(1, EPetType.BEAR);
		Assert.NotNull(Harness.Find<Transform>("PetSlot").GetComponentInChildren<PetHelperController>());
		int desk = WaitForOrder();
		Brew(Order(desk), Order(desk).potionBase, 1);
		Assert.Equal(EOwenState.POTION, Oven(1).owenState);
		for (int frame = 0; frame < 450 && Oven(1).owenState == EOwenState.POTION; frame++)
			Player.Frames(1);
		Assert.Equal(EOwenState.EMPTY, Oven(1).owenState);
		Assert.Equal(EDeskState.CUSTOMER_DRINK, Level.GetDeskSlots()[desk].state);
	}

	// A desk whose customer has left keeps that customer's order; the pet serves the potion to
	// the customer who waits with the same order, not to the empty desk before it.
	[Fact]
	public void APetServesTheWaitingCustomerNotAnEmptyDeskWithTheSameOldOrder()
	{
		Harness.StartBar(1, EPetType.BEAR);
		for (int frame = 0; frame < 3000 && !(Level.GetDeskSlots()[2].state == EDeskState.EMPTY
			&& Level.GetDeskSlots()[3].state == EDeskState.CUSTOMER_ORDER && Order(3).EqualsPotion(Order(2))); frame++)
			Player.Frames(1);
		Brew(Order(3), Order(3).potionBase, 1);
		for (int frame = 0; frame < 450 && Oven(1).owenState == EOwenState.POTION; frame++)
			Player.Frames(1);
		Assert.Equal(EDeskState.CUSTOMER_DRINK, Level.GetDeskSlots()[3].state);
	}

	[Fact]
	public void AnOrderMatchesOnlyThePotionWithItsBaseSpicesAndDecoration()
	{
		COrder order = new COrder();
		order.potionBase = EPotionBase.VIOLET;
		order.potionSpice4 = ESpice_Roots.ROOTS_1;
		order.potionDecoration = EDecoration.LILY;
		order.potionAmulet = EAmulet.GARLIC;

		COrder potion = new COrder();
		potion.potionBottle = EBootle.COLD;
		potion.potionBase = EPotionBase.VIOLET;
		potion.potionSpice4 = ESpice_Roots.ROOTS_1;
		potion.potionDecoration = EDecoration.LILY;
		Assert.True(order.EqualsPotion(potion));

		potion.potionBase = EPotionBase.RED;
		Assert.False(order.EqualsPotion(potion));
		potion.potionBase = EPotionBase.VIOLET;
		potion.potionSpice4 = ESpice_Roots.ROOTS_2;
		Assert.False(order.EqualsPotion(potion));
		potion.potionSpice4 = ESpice_Roots.ROOTS_1;
		potion.potionSpice5 = ESpice_Mushrooms.MUSHROOMS_1;
		Assert.False(order.EqualsPotion(potion));
		potion.potionSpice5 = ESpice_Mushrooms.NONE;
		potion.potionDecoration = EDecoration.NONE;
		Assert.False(order.EqualsPotion(potion));
		Assert.False(order.EqualsPotion(null));
	}

	// With the monsters not bought but both powders bought, an order of up to four spices gets as
	// many distinct spices as it draws, so about a quarter of the orders have all four.
	[Fact]
	public void AnOrderGetsDistinctSpicesAlsoPastASpiceNotBought()
	{
		SProfile profile = Harness.StartBar(1);
		profile.barItemsData.spiceSlot_BP = ESpice_BigPowder.POWDER_BIG_1;
		profile.barItemsData.spiceSlot_SP = ESpice_SmallPowder.POWDER_SMALL_1;
		int fourSpices = 0;
		for (int i = 0; i < 200; i++)
		{
			COrder order = OrderGeneratorController.Instance().GetNewOrder(4);
			if (order.potionSpice1 != ESpice_SmallPowder.NONE && order.potionSpice2 != ESpice_BigPowder.NONE
				&& order.potionSpice4 != ESpice_Roots.NONE && order.potionSpice5 != ESpice_Mushrooms.NONE)
				fourSpices++;
		}
		Assert.InRange(fourSpices, 25, 75);
	}

	// With RED on a desk and three bases bought, new orders take the free ones, BLUE as well.
	[Fact]
	public void AnOrderTakesAnyFreeBaseAlsoPastOneInUse()
	{
		SProfile profile = Harness.StartBar(1);
		profile.barItemsData.baseSlot2 = EPotionBase.BLUE;
		Order(WaitForOrder()).potionBase = EPotionBase.RED;
		HashSet<EPotionBase> bases = new HashSet<EPotionBase>();
		for (int i = 0; i < 40; i++)
			bases.Add(OrderGeneratorController.Instance().GetNewOrder(1).potionBase);
		Assert.Equal(new[] { EPotionBase.VIOLET, EPotionBase.BLUE }, bases.OrderBy(b => b));
	}

	// Two more moods while the old icon still shrinks: only the last one's icon shows.
	[Fact]
	public void OnlyTheLastMoodShowsItsIcon()
	{
		Harness.StartBar(1);
		SmileController smile = Level.GetDeskSlots()[3].smile;
		smile.SetMood(ECharacterMoodState.IDLE);
		smile.SetMood(ECharacterMoodState.BORED);
		smile.SetMood(ECharacterMoodState.ANGRY);
		Harness.Do("wait 1");
		Assert.Contains("Desk3/Smile/ANGRY/Label: ANGRY", Harness.Screen());
		Assert.DoesNotContain("Desk3/Smile/BORED", Harness.Screen());
	}

	// The customer refuses a potion with the wrong base, and a right one that is still corked.
	[Fact]
	public void AWrongOrUnreadyPotionIsRefused()
	{
		Harness.StartBar(1);
		int desk = WaitForOrder();
		COrder order = Order(desk);
		Brew(order, order.potionBase == EPotionBase.RED ? EPotionBase.VIOLET : EPotionBase.RED, 0);
		Harness.Do("drag Oven0 Desk" + desk);
		Assert.Equal(EDeskState.CUSTOMER_ORDER, Level.GetDeskSlots()[desk].state);
		Assert.Equal(EOwenState.POTION, Oven(0).owenState);

		Harness.Do("tap Bottle1", "tap Base" + (int)order.potionBase, "tap Oven1", "drag Oven1 Desk" + desk);
		Assert.Equal(EDeskState.CUSTOMER_ORDER, Level.GetDeskSlots()[desk].state);
		Assert.Equal(EOwenState.POTION, Oven(1).owenState);
	}

	// A potion left on the oven past its bottle's limit burns: it takes no spice, can't be served,
	// and the player throws it into the trash.
	[Fact]
	public void APotionLeftPastItsLimitBurnsAndGoesToTheTrash()
	{
		Harness.StartBar(1);
		Harness.Do("tap Bottle0", "tap Base0", "tap Oven0");
		float limit = CGameData.Instance().GetBottle(EBootle.CLASSIC).boilLimit;
		Harness.Do("wait " + (limit - 1f));
		PotionController potion = Oven(0).GetCurrentPotionController();
		Assert.Equal(EPotionBase.RED, potion.currentBottle.potionBase);
		Renderer liquid = potion.potionBase.GetComponentInChildren<Renderer>();
		Color red = liquid.material.color;
		Harness.Do("wait 2");
		Assert.Equal(EPotionBase.BURNED, potion.currentBottle.potionBase);
		// It turns black; the blender's reset brings the colour back.
		Assert.NotEqual(red, liquid.material.color);
		potion.potionBase.GetComponent<ColorBlenderController>().ResetMaterial();
		Assert.Equal(red, liquid.material.color);
		Assert.Contains("Oven0/Potion/Base/Liquid/Label: BURNED", Harness.Screen());
		Assert.False(potion.CanGetPotion());
		Harness.Do("drag Spice1 Oven0");
		Assert.Equal(ESpice_Roots.NONE, potion.currentBottle.potionSpice4);

		Harness.Do("tap Oven0", "tap Trash");
		Assert.Equal(EOwenState.EMPTY, Oven(0).owenState);
		Assert.True(LevelController.sinkUsed);
	}

	// Patience runs out (a potion's brewing time, 18 s for one spice): the customer leaves angry and
	// the desk is free again.
	[Fact]
	public void ACustomerWhoWaitsTooLongLeavesAngry()
	{
		Harness.StartBar(1);
		int desk = WaitForOrder();
		DeskSlotController slot = Level.GetDeskSlots()[desk];
		Harness.Do("wait 16");
		Assert.False(slot.customer.IsFurious());
		Assert.False(LevelController.anyoneAngry);
		Harness.Do("wait 3.5");
		Assert.True(slot.customer.IsFurious());
		Assert.True(LevelController.anyoneAngry);
		Assert.NotEqual(EDeskState.CUSTOMER_ORDER, slot.state);
	}

	/// <summary>Coins earned, then the time is up (debug key P) and the last customers leave.</summary>
	static void EndChapterWith(int coins)
	{
		Level.OnMoneyTaken(coins);
		Harness.Do("key P", "wait 25");
	}

	// At the end, coins at the expert limit win as EXPERT and at the master limit as MASTER: the
	// coins go to the profile, the next chapter is saved with them, and the map is asked for.
	[Theory]
	[InlineData(Expert, "EXPERT")]
	[InlineData(Master, "MASTER")]
	public void TheChapterIsWonAtTheLimitsAndSavedWithTheCoins(int coins, string result)
	{
		SProfile profile = Harness.StartBar(1);
		EndChapterWith(coins);
		Assert.Contains("end result :" + result, Harness.Log.ToString());
		Assert.Equal(coins, profile.barItemsData.money);
		Assert.Equal(2, profile.currentChapter);
		SProfile saved = Harness.Saved().CurrentProfile();
		Assert.Equal(coins, saved.barItemsData.money);
		Assert.Equal(2, saved.currentChapter);
		Assert.Contains("02_Map", Harness.Log.ToString());
	}

	// One coin short of the expert limit loses: nothing is saved, the cat says so and the restart
	// box opens; Ok replays the chapter, Cancel goes to the main menu.
	[Theory]
	[InlineData("ButtonOk", "03_Location")]
	[InlineData("ButtonCancel", "01_MainMenu")]
	public void TheChapterIsLostBelowTheExpertLimit(string button, string scene)
	{
		SProfile profile = Harness.StartBar(1);
		EndChapterWith(Expert - 1);
		Assert.Contains("DialogBody: " + LocKit.Get("MUI_TEXTS_DIALOG_LOST_RESTART"), Harness.Screen());
		Assert.Equal(0, profile.barItemsData.money);
		Assert.Equal(1, profile.currentChapter);
		Harness.Do("tap " + button);
		Assert.Equal(scene, Application.loadedLevelName);
	}

	// The cat cheers when the coins pass the expert goal, and again at the master goal.
	[Fact]
	public void TheCatCheersTheExpertGoalThenTheMasterGoal()
	{
		Harness.StartBar(1);
		Level.OnMoneyTaken(Expert + 1);
		Harness.Do("wait 0.5");
		Assert.Contains("Cat/DialogSlot/DialogBoxCat(Clone)/Text: " + LocKit.Get("TEXTS_ACHIEVE_EXPERT"), Harness.Screen());
		Level.OnMoneyTaken(Master - Expert);
		Harness.Do("wait 0.5");
		Assert.Contains("Cat/DialogSlot/DialogBoxCat(Clone)/Text: " + LocKit.Get("TEXTS_ACHIEVE_MASTER"), Harness.Screen());
	}

	// The cat's cloud, shown again with its line, keeps its edges where they were.
	[Fact]
	public void TheCatsCloudShownAgainKeepsItsShape()
	{
		Harness.StartBar(1);
		Level.OnMoneyTaken(Expert + 1);
		Harness.Do("wait 0.5");
		DialogBoxController[] clouds = Harness.Find<Transform>("Cat/DialogSlot").GetComponentsInChildren<DialogBoxController>();
		DialogBoxController cloud = clouds[clouds.Length - 1];
		Vector3 right = cloud.db_R.localPosition;
		cloud.ShowText(LocKit.Get("TEXTS_ACHIEVE_EXPERT"));
		Assert.Equal(right, cloud.db_R.localPosition);
	}
}
