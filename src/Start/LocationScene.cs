using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 03_Location, the bar. Layout (world units, 100 pixels each; the camera sees x -5.12..5.12,
/// y -3.84..3.84):
///   top: the info panel (coins, clock, open/closed sign) at the left, the door in the middle, the
///   menu button at the right (the tutorial's skip button beside it);
///   Desk0..Desk3 (x -3, -1, 1, 3; y 0.3..2.7): the customers, their order clouds, moods and coins;
///   Amulet0..Amulet3: a column at the right of the desks;
///   Bottle0..Bottle3 (2 x 2 at the left), Oven0..Oven3 (x -3, -1, 1, 3; y -1..-0.2), Trash right;
///   Spice0..Spice4 (x -4.6..-0.6) and Decoration0..Decoration3 (x 0.6..3.6) on a shelf at y -1.8,
///   a unit apart, so that a drag from a shelf to an oven, or of a potion from an oven to a desk,
///   does not pass over another slot that would change what the player holds;
///   Base0..Base5 at the bottom left; the cat at the bottom middle and the pet at the bottom right.
/// Each area's collider lies behind its slots' colliders;
/// the bar items are put into the slots by LevelController. Every LevelController,
/// AreaButtonsController and slot controller is added after the objects it drives, so that their
/// highlights and faders are started before them.
/// </summary>
public static partial class Scenes
{
	static DialogBoxController catDialogBox;

	static readonly float[] columns = { -3f, -1f, 1f, 3f };

	public static void Location()
	{
		MainCamera();
		GuiRoot();
		Object.Instantiate(Resources.Load("_GameData"));
		catDialogBox = ((CGameData)Resources.Load("_GameData", typeof(CGameData))).prefabCat;

		MeshRenderer background = Sprite("Background", null, new Vector3(0f, 0f, 5f));
		background.transform.localScale = new Vector3(10.24f, 7.68f, 1f);
		MeshRenderer pauseFader = Sprite("Fader", null, new Vector3(0f, 0f, -4f));
		pauseFader.transform.localScale = new Vector3(10.24f, 7.68f, 1f);
		FadeController fader = pauseFader.gameObject.AddComponent<FadeController>();
		ButtonShared nullClicker = Button<ButtonShared>("NullClicker", null, new Vector3(0f, 0f, -4.5f), new Vector3(10.24f, 7.68f, 0.1f));
		nullClicker.collider.enabled = false;

		FadeController doorClosed = Door("DoorClosed", new Vector3(0f, 3.2f, 1f));
		FadeController doorOpen = Door("DoorOpen", new Vector3(0f, 3.2f, 0.9f));
		ParticleEmitter candle = Emitter("Flame", Node("Candle", null, new Vector3(-2f, 3.3f, 0.5f)).transform).particleEmitter;
		ParticleEmitter jossSticks = Emitter("JossSticks", null).particleEmitter;
		jossSticks.transform.position = new Vector3(2f, 3.3f, 0.5f);
		Transform petSlot = Node("PetSlot", null, new Vector3(3.6f, -2.8f, -0.5f)).transform;
		InfoPanel();
		ButtonShared buttonMenu = Button<ButtonShared>("ButtonMenu", null, new Vector3(4.45f, 3.4f, -1f), new Vector3(1.1f, 0.5f, 0.1f));

		LevelController.LevelSlots slots = new LevelController.LevelSlots();
		slots.slotCat = Node("SlotCat", null, new Vector3(0.3f, -1.3f, -2f)).transform;
		slots.slotPlayer = Node("SlotPlayer", null, new Vector3(-2f, -1.3f, -2f)).transform;
		slots.slotCustomer = Node("SlotCustomer", null, new Vector3(0f, 1f, -2f)).transform;
		slots.nullClicker = nullClicker;
		Bar(slots);

		CatController cat = Cat();
		Node("OrderGenerator", null, Vector3.zero).AddComponent<OrderGeneratorController>();
		SmilesPositions();
		DialogManager dialogs = Node("DialogManager", null, Vector3.zero).AddComponent<DialogManager>();
		dialogs.dialogs = new List<DialogManager.LevelDialog>();
		TutorialController tutorial = Tutorial(cat, nullClicker);

		LevelController level = Node("LevelController", null, Vector3.zero).AddComponent<LevelController>();
		level.levels = ReadData<List<LevelController.LevelData>>("Data/levels");
		level.levelSlots = slots;
		level.doorClosed = doorClosed;
		level.doorOpen = doorOpen;
		level.candle = candle;
		level.jossSticks = jossSticks;
		level.tutorial = tutorial;
		level.petSlot = petSlot;
		level.backgroundPlane = background;
		level.fader = fader;
		level.buttonMenu = buttonMenu;
	}

	/// <summary>A door: one picture for each episode (LevelController shows the current one).</summary>
	static FadeController Door(string name, Vector3 position)
	{
		GameObject door = Node(name, null, position);
		for (int i = 0; i < CGameData.totalEpisodes; i++)
			Sprite("Episode0" + (i + 1), door.transform, Vector3.zero);
		return door.AddComponent<FadeController>();
	}

	static Animation Clip(GameObject go, string clip)
	{
		Animation animation = go.AddComponent<Animation>();
		animation[clip].speed = 1f;
		return animation;
	}

	/// <summary>
	/// The info panel at the top left: the coins earned, the clock's arrow, the open/closed sign
	/// (the child Open_Close), and ten silver and ten gold marks (the last of each reads the goal).
	/// </summary>
	static void InfoPanel()
	{
		GameObject parent = Node("InfoPanel", null, new Vector3(-4.2f, 3.3f, -1f));
		GameObject go = Node("Panel", parent.transform, Vector3.zero);
		Transform t = go.transform;
		GameObject arrow = Sprite("Arrow", t, new Vector3(0.7f, 0f, -0.01f)).gameObject;
		Clip(arrow, "Clock");
		TextMesh earned = Text("Coins", t, new Vector3(0f, 0.15f, -0.01f), "0");
		TextMesh total = Text("Total", t, new Vector3(0f, -0.15f, -0.01f), string.Empty);
		GameObject sign = Sprite("Open_Close", t, new Vector3(0f, -0.55f, -0.01f)).gameObject;
		Clip(sign, "Show");
		TextMesh signText = Text("Text", sign.transform, new Vector3(0f, 0f, -0.01f), string.Empty);
		List<Transform> silver = new List<Transform>(), gold = new List<Transform>();
		for (int i = 0; i < 10; i++)
		{
			silver.Add(Sprite("Silver" + i, t, new Vector3(-0.45f + 0.1f * i, -0.3f, -0.01f)).transform);
			gold.Add(Sprite("Gold" + i, t, new Vector3(-0.45f + 0.1f * i, -0.4f, -0.01f)).transform);
		}
		Text("Label", silver[9], new Vector3(0f, 0f, -0.01f), "expert goal");
		Text("Label", gold[9], new Vector3(0f, 0f, -0.01f), "master goal");

		InfoPanelController panel = go.AddComponent<InfoPanelController>();
		panel.arrow = arrow.transform;
		panel.moneyEarned = earned;
		panel.moneyTotal = total;
		panel.openCloseBaner = sign.transform;
		panel.openCloseText = signText;
		panel.silverList = silver;
		panel.goldList = gold;
	}

	static AreaButton Area(string name, Transform parent, Vector3 centre, Vector3 size)
	{
		GameObject go = Node(name, parent, Vector3.zero);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = new Vector3(centre.x, centre.y, 0.1f);
		box.size = size;
		return go.AddComponent<AreaButton>();
	}

	static AreaButtonsController.SelectionType Selection(ESelectionType type, AreaButton area)
	{
		AreaButtonsController.SelectionType selection = new AreaButtonsController.SelectionType();
		selection.type = type;
		selection.area = area;
		return selection;
	}

	/// <summary>The areas of the bar with their slots, and AreaButtonsController.</summary>
	static AreaButtonsController Bar(LevelController.LevelSlots slots)
	{
		Transform bar = Node("Bar", null, Vector3.zero).transform;

		AreaButton areaDesk = Area("AreaDesk", bar, new Vector3(0f, 1.5f, 0f), new Vector3(8f, 2.4f, 0.1f));
		slots.SlotsDesk = new LevelController.Slots4();
		slots.SlotsDesk.slot0 = Desk(0, areaDesk.transform);
		slots.SlotsDesk.slot1 = Desk(1, areaDesk.transform);
		slots.SlotsDesk.slot2 = Desk(2, areaDesk.transform);
		slots.SlotsDesk.slot3 = Desk(3, areaDesk.transform);

		AreaButton areaOwen = Area("AreaOwen", bar, new Vector3(0f, -0.6f, 0f), new Vector3(8f, 0.8f, 0.1f));
		slots.SlotsOwen = new LevelController.Slots4();
		slots.SlotsOwen.slot0 = Oven(0, areaOwen.transform);
		slots.SlotsOwen.slot1 = Oven(1, areaOwen.transform);
		slots.SlotsOwen.slot2 = Oven(2, areaOwen.transform);
		slots.SlotsOwen.slot3 = Oven(3, areaOwen.transform);

		AreaButton areaBottles = Area("AreaBottles", bar, new Vector3(-4.6f, -0.65f, 0f), new Vector3(1f, 1.15f, 0.1f));
		slots.SlotsBottles = new LevelController.Slots4();
		slots.SlotsBottles.slot0 = Bottle(0, areaBottles.transform, new Vector3(-4.85f, -0.35f, -0.1f));
		slots.SlotsBottles.slot1 = Bottle(1, areaBottles.transform, new Vector3(-4.35f, -0.35f, -0.1f));
		slots.SlotsBottles.slot2 = Bottle(2, areaBottles.transform, new Vector3(-4.85f, -0.95f, -0.1f));
		slots.SlotsBottles.slot3 = Bottle(3, areaBottles.transform, new Vector3(-4.35f, -0.95f, -0.1f));

		AreaButton areaSpices = Area("AreaSpices", bar, new Vector3(-2.6f, -1.8f, 0f), new Vector3(4.4f, 0.3f, 0.1f));
		slots.SlotsSpices = new LevelController.Slots5();
		slots.SlotsSpices.slot0 = Slot("Spice0", areaSpices.transform, new Vector3(-4.6f, -1.8f, -0.1f));
		slots.SlotsSpices.slot1 = Slot("Spice1", areaSpices.transform, new Vector3(-3.6f, -1.8f, -0.1f));
		slots.SlotsSpices.slot2 = Slot("Spice2", areaSpices.transform, new Vector3(-2.6f, -1.8f, -0.1f));
		slots.SlotsSpices.slot3 = Slot("Spice3", areaSpices.transform, new Vector3(-1.6f, -1.8f, -0.1f));
		slots.SlotsSpices.slot4 = Slot("Spice4", areaSpices.transform, new Vector3(-0.6f, -1.8f, -0.1f));

		AreaButton areaDecorations = Area("AreaDecorations", bar, new Vector3(2.1f, -1.8f, 0f), new Vector3(3.4f, 0.3f, 0.1f));
		slots.SlotsDecorations = new LevelController.Slots4();
		slots.SlotsDecorations.slot0 = Slot("Decoration0", areaDecorations.transform, new Vector3(0.6f, -1.8f, -0.1f));
		slots.SlotsDecorations.slot1 = Slot("Decoration1", areaDecorations.transform, new Vector3(1.6f, -1.8f, -0.1f));
		slots.SlotsDecorations.slot2 = Slot("Decoration2", areaDecorations.transform, new Vector3(2.6f, -1.8f, -0.1f));
		slots.SlotsDecorations.slot3 = Slot("Decoration3", areaDecorations.transform, new Vector3(3.6f, -1.8f, -0.1f));

		AreaButton areaAmulets = Area("AreaAmulets", bar, new Vector3(4.6f, 1.5f, 0f), new Vector3(0.9f, 2.3f, 0.1f));
		slots.SlotsAmulets = new LevelController.Slots4();
		slots.SlotsAmulets.slot0 = Slot("Amulet0", areaAmulets.transform, new Vector3(4.6f, 2.4f, -0.1f));
		slots.SlotsAmulets.slot1 = Slot("Amulet1", areaAmulets.transform, new Vector3(4.6f, 1.8f, -0.1f));
		slots.SlotsAmulets.slot2 = Slot("Amulet2", areaAmulets.transform, new Vector3(4.6f, 1.2f, -0.1f));
		slots.SlotsAmulets.slot3 = Slot("Amulet3", areaAmulets.transform, new Vector3(4.6f, 0.6f, -0.1f));

		AreaButton areaBase = Area("AreaBase", bar, new Vector3(-3.6f, -2.9f, 0f), new Vector3(3f, 0.6f, 0.1f));
		slots.SlotsPotionBases = new LevelController.Slots6();
		slots.SlotsPotionBases.slot0 = Slot("Base0", areaBase.transform, new Vector3(-4.85f, -2.9f, -0.1f));
		slots.SlotsPotionBases.slot1 = Slot("Base1", areaBase.transform, new Vector3(-4.35f, -2.9f, -0.1f));
		slots.SlotsPotionBases.slot2 = Slot("Base2", areaBase.transform, new Vector3(-3.85f, -2.9f, -0.1f));
		slots.SlotsPotionBases.slot3 = Slot("Base3", areaBase.transform, new Vector3(-3.35f, -2.9f, -0.1f));
		slots.SlotsPotionBases.slot4 = Slot("Base4", areaBase.transform, new Vector3(-2.85f, -2.9f, -0.1f));
		slots.SlotsPotionBases.slot5 = Slot("Base5", areaBase.transform, new Vector3(-2.35f, -2.9f, -0.1f));

		// The trash: child 0 holds the sink of each episode, then its one slot.
		AreaButton areaTrash = Area("AreaTrash", bar, new Vector3(4.55f, -0.6f, 0f), new Vector3(0.9f, 1f, 0.1f));
		GameObject sinks = Node("Sinks", areaTrash.transform, new Vector3(4.55f, -0.6f, 0f));
		for (int i = 0; i < CGameData.totalEpisodes; i++)
			Sprite("Episode0" + (i + 1), sinks.transform, Vector3.zero);
		GameObject sink = Node("Trash", areaTrash.transform, new Vector3(4.55f, -0.6f, -0.1f));
		sink.AddComponent<BoxCollider>().size = new Vector3(0.9f, 1f, 0.1f);
		Text("Label", sink.transform, new Vector3(0f, 0f, -0.02f), "trash");
		Highlight(sink, null);
		sink.AddComponent<AreaButtonPointerHighlighted>();

		AreaButtonsController areas = bar.gameObject.AddComponent<AreaButtonsController>();
		areas.AreaBase = areaBase;
		areas.AreaBottles = areaBottles;
		areas.AreaDecorations = areaDecorations;
		areas.AreaSpices = areaSpices;
		areas.AreaAmulets = areaAmulets;
		areas.AreaOwen = areaOwen;
		areas.AreaTrash = areaTrash;
		areas.AreaDesk = areaDesk;
		areas.selectionTypes = new List<AreaButtonsController.SelectionType>();
		areas.selectionTypes.Add(Selection(ESelectionType.BOTTLE, areaBottles));
		areas.selectionTypes.Add(Selection(ESelectionType.BASE, areaBase));
		areas.selectionTypes.Add(Selection(ESelectionType.OWEN, areaOwen));
		areas.selectionTypes.Add(Selection(ESelectionType.SPICE, areaSpices));
		areas.selectionTypes.Add(Selection(ESelectionType.DECORATION, areaDecorations));
		areas.selectionTypes.Add(Selection(ESelectionType.DESK, areaDesk));
		areas.selectionTypes.Add(Selection(ESelectionType.AMULET, areaAmulets));
		areas.soundSpice = Resources.Load("Audio/Sounds/Spice", typeof(AudioClip)) as AudioClip;
		areas.soundGlass = Resources.Load("Audio/Sounds/Glass", typeof(AudioClip)) as AudioClip;
		areas.soundDecor = Resources.Load("Audio/Sounds/Decoration", typeof(AudioClip)) as AudioClip;
		areas.soundAmulet = Resources.Load("Audio/Sounds/Amulet", typeof(AudioClip)) as AudioClip;
		return areas;
	}

	/// <summary>An empty shelf slot; LevelController puts the bar item (with its collider) into it.</summary>
	static Transform Slot(string name, Transform area, Vector3 position)
	{
		return Node(name, area, position).transform;
	}

	static readonly string[] bottleNames = { "CLASSIC", "MONEY", "AUTO", "COLD" };

	/// <summary>A bottle slot: one bottle of each kind (the one drawn is shown), each with its water.</summary>
	static Transform Bottle(int index, Transform area, Vector3 position)
	{
		GameObject go = Node("Bottle" + index, area, position);
		go.AddComponent<BoxCollider>().size = new Vector3(0.45f, 0.55f, 0.1f);
		Transform[] bottles = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject bottle = Sprite(bottleNames[i], go.transform, new Vector3(0f, 0f, -0.01f)).gameObject;
			Sprite("Liquid", Node("Water", bottle.transform, new Vector3(0f, -0.1f, -0.01f)).transform, Vector3.zero);
			Text("Label", bottle.transform, new Vector3(0f, -0.15f, -0.02f), bottleNames[i] + " bottle");
			Highlight(bottle, "selected");
			bottles[i] = bottle.transform;
		}
		go.AddComponent<BottleSlotController>().slotBottles = bottles;
		return go.transform;
	}

	/// <summary>
	/// A potion, on an oven or in a customer's order cloud: the bottle of each kind, their
	/// highlights, the base (its liquid named by its colour), the top, the cork, the decorations
	/// and the three tiers of each spice (roots in the order the game shows them: 2, 1, 3).
	/// </summary>
	static PotionController Potion(string name, Transform parent, Vector3 position, float scale)
	{
		GameObject go = Node(name, parent, position);
		go.transform.localScale = Vector3.one * scale;
		Transform t = go.transform;
		HighlightController highlight = Highlight(go, "selected");

		Transform bottles = Node("Bottles", t, Vector3.zero).transform;
		List<Transform> parts = new List<Transform>();
		Transform highlights = Node("Highlights", t, Vector3.zero).transform;
		foreach (string bottle in bottleNames)
		{
			parts.Add(Sprite(bottle, bottles, Vector3.zero).transform);
			Sprite(bottle, highlights, new Vector3(0f, 0f, 0.01f));
		}
		GameObject potionBase = Node("Base", t, new Vector3(0f, -0.16f, -0.01f));
		MeshRenderer liquid = Sprite("Liquid", potionBase.transform, Vector3.zero);
		TextMesh baseLabel = Text("Label", liquid.transform, new Vector3(0f, 0f, -0.01f), string.Empty);
		baseLabel.gameObject.AddComponent<BaseColorLabel>().source = liquid;
		MeshRenderer up = Sprite("Up", t, new Vector3(0f, 0.1f, -0.01f));
		GameObject cork = Sprite("Cork", t, new Vector3(0f, 0.3f, -0.02f)).gameObject;
		Clip(cork, "Open");
		Transform decorations = Parts("Decorations", t, "LILY", "BUTTERFLY", "UMBRELLA", "PHENIX");
		Transform monsters = Parts("Monsters", t, "MONSTERS_1", "MONSTERS_2", "MONSTERS_3");
		Transform mushrooms = Parts("Mushrooms", t, "MUSHROOMS_1", "MUSHROOMS_2", "MUSHROOMS_3");
		Transform roots = Parts("Roots", t, "ROOTS_2", "ROOTS_1", "ROOTS_3");
		Transform smallPowder = Parts("SmallPowder", t, "POWDER_SMALL_1", "POWDER_SMALL_2", "POWDER_SMALL_3");
		Transform bigPowder = Parts("BigPowder", t, "POWDER_BIG_1", "POWDER_BIG_2", "POWDER_BIG_3");
		GameObject bubbles = Emitter("Bubbles", t);
		Clip(go, "Drinking");

		PotionController potion = go.AddComponent<PotionController>();
		potion.currentBottle = new COrder();
		potion.partsBottles = parts;
		potion.parentBottles = bottles;
		potion.parentHighlights = highlights;
		potion.potionBase = potionBase.transform;
		potion.potionUp = up.transform;
		potion.cork = cork.transform;
		potion.parentDecorations = decorations;
		potion.parentSpice_Monsters = monsters;
		potion.parentSpice_Mushrooms = mushrooms;
		potion.parentSpice_Roots = roots;
		potion.parentSpice_PowderSmall = smallPowder;
		potion.parentSpice_PowderBig = bigPowder;
		potion.highlight = highlight;
		potion.emitBubble = bubbles.GetComponent<ParticleEmitter>();
		return potion;
	}

	static Transform Parts(string name, Transform parent, params string[] parts)
	{
		Transform t = Node(name, parent, Vector3.zero).transform;
		for (int i = 0; i < parts.Length; i++)
		{
			MeshRenderer part = Sprite(parts[i], t, new Vector3(0f, 0f, -0.02f));
			Text("Label", part.transform, new Vector3(0f, -0.2f * (i + 1), -0.01f), parts[i]);
		}
		return t;
	}

	/// <summary>An oven: its potion, lock, fire frames, smoke, and the meter with its two lights.</summary>
	static Transform Oven(int index, Transform area)
	{
		GameObject go = Node("Oven" + index, area, new Vector3(columns[index], -0.6f, -0.1f));
		Transform t = go.transform;
		go.AddComponent<BoxCollider>().size = new Vector3(1.2f, 0.8f, 0.1f);
		PotionController potion = Potion("Potion", t, new Vector3(0f, 0.1f, -0.05f), 1f);
		MeshRenderer ovenLock = Sprite("Lock", t, new Vector3(0f, 0f, -0.1f));
		Text("Label", ovenLock.transform, new Vector3(0f, 0f, -0.01f), "locked");
		Transform fire = Node("Fire", t, new Vector3(0f, -0.3f, -0.01f)).transform;
		for (int i = 0; i < 3; i++)
			Sprite("Frame" + i, fire, Vector3.zero);
		GameObject smoke = Emitter("Smoke", t);

		GameObject meterGo = Node("Meter", t, new Vector3(0f, -0.4f, -0.05f));
		MeshRenderer bar = Sprite("Bar", meterGo.transform, Vector3.zero);
		GameObject green = Node("Green", meterGo.transform, new Vector3(0.5f, 0f, -0.01f));
		HighlightController greenLight = Highlight(green, "ready");
		GameObject red = Node("Red", meterGo.transform, new Vector3(0.65f, 0f, -0.01f));
		HighlightController redLight = Highlight(red, "hot");
		TempMeterController meter = meterGo.AddComponent<TempMeterController>();
		meter.greenLight = greenLight;
		meter.redLight = redLight;
		meter.meter = bar.transform;

		OwenSlotController oven = go.AddComponent<OwenSlotController>();
		oven.potion = potion;
		oven.owenLock = ovenLock.transform;
		oven.owenFire = fire;
		oven.emit = smoke.GetComponent<ParticleEmitter>();
		oven.meter = meter;
		return t;
	}

	static readonly string[] moods = { "HAPPY", "IDLE", "BORED", "ANGRY", "FURIOUS" };

	/// <summary>
	/// A desk: the customer's place, the order cloud with the ordered potion, the amulets a customer
	/// may ask for (GARLIC, HORSESHOE, FAN, KEYS), the coins left on the desk, the coins taken, and
	/// the mood icons.
	/// </summary>
	static Transform Desk(int index, Transform area)
	{
		GameObject go = Node("Desk" + index, area, new Vector3(columns[index], 1.5f, -0.1f));
		Transform t = go.transform;
		go.AddComponent<BoxCollider>().size = new Vector3(1.8f, 2.4f, 0.1f);
		CustomerController customer = Node("Customer", t, new Vector3(0f, -0.1f, 0.3f)).AddComponent<CustomerController>();
		MeshRenderer cloudSprite = Sprite("Cloud", t, new Vector3(0f, 1.2f, 0.2f));
		Text("Label", cloudSprite.transform, new Vector3(0f, 0.4f, -0.01f), "order");
		FadeController cloud = cloudSprite.gameObject.AddComponent<FadeController>();
		PotionController potion = Potion("Order", t, new Vector3(0f, 1.2f, 0.1f), 0.6f);
		GameObject amulets = Node("Amulets", t, new Vector3(0f, 1.2f, 0.1f));
		List<FadeController> amuletList = new List<FadeController>();
		foreach (string amulet in new string[] { "GARLIC", "HORSESHOE", "FAN", "KEYS" })
		{
			MeshRenderer sprite = Sprite(amulet, amulets.transform, Vector3.zero);
			Text("Label", sprite.transform, new Vector3(0f, 0f, -0.01f), "wants " + amulet);
			amuletList.Add(sprite.gameObject.AddComponent<FadeController>());
		}
		GameObject money = Node("Money", t, new Vector3(0f, -0.9f, -0.05f));
		Sprite("Coins", money.transform, Vector3.zero);
		Text("Label", money.transform, new Vector3(0f, 0f, -0.02f), "coins");
		HighlightController moneyHighlight = Highlight(money, null);
		TextMesh paid = Text("Paid", t, new Vector3(0f, -0.6f, -0.2f), string.Empty);
		paid.gameObject.AddComponent<Animation>();
		GameObject moneyEmitter = Emitter("MoneyEmitter", t);
		GameObject smileGo = Node("Smile", t, new Vector3(0.6f, 0.9f, -0.1f));
		foreach (string mood in moods)
		{
			MeshRenderer icon = Sprite(mood, smileGo.transform, Vector3.zero);
			Text("Label", icon.transform, new Vector3(0f, 0f, -0.01f), mood);
			icon.gameObject.SetActiveRecursively(false);
		}
		SmileController smile = smileGo.AddComponent<SmileController>();

		DeskSlotController desk = go.AddComponent<DeskSlotController>();
		desk.customer = customer;
		desk.cloud = cloud;
		desk.potion = potion;
		desk.money = moneyHighlight;
		desk.moneyText = paid;
		desk.moneyEmiter = moneyEmitter.GetComponent<ParticleEmitter>();
		desk.amuletList = amuletList;
		desk.smile = smile;
		return t;
	}

	/// <summary>The cat (its picture of the episode is loaded by CatController) and where it speaks.</summary>
	static CatController Cat()
	{
		GameObject go = Node("Cat", null, new Vector3(0.3f, -2.8f, -0.5f));
		Transform dialogSlot = Node("DialogSlot", go.transform, new Vector3(0f, 1.4f, -1.5f)).transform;
		GameObject figure = Node("CatAppears", null, new Vector3(-4.6f, 0.9f, -0.5f));
		Sprite("Figure", figure.transform, Vector3.zero);
		figure.AddComponent<FadeController>();
		CatController cat = go.AddComponent<CatController>();
		cat.catPrefabs = new List<string>(catPrefabNames);
		cat.dialogPrefab = catDialogBox;
		cat.dialogSlot = dialogSlot;
		cat.catFigure = figure;
		return cat;
	}

	/// <summary>Where each customer's mood icon sits for each of its poses (x, y from the desk).</summary>
	static void SmilesPositions()
	{
		int count = (int)ECustomerType.NONE;
		SSmilePositions[] characters = new SSmilePositions[count];
		for (int i = 0; i < count; i++)
		{
			characters[i] = new SSmilePositions();
			characters[i].positions = new Vector2[] { new Vector2(0.6f, 0.9f), new Vector2(0.55f, 0.85f), new Vector2(0.65f, 0.8f), new Vector2(0.6f, 0.95f), new Vector2(0.5f, 0.9f) };
		}
		Node("SmilesPositions", null, Vector3.zero).AddComponent<CSmilesPositions>()._characters = characters;
	}

	static DialogController TutorialDialog(string name, Transform parent, ButtonShared nullClicker)
	{
		DialogController dialog = Node(name, parent, Vector3.zero).AddComponent<DialogController>();
		dialog.DialogList = new List<DialogController.DialogTextSegment>();
		dialog.templateDefaultDialogBox = catDialogBox;
		dialog.defaultNullClicker = nullClicker;
		return dialog;
	}

	/// <summary>
	/// The tutorial's objects (the note on the desk and on the screen with its four lines, the cat's
	/// figure, the skip button, its two dialogs); LevelController destroys them all in a chapter
	/// that is no tutorial.
	/// </summary>
	static TutorialController Tutorial(CatController cat, ButtonShared nullClicker)
	{
		GameObject go = Node("Tutorial", null, Vector3.zero);
		Transform t = go.transform;
		ButtonShared noteAtDesk = Button<ButtonShared>("NoteAtDesk", t, new Vector3(-3f, 0.6f, -0.6f), new Vector3(0.6f, 0.4f, 0.1f));
		Highlight(noteAtDesk.gameObject, null);
		Text("Label", noteAtDesk.transform, new Vector3(0f, 0f, -0.01f), "note");
		ButtonShared noteOnScreen = Button<ButtonShared>("NoteOnScreen", t, new Vector3(0f, 0.5f, -3f), new Vector3(5f, 3.5f, 0.1f));
		TextWrapper[] lines = new TextWrapper[4];
		for (int i = 0; i < 4; i++)
		{
			lines[i] = Text("NoteText" + i, noteOnScreen.transform, new Vector3(0f, 1f - 0.6f * i, -0.01f), string.Empty).gameObject.AddComponent<TextWrapper>();
			lines[i].size = new Vector2(450f, 60f);
		}
		ButtonShared catFigure = Button<ButtonShared>("CatFigure", t, new Vector3(-4.6f, 0.9f, -0.6f), new Vector3(0.6f, 0.6f, 0.1f));
		Highlight(catFigure.gameObject, null);
		Text("Label", catFigure.transform, new Vector3(0f, 0f, -0.01f), "cat");
		// The skip button lies in front of the null clicker (which takes the taps of every dialog)
		// and behind the windows.
		ButtonShared buttonSkip = Button<ButtonShared>("ButtonSkip", t, new Vector3(3.3f, 3.4f, -4.8f), new Vector3(1.1f, 0.5f, 0.1f));
		buttonSkip.gameObject.AddComponent<FadeController>();
		buttonSkip.gameObject.SetActiveRecursively(false);
		Transform slotBottom = Node("SlotBottom", t, new Vector3(0f, -2.5f, -2f)).transform;
		DialogController dialogBegining = TutorialDialog("DialogBegining", t, nullClicker);
		DialogController dialogCatBegining = TutorialDialog("DialogCatBegining", t, nullClicker);
		// The opening: the player finds the bar (then the note on the desk); the cat, once it has
		// flown in, introduces itself (then the first customer comes).
		for (int i = 0; i < LocKit.Instance().GetGroupLength("TUTORIAL_BEGINING"); i++)
			dialogBegining.AddDialogStatement("TUTORIAL_BEGINING", i, DialogController.EDialogType.EDPlayer);
		for (int i = 0; i < LocKit.Instance().GetGroupLength("TUTORIAL_CAT_BEGINING"); i++)
			dialogCatBegining.AddDialogStatement("TUTORIAL_CAT_BEGINING", i, DialogController.EDialogType.EDCat);

		TutorialController tutorial = go.AddComponent<TutorialController>();
		tutorial.cat = cat;
		tutorial.noteAtDesk = noteAtDesk;
		tutorial.noteOnScreen = noteOnScreen;
		tutorial.catFigure = catFigure;
		tutorial.noteText0 = lines[0];
		tutorial.noteText1 = lines[1];
		tutorial.noteText2 = lines[2];
		tutorial.noteText3 = lines[3];
		tutorial.dialogPrefab = catDialogBox;
		tutorial.slotBottom = slotBottom;
		tutorial.dialogBegining = dialogBegining;
		tutorial.dialogCatBegining = dialogCatBegining;
		tutorial.soundCatFly = Resources.Load("Audio/Sounds/CatFly", typeof(AudioClip)) as AudioClip;
		tutorial.buttonSkip = buttonSkip;
		return tutorial;
	}
}
