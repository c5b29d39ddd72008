/*
 * Holds what the player has unlocked for making potions, plus money, as plain serializable fields;
 * SProfile stores it and CGameData.Refresh reads it to set shop flags. Bottles, decorations,
 * amulets, helpers and burners use fixed slots: an Unlock method writes the value into its own
 * slot, and the matching Is method checks that the slot holds it. Each spice family instead keeps
 * one field holding the highest tier reached. Its Is method treats every tier whose underlying
 * value is at or below that field as owned.
 */
using System;
using UnityEngine;

/// <summary>
/// Main containter class for all player potion and stuff creating data.
/// </summary>
[System.Serializable]
public class CBarItemsData
{
	public int      money;
	// types do robienia drinkow
	public EBootle  bottleSlot0;
	public EBootle  bottleSlot1;
	public EBootle  bottleSlot2;
	public EBootle  bottleSlot3;
	
	/// <summary>
	/// Each spice field is a tier level, not a single item; these three have no initializer, so
	/// they start at their enum's zero value.
	/// </summary>
	public ESpice_SmallPowder	spiceSlot_SP;
	public ESpice_BigPowder	spiceSlot_BP;
	public ESpice_Monsters	spiceSlot_Mo;
	
	
	/// <summary>
	/// Refresh counts a decoration or amulet slot as locked while it holds NONE.
	/// </summary>
	public EDecoration		decorationSlot0;
	
	public EAmulet			amuletSlot0;
	
	public EPotionBase		baseSlot0;
	
	// helper objects
	public EPetType  currentPet = EPetType.NONE;
    public bool      bCandles;    // swieczki
	public bool      bJossSticks; // kadzidelka

	/// <summary>
	/// Owen slots.
	/// </summary>
	public bool      OwenSlot0 = true;
	/// <summary>
	/// Slots 0 and 1 start open; UnlockBurner opens 2 and 3, and Refresh copies those two into the
	/// Owen shop items.
	/// </summary>
	public bool      OwenSlot1 = true;
	public bool      OwenSlot2 = false;
	public bool      OwenSlot3 = false;
	

	/// <summary>
	/// Roots and mushrooms start at their first tier instead of the zero value.
	/// </summary>
	public ESpice_Roots spiceSlot_Ro = ESpice_Roots.ROOTS_1;
	public ESpice_Mushrooms spiceSlot_Mu = ESpice_Mushrooms.MUSHROOMS_1;

	public EDecoration decorationSlot1 = EDecoration.NONE;
	public EDecoration decorationSlot2 = EDecoration.NONE;
	public EDecoration decorationSlot3 = EDecoration.NONE;



	public EAmulet amuletSlot1 = EAmulet.NONE;
	public EAmulet amuletSlot2 = EAmulet.NONE;
	public EAmulet amuletSlot3 = EAmulet.NONE;
	
	
	
	
	/// <summary>
	/// No method in this class changes the base slots; only baseSlot1 starts open.
	/// </summary>
	public EPotionBase baseSlot1 = EPotionBase.VIOLET;
	public EPotionBase baseSlot2 = EPotionBase.LOCKED;
	public EPotionBase baseSlot3 = EPotionBase.LOCKED;
	public EPotionBase baseSlot4 = EPotionBase.LOCKED;
	public EPotionBase baseSlot5 = EPotionBase.LOCKED;



	

	/// <summary>
	/// Each bottle type has one fixed slot; any other value, CLASSIC included, leaves every slot
	/// unchanged, and repeating an unlock rewrites the same value.
	/// </summary>
	public void UnlockBottle( EBootle type ) 
	{
		switch( type ) {
		case EBootle.MONEY:	bottleSlot1 = EBootle.MONEY; break;
		case EBootle.AUTO:	bottleSlot2 = EBootle.AUTO; break;
		case EBootle.COLD:	bottleSlot3 = EBootle.COLD; break;
		}
	}


	/// <summary>
	/// True only when the type's own slot holds that type, e.g. IsBottle(MONEY) stays false until
	/// UnlockBottle(MONEY) has written bottleSlot1; values outside the four cases give false.
	/// </summary>
	public bool IsBottle( EBootle bottleType) {
		switch( bottleType ) {
		case EBootle.CLASSIC:  return bottleSlot0 == bottleType; 
		case EBootle.MONEY:  return bottleSlot1 == bottleType;
		case EBootle.AUTO:  return bottleSlot2 == bottleType;
		case EBootle.COLD:  return bottleSlot3 == bottleType;
		}
		return false;
	}



	
	/// <summary>
	/// Same slot mapping as UnlockBottle; NONE or any unlisted value changes nothing.
	/// </summary>
	public void UnlockDecoration( EDecoration type ) 
	{
		switch( type ) {
		case EDecoration.LILY:	decorationSlot0 = EDecoration.LILY; break;
		case EDecoration.BUTTERFLY:	decorationSlot1 = EDecoration.BUTTERFLY; break;
		case EDecoration.UMBRELLA:	decorationSlot2 = EDecoration.UMBRELLA; break;
		case EDecoration.PHENIX:	decorationSlot3 = EDecoration.PHENIX; break;
		}
	}

	
	public bool IsDecoration( EDecoration decorationType) {
		switch( decorationType ) {
		case EDecoration.LILY:  return decorationSlot0 == decorationType; 
		case EDecoration.BUTTERFLY:  return decorationSlot1 == decorationType;
		case EDecoration.UMBRELLA:   return decorationSlot2 == decorationType;
		case EDecoration.PHENIX:   return decorationSlot3 == decorationType;
		}
		return false;
	}




	/// <summary>
	/// GARLIC, HORSESHOE, FAN and KEYS map to slots 0 to 3; other values change nothing.
	/// </summary>
	public void UnlockAmulet( EAmulet amuletType) 
	{
		switch( amuletType ) {
		case EAmulet.GARLIC:	amuletSlot0 = amuletType; break;
		case EAmulet.HORSESHOE:	amuletSlot1 = amuletType; break;
		case EAmulet.FAN:	amuletSlot2 = amuletType; break;
		case EAmulet.KEYS:	amuletSlot3 = amuletType; break;
		}
	}

	
	public bool IsAmulet( EAmulet amuletType) {
		switch( amuletType ) {
		case EAmulet.GARLIC:		return amuletSlot0 == amuletType; 
		case EAmulet.HORSESHOE:		return amuletSlot1 == amuletType;
		case EAmulet.FAN:			return amuletSlot2 == amuletType;
		case EAmulet.KEYS:   		return amuletSlot3 == amuletType;
		}

		return false;
	}



	/// <summary>
	/// Assigns without comparing, so passing a lower tier than the stored one lowers the level.
	/// </summary>
	public void UnlockSpiceMushrooms( ESpice_Mushrooms mushroomType ) 
	{
		spiceSlot_Mu = mushroomType;
	}
	
	/// <summary>
	/// Compares underlying values, e.g. with a stored value of 2, a value-1 tier gives true and a
	/// value-3 tier gives false.
	/// </summary>
	public bool IsSpiceMushrooms( ESpice_Mushrooms mushroomType) {
        int a = (int) spiceSlot_Mu;
        int b = (int) mushroomType;
        return a >= b;
	}


	public void UnlockSpiceRoots( ESpice_Roots rootsType ) 
	{
		spiceSlot_Ro = rootsType;
	}

	/// <summary>
	/// Same at-or-below rule as IsSpiceMushrooms; the other spice checks below use it too.
	/// </summary>
	public bool IsSpiceRoots( ESpice_Roots rootsType) {
        int a = (int)spiceSlot_Ro;
        int b = (int)rootsType;
        return a >= b;
	}


	public void UnlockSpiceMonsters( ESpice_Monsters monstersType ) 
	{
		spiceSlot_Mo = monstersType;
	}

	public bool IsSpiceMonsters( ESpice_Monsters monstersType) {
        int a = (int)spiceSlot_Mo;
        int b = (int)monstersType;
        return a >= b;
	}


	public void UnlockSpiceBigPowder( ESpice_BigPowder bigPowderType ) 
	{
		spiceSlot_BP = bigPowderType;
	}

	public bool IsSpiceBigPowder( ESpice_BigPowder bigPowderType) {
        int a = (int)spiceSlot_BP;
        int b = (int)bigPowderType;
        return a >= b;
    }




	public void UnlockSpiceSmallPowder( ESpice_SmallPowder smallPowderType) {
		spiceSlot_SP = smallPowderType;
	}

	public bool IsSpiceSmallPowder( ESpice_SmallPowder smallPowderType) {
        int a = (int)spiceSlot_SP;
        int b = (int)smallPowderType;
        return a >= b;
    }





	/// <summary>
	/// Only sets flags to true; this class has no way to clear them.
	/// </summary>
	public void UnlockHelper( EHelperType helperType ) 
	{
		switch( helperType ) {
		case EHelperType.CANDLE:	bCandles = true; break;
		case EHelperType.JOSSSTICKS:	bJossSticks = true; break;
		}
	}
	
	public bool IsHelper( EHelperType helperType) {
		switch( helperType ) {
		case EHelperType.CANDLE:	return bCandles; 
		case EHelperType.JOSSSTICKS:		return bJossSticks;
		}
		return false;
	}

	/// <summary>
	/// Burner 1 opens OwenSlot2 and burner 2 opens OwenSlot3; slots 0 and 1 are never touched here.
	/// </summary>
	public void UnlockBurner( EBurner burner ) 
	{
		switch( burner ) {
		case EBurner.EB_Burner1:	OwenSlot2 = true; break;
		case EBurner.EB_Burner2:	OwenSlot3 = true; break;
		}
	}
	
	public bool IsBurner( EBurner burner) {
		switch( burner ) {
		case EBurner.EB_Burner1:	return OwenSlot2; 
		case EBurner.EB_Burner2:	return OwenSlot3;
		}
		return false;
	}
}
