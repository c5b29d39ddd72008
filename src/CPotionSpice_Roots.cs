/*
 * CPotionItem subtype adding an integer level and an ESpice_Roots type.
 */
using UnityEngine;

[System.Serializable]
public class CPotionSpice_Roots : CPotionItem
{
	public int level;
	public ESpice_Roots spiceType;
}
