/*
 * Serializable CPotionItem subtype adding an EPotionBase value and a Color.
 */
using UnityEngine;

[System.Serializable]
public class CPotionBaseType : CPotionItem 
{
	public EPotionBase baseType;
	public Color color;
}
