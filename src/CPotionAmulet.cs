/*
 * Serializable CPotionItem subtype that adds one EAmulet field, amuletType.
 */
using UnityEngine;

[System.Serializable]
public class CPotionAmulet : CPotionItem
{
	public EAmulet amuletType;
}
