/*
 * CPotionItem subtype adding an integer level and an ESpice_Mushrooms type.
 */
using UnityEngine;

[System.Serializable]
public class CPotionSpice_Mushrooms : CPotionItem
{
public int level;
public ESpice_Mushrooms spiceType;
}
