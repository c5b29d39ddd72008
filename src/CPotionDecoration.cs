/*
 * Serializable CPotionItem subtype whose only added field is an EDecoration.
 */
using UnityEngine;

[System.Serializable]
public class CPotionDecoration : CPotionItem
{
	public EDecoration decorationType;
}
