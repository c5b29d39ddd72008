/*
 * CPotionItem subtype adding an integer level and an ESpice_BigPowder type.
 */
using UnityEngine;

[System.Serializable]
public class CPotionSpice_BPowder : CPotionItem
{
	public int level;
	public ESpice_BigPowder spiceType;
}
