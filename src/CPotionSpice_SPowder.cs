/*
 * CPotionItem subtype adding an integer level and an ESpice_SmallPowder type.
 */
using UnityEngine;

[System.Serializable]
public class CPotionSpice_SPowder : CPotionItem
{
	public int level;
	public ESpice_SmallPowder spiceType;
}
