/*
 * CPotionItem subtype adding an integer level and an ESpice_Monsters type.
 */
using UnityEngine;

[System.Serializable]
public class CPotionSpice_Monsters : CPotionItem
{
	public int level;
	public ESpice_Monsters spiceType;
}
