/*
 * Builds random potion orders from the current profile's bar items. GetNewOrder picks a base,
 * preferring bases no desk slot shows, then one or more distinct spices. It also adds a decoration
 * and an amulet, each by its own percent chance. Each pick draws a rank among the filled slots and
 * steps it past the empty ones to get a slot index. RecalculateGeneratorRanges and its helpers
 * only fill the ranges that PrintRanges logs.
 */
using UnityEngine;
using System.Collections.Generic;

public class OrderGeneratorController : MonoBehaviour
{
	private int					decorRange;
	private int					amuletRange;
	/// <summary>
	/// Refreshed from the profile at the start of each GetNewOrder and read by the range helpers.
	/// </summary>
	private CBarItemsData		barData;
	
	/// <summary>
	/// Compared with a draw of 0 to 100 (the upper bound of Random.Range is excluded), so 75
	/// succeeds on 75 of 101 values.
	/// </summary>
	public int					chanceForAmulet			= 75;	//this value is percent
	public int					chanceForDecoration		= 75;
	
	//define instance, defining as a singleton:
	private static OrderGeneratorController			instance;
	
	void Awake()
	{
		instance = this;
	}

	//get instance, defining as a singleton:
	public static			OrderGeneratorController		Instance()
	{
		// The search result is not stored, so each call before Awake searches again.
		if (instance )
		{
			return instance;
		}
		
		return FindObjectOfType(typeof(OrderGeneratorController)) as OrderGeneratorController;
	}
	
	//main method
	public COrder			GetNewOrder(int maxSpices)
	{
		COrder newOrder = new COrder();
		
		barData = CProfileManager.Instance().CurrentProfile().barItemsData;
		RecalculateGeneratorRanges();
		
		List<DeskSlotController>	deskSlots = LevelController.Instance().GetDeskSlots();
		int							occupiedBase = 0;
		int							allBaseCount = 0;
		
		// Builds a bit mask with one bit per base value on the desk, skipping locked slots.
		// allBaseCount counts distinct bases, so two slots with the same base count once.
		for (int i = 0; i < deskSlots.Count; ++i)
		{
			EPotionBase				deskBase = deskSlots[i].GetBase();
			if (deskBase != EPotionBase.LOCKED && (occupiedBase & (1 << (int)deskBase)) == 0)
			{
				occupiedBase |= 1 << (int)deskBase;
				++allBaseCount;
			}
		}
		
		int							availableBaseCount = 0;
		if (barData.baseSlot0 != EPotionBase.LOCKED) availableBaseCount++;
		if (barData.baseSlot1 != EPotionBase.LOCKED) availableBaseCount++;
		if (barData.baseSlot2 != EPotionBase.LOCKED) availableBaseCount++;
		if (barData.baseSlot3 != EPotionBase.LOCKED) availableBaseCount++;
		if (barData.baseSlot4 != EPotionBase.LOCKED) availableBaseCount++;
		if (barData.baseSlot5 != EPotionBase.LOCKED) availableBaseCount++;
		
		// When the desk already shows as many bases as are unlocked, the base is drawn from 0 to
		// availableBaseCount - 1 with nothing excluded.
		if (allBaseCount >= availableBaseCount)
		{
			newOrder.potionBase = (EPotionBase)Random.Range(0, availableBaseCount);
		}
		else
		{
			// Draws a rank among the free bases, then steps the value past each occupied bit at or
			// below it, so that it lands on that free base.
			int							tempRandomBase = Random.Range(0, availableBaseCount - allBaseCount);
			// Example: desk bits 0 and 2, four bases, rank 1. Bit 0 lifts the value to 2, bit 1 is
			// free, bit 2 lifts it to 3, and the loop then stops. The result is base 3, the second
			// free base after 1.
			for (int i = 0; i <= tempRandomBase; ++i)
			{
				if (((1 << i) & occupiedBase) != 0)
				{
					tempRandomBase++;
				}
			}
			newOrder.potionBase = (EPotionBase)tempRandomBase;
		}
		
		List<int> generated		= new List<int>();
		List<int> ranks			= new List<int>();
		
		int	numberOfAvailableSpices	= 0;
		int numberOfDecorations		= 0;
		int	numberOfAmulets			= 0;
		
		if (barData.spiceSlot_BP != ESpice_BigPowder.NONE) ++numberOfAvailableSpices;
		if (barData.spiceSlot_Mo != ESpice_Monsters.NONE) ++numberOfAvailableSpices;
		if (barData.spiceSlot_Mu != ESpice_Mushrooms.NONE) ++numberOfAvailableSpices;
		if (barData.spiceSlot_Ro != ESpice_Roots.NONE) ++numberOfAvailableSpices;
		if (barData.spiceSlot_SP != ESpice_SmallPowder.NONE) ++numberOfAvailableSpices;
		
		if (barData.decorationSlot0 != EDecoration.NONE)	++numberOfDecorations;
		if (barData.decorationSlot1 != EDecoration.NONE)	++numberOfDecorations;
		if (barData.decorationSlot2 != EDecoration.NONE)	++numberOfDecorations;
		if (barData.decorationSlot3 != EDecoration.NONE)	++numberOfDecorations;
		
		if (barData.amuletSlot0 != EAmulet.NONE)			++numberOfAmulets;
		if (barData.amuletSlot1 != EAmulet.NONE)			++numberOfAmulets;
		if (barData.amuletSlot2 != EAmulet.NONE)			++numberOfAmulets;
		if (barData.amuletSlot3 != EAmulet.NONE)			++numberOfAmulets;
		
		// The spice count is drawn from 1 up to the smaller of maxSpices and the filled spice
		// slots.
		maxSpices = Mathf.Min(maxSpices, numberOfAvailableSpices);
		
		int	numberOfSpices	= Random.Range(1, maxSpices + 1);
		int[] values		= new int[numberOfSpices];
		
		// Each draw picks from one fewer rank than the one before. After the collision raises
		// below, the ranks still stay within the filled slots.
		for (int counter = 0; counter < numberOfSpices; ++counter)
		{
			values[counter] = Random.Range(0, numberOfAvailableSpices - counter);
		}
		
		for (int counter = 0; counter < numberOfSpices; ++counter)
		{
			// Raises the value past every rank already taken and restarts the scan after each
			// raise, so each rank appears once. With ranks [1, 2], a draw of 1 becomes 2, then 3.
			for (int i = 0; i < ranks.Count; ++i)
			{
				if (ranks[i] == values[counter])
				{
					values[counter]++;
					i = -1;
				}
			}
			ranks.Add(values[counter]);
			
			// Maps the rank to a slot index in the order Mushrooms 0, Roots 1, Monsters 2,
			// BigPowder 3, SmallPowder 4, adding one for each empty slot at or below it. The
			// ascending order lets a raise carry past a later empty slot; with Roots empty, rank 1
			// becomes 2, Monsters.
			if (barData.spiceSlot_Mu == ESpice_Mushrooms.NONE && values[counter] >= 0)	values[counter] += 1;
			if (barData.spiceSlot_Ro == ESpice_Roots.NONE && values[counter] >= 1)	values[counter] += 1;
			if (barData.spiceSlot_Mo == ESpice_Monsters.NONE && values[counter] >= 2)	values[counter] += 1;
			if (barData.spiceSlot_BP == ESpice_BigPowder.NONE && values[counter] >= 3)	values[counter] += 1;
			if (barData.spiceSlot_SP == ESpice_SmallPowder.NONE && values[counter] >= 4)	values[counter] += 1;
			
			generated.Add(values[counter]);
		}
		
		// Index 4 fills potionSpice1 and index 0 fills potionSpice5, so the field numbers run
		// opposite to the slot order.
		if (generated.Contains(4))	newOrder.potionSpice1 = barData.spiceSlot_SP;
		if (generated.Contains(3))	newOrder.potionSpice2 = barData.spiceSlot_BP;
		if (generated.Contains(2))	newOrder.potionSpice3 = barData.spiceSlot_Mo;
		if (generated.Contains(1))	newOrder.potionSpice4 = barData.spiceSlot_Ro;
		if (generated.Contains(0))	newOrder.potionSpice5 = barData.spiceSlot_Mu;
	
		
		//generating own decoration in %
		if (CalculateProbability(chanceForDecoration))
		{
			int	finalRandomDecoration = Random.Range(0, numberOfDecorations);
			
			// Uses the same skip over four slots as the spices. If all four slots are empty, a
			// draw of 0 climbs to 4 and matches no case, so the order gets no decoration.
			if (barData.decorationSlot0 == EDecoration.NONE && finalRandomDecoration >= 0)	finalRandomDecoration += 1;
			if (barData.decorationSlot1 == EDecoration.NONE && finalRandomDecoration >= 1)	finalRandomDecoration += 1;
			if (barData.decorationSlot2 == EDecoration.NONE && finalRandomDecoration >= 2)	finalRandomDecoration += 1;
			if (barData.decorationSlot3 == EDecoration.NONE && finalRandomDecoration >= 3)	finalRandomDecoration += 1;
			
			switch (finalRandomDecoration)
			{
			case 0:		newOrder.potionDecoration = barData.decorationSlot0;	break;
			case 1:		newOrder.potionDecoration = barData.decorationSlot1;	break;
			case 2:		newOrder.potionDecoration = barData.decorationSlot2;	break;
			case 3:		newOrder.potionDecoration = barData.decorationSlot3;	break;
			}
		}
		
		//generating own amulet in %
		if (CalculateProbability(chanceForAmulet))
		{
			int finalRandomAmulet	= Random.Range(0, numberOfAmulets);
			if (barData.amuletSlot0 == EAmulet.NONE && finalRandomAmulet >= 0)	finalRandomAmulet += 1;
			if (barData.amuletSlot1 == EAmulet.NONE && finalRandomAmulet >= 1)	finalRandomAmulet += 1;
			if (barData.amuletSlot2 == EAmulet.NONE && finalRandomAmulet >= 2)	finalRandomAmulet += 1;
			if (barData.amuletSlot3 == EAmulet.NONE && finalRandomAmulet >= 3)	finalRandomAmulet += 1;
			
			switch (finalRandomAmulet)
			{
			case 0:		newOrder.potionAmulet = barData.amuletSlot0;	break;
			case 1:		newOrder.potionAmulet = barData.amuletSlot1;	break;
			case 2:		newOrder.potionAmulet = barData.amuletSlot2;	break;
			case 3:		newOrder.potionAmulet = barData.amuletSlot3;	break;
			}
		}
		
		return newOrder;
	}
	
	private bool			CalculateProbability(int chance)
	{
		int random = Random.Range(0, 101);
		if (random < chance)
		{
			return true;
		}
		return false;
	}
	
	private void			RecalculateGeneratorRanges()
	{
		decorRange	= GetDecorationRange();
		amuletRange	= GetAmuletRange();
	}

	private int				GetDecorationRange()
	{
		int				range = 0;
		
		// Counts filled slots only up to the first empty one. Slots filled, empty, filled, filled
		// give 1, where GetNewOrder counts 3.
		if (barData.decorationSlot0 != EDecoration.NONE)
			range++;
		else
		{
			Debug.LogWarning("NO DECORATIONS");
			return range;
		}
		
		if (barData.decorationSlot1 != EDecoration.NONE)
			range++;
		else
			return range;
		
		if (barData.decorationSlot2 != EDecoration.NONE)
			range++;
		else
			return range;
		
		if (barData.decorationSlot3 != EDecoration.NONE)
			range++;
		
		return range;
	}
	
	private int				GetAmuletRange()
	{
		int				range = 0;
		
		if (barData.amuletSlot0 != EAmulet.NONE)
			range++;
		else
		{
			Debug.LogWarning("NO AMULET");
			return range;
		}
		
		if (barData.amuletSlot1 != EAmulet.NONE)
			range++;
		else
			return range;
		
		if (barData.amuletSlot2 != EAmulet.NONE)
			range++;
		else
			return range;
		
		if (barData.amuletSlot3 != EAmulet.NONE)
			range++;
		
		return range;
	}
	
	private void			PrintRanges()
	{
		print("decor: " + decorRange);
		print("amulet: " + amuletRange);
	}
}
