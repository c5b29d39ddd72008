/*
 * Holds two static settings and the enumerations the game shares for states, items, results,
 * sounds and analytics events. Enum members get integer values counting from zero in declaration
 * order. Reordering or inserting a member therefore renumbers every member after it, which matters
 * to any code that relies on those numbers.
 */
using UnityEngine;

public class SettingsBox
{
	public static string AndroidShopInitParam = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
	/// <summary>
	/// Static and not readonly, so one value is shared by all code and can be reassigned at run
	/// time.
	/// </summary>
	public static bool testPurchase = false;
}

public enum ECatState
{
	NORMAL,
	LICKING,
	YEAWING,
	SCRATCHING,
	WAKING,
	SLEEPING,
	HIDDEN,
}

/// <summary>
/// NONE is last with value 4, so default(EBootle) is CLASSIC, not NONE.
/// </summary>
public enum EBootle
{
	CLASSIC,
	MONEY,
	AUTO,
	COLD,
	NONE
}

public enum EGUIWindowMessageBoxResult
{
	EGWMBR_Ok,
	EGWMBR_Cancel,
}

public enum EHelperType
{
	CANDLE,
	JOSSSTICKS
}

/// <summary>
/// NONE comes first with value 0, so an unassigned field of this type reads as NONE. The four spice
/// enums below use the same layout.
/// </summary>
public enum ESpice_Roots
{
	NONE,
	ROOTS_1,
	ROOTS_2,
	ROOTS_3,
};

public enum ESpice_Mushrooms
{
	NONE,
	MUSHROOMS_1,
	MUSHROOMS_2,
	MUSHROOMS_3,
};

public enum ESpice_Monsters
{
	NONE,
	MONSTERS_1,
	MONSTERS_2,
	MONSTERS_3,
};

public enum ESpice_SmallPowder
{
	NONE,
	POWDER_SMALL_1,
	POWDER_SMALL_2,
	POWDER_SMALL_3,
};

public enum ESpice_BigPowder
{
	NONE,
	POWDER_BIG_1,
	POWDER_BIG_2,
	POWDER_BIG_3,
};

public enum EDeskState
{
	CUTSCENE,
	CUSTOMER_COMMING,
	CUSTOMER_ORDER,
	CUSTOMER_DRINK,
	CUSTOMER_AMULET,
	MONEY,
	EMPTY,
	CUSTOMER_LEAVING,
}

public enum EPotionBase
{
	RED,
	VIOLET,
	BLUE,
	GREEN,
	WHITE,
	YELLOW,
	/// <summary>
	/// LOCKED, BURNED and NONE follow the six colours as 6, 7 and 8, leaving the colours on 0 to 5.
	/// </summary>
	LOCKED,
	BURNED,
	NONE,
}

public enum ECustomerState
{
	IDLE,
	BORED,
	ANGRY,
	HAPPY,
	DRINKING,
	NONE
}

public enum EPetType
{
	BEAR,
	DOLL,
	NONE,
}

public enum ECustomerType
{
	ADVENTURER,
	DEMON,
	SHAMAN,
	AMUR,
	WERECAT,
	IFIRIT,
	SLEEPWALKER,
	SORCERESS,
	WITCH,
	VALKYRIE,
	GARGOYLE,
	GYPSY,
	NYMPH,
	DEMONESS,
	ANDREW,
	BLUEWOMAN,
	/// <summary>
	/// With sixteen customer types on 0 to 15, NONE is 16 and default(ECustomerType) is ADVENTURER.
	/// </summary>
	NONE
}

public enum EBurner
{
	EB_Burner1,
	EB_Burner2,
}

public enum ETrophyType
{
	ETT_PhenixPower,
	ETT_Collect3Tips,
	ETT_MagicAmulet,
	ETT_Tutorial,
	ETT_ThreeBottles,
	ETT_ExpretLevel,
	ETT_ProExpertLevel,
	ETT_Customers,
	ETT_Coins,
	ETT_SuperCoins,
	ETT_TimeRaider,
	ETT_HiddenObject,
	ETT_ComboTask,
	ETT_Secret,
	ETT_NoSink,
	ETT_NoSink3,
	ETT_NotUseSelfboiled,

	/// <summary>
	/// Declared after the 17 trophies, it takes value 17, equal to the trophy count.
	/// </summary>
	ETT_LAST,
}

public enum EDecoration
{
	LILY,
	BUTTERFLY,
	UMBRELLA,
	PHENIX,
	NONE,
}

public enum EMoney
{
	EM_Small,
	EM_Medium,
	EM_Big,
	EM_Huge,
}

public enum EAmulet
{
	GARLIC,
	HORSESHOE,
	FAN,
	KEYS,
	NONE,
}

public enum ELevelResult
{
	EXPERT,
	MASTER,
	FAIL,
	CANCEL
}

public enum ECharacterMoodState
{
	HAPPY,
	IDLE,
	BORED,
	ANGRY,
	FURIOUS,
	LEAVING,
	HIDDEN,
}

public enum EFlurryDalvetraBinding
{
	EFAB_StartGame,
	EFAB_RateCancel,
	EFAB_RateLater,
	EFAB_RateSuccess,
	EFAB_OpenMoreGames,
	EFAB_OpenNewsletter,
	EFAB_BuyGame,
	EFAB_BackWithoutBuyGame,
	EFAB_EnterToShop,
	EFAB_ExitShop,
	EFAB_InitBuy,
	EFAB_SuccessBuy,
}

public enum ESoundType
{
	EST_Cork,
	EST_Burn,
	EST_MoneyTaken,
	EST_PotionSink,
	EST_ClientDrink,
	EST_AddWater,
	EST_ApearThing,
	EST_ClickNote,
	EST_ClientEnter,
	EST_ClientLeave,
	EST_ClientAngry,
	EST_FireWorks,
	EST_GoalMaster,
	EST_GoalExpert,
	EST_PotionAuto,
	EST_PotionAlert,
	EST_PotionAddSpice,
	EST_DialogBox,
	EST_PotionPut,
	EST_SimpleClick,
	EST_ClickLock,
	EST_ClockAlert,
	EST_ClockEnd,
	EST_FinishLevel,
}

public enum ESelectionType
{
	DECORATION,
	SPICE,
	AMULET,
	BASE,
	BOTTLE,
	OWEN,
	DESK,
	TRASH,
	NONE
}

public enum EHighlightState
{
	ON,
	OFF,
	ANIM
}

public enum EShopItem
{
	ESI_Bottle,
	ESI_Amulet,
	ESI_Spice,
	ESI_Decoration,
	ESI_Pet,
	ESI_Helper,
	ESI_Burner,
	ESI_Money,
	ESI_Unlocker
}

public enum EInAPP
{
	BAG_SMALL,
	BAG_MEDIUM,
	BAG_BIG,
	CHEST
}

public enum EUnlocker
{
	EU_Episode2,
	EU_Episode3,
	EU_Episode4,
	EU_Episode5,
	EU_FullGame
}

public enum EOwenState
{
	LOCKED,
	POTION,
	EMPTY
}

public enum eNavScreen
{
	Main,
	OpenFeint,
	OpenFeintX,
	Social,
	Analytics,
	Utility
}

public enum EAddProfileResult
{
	EAPR_Ok,
	EAPR_Cancel
}
