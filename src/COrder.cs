using System;
using UnityEngine;

/// <summary>
/// zamowienie, ktore pojawia sie na ekranie durk
/// </summary>
[System.Serializable]
public class COrder
{
    public EBootle	            potionBottle;
    public EPotionBase          potionBase;
    public ESpice_SmallPowder   potionSpice1;
	public ESpice_BigPowder   potionSpice2;
	public ESpice_Monsters   potionSpice3;
	public ESpice_Roots   potionSpice4;
    public ESpice_Mushrooms   potionSpice5;
    public EDecoration          potionDecoration;
    public EAmulet              potionAmulet;

	
	/// <summary>
	/// Default order: classic bottle, LOCKED base, no spices, decoration or amulet.
	/// </summary>
	public COrder() {
		potionBottle = EBootle.CLASSIC;
		potionBase = EPotionBase.LOCKED;
		potionSpice1 = ESpice_SmallPowder.NONE;
		potionSpice2 = ESpice_BigPowder.NONE;;
		potionSpice3 = ESpice_Monsters.NONE;;
		potionSpice4 = ESpice_Roots.NONE;
        potionSpice5 = ESpice_Mushrooms.NONE;
		potionDecoration = EDecoration.NONE;
		potionAmulet = EAmulet.NONE;
	}


	/// <summary>
	/// Same defaults as the constructor; returns this so the call can be chained.
	/// </summary>
	public COrder Reset() {
		potionBottle = EBootle.CLASSIC;
		potionBase = EPotionBase.LOCKED;
		potionSpice1 = ESpice_SmallPowder.NONE;
		potionSpice2 = ESpice_BigPowder.NONE;;
		potionSpice3 = ESpice_Monsters.NONE;;
		potionSpice4 = ESpice_Roots.NONE;
        potionSpice5 = ESpice_Mushrooms.NONE;
		potionDecoration = EDecoration.NONE;
		potionAmulet = EAmulet.NONE;
		return this;
	}


	/// <summary>
	/// Sums item values: bottle and base always count, other parts only when set, e.g. bottle 10
	/// plus base 20 plus one spice 5 gives 35.
	/// </summary>
	public int	GetPotionValue( ) {
		int sum  = 0;
		
		CGameData gd = CGameData.Instance();
		// Bottle and base must have entries in CGameData, or the lookup returns null and the
		// access throws.
		sum += gd.GetBottle( potionBottle ).itemValue;
		sum += gd.GetPotionBase( potionBase ).itemValue;
		if( potionDecoration != EDecoration.NONE ) sum += gd.GetDecoration( potionDecoration ).itemValue;
		if( potionSpice3 !=	ESpice_Monsters.NONE ) sum +=  gd.GetMonster( potionSpice3 ).itemValue;
		if( potionSpice5 !=	ESpice_Mushrooms.NONE ) sum += gd.GetMushroom( potionSpice5 ).itemValue;
		if( potionSpice1 !=	ESpice_SmallPowder.NONE ) sum += gd.GetSmallPowder( potionSpice1 ).itemValue;
		if( potionSpice2 !=	ESpice_BigPowder.NONE ) sum += gd.GetBigPowder( potionSpice2 ).itemValue;
		if( potionSpice4 !=	ESpice_Roots.NONE ) sum += gd.GetRoots( potionSpice4 ).itemValue;
		if( potionAmulet != EAmulet.NONE) sum += gd.GetAmulet( potionAmulet ).itemValue;
		
		return sum;
	}
	
	
	/// <summary>
	/// Prints to console, contents of this order.
	/// </summary>
	public void Print() {
		Debug.Log("base: " + potionBase + " spices: " + 
			potionSpice1 + " , " + potionSpice2 +  " , " + potionSpice3 +  " , " + potionSpice4 + " , " + potionSpice5 + 
			" decor: "+ potionDecoration + " and amulet: "+ potionAmulet);
	}
	
	/// <summary>
	/// Check whether there's a match of the potion stuff,
	/// including base, monster, big, small and decoration.
	/// </summary>
	/// <param name='o'>
	/// The order that is to be compared.
	/// </param>
	public bool EqualsPotion(COrder o) {
		// Bottle and amulet are not part of this match; amulets are checked by EqualsAmulet.
		bool match = true;
		if( o == null ) return false;
		if( potionBase != o.potionBase ) match = false;
		if( potionDecoration != o.potionDecoration ) match = false;
		if( potionSpice1 != o.potionSpice1 ) match = false;
		if( potionSpice2 != o.potionSpice2 ) match = false;
		if( potionSpice3 != o.potionSpice3 ) match = false;
        if (potionSpice4 != o.potionSpice4) match = false;
		if( potionSpice5 != o.potionSpice5 ) match = false;

		return match;
	}
	
	/// <summary>
	/// Check whether there's a match of the amulet thing.
	/// </summary>
	/// <param name='c'>
	/// The order that is to be compared.
	/// </param>
	public bool EqualsAmulet( COrder c ) {
		// Compares amulets only; c must not be null.
		if( potionAmulet == c.potionAmulet) return true;
		return false;
	}
}
