/*
 * Serializable data inherited by the CPotion item subtypes: name, unlock flag, values, prefab,
 * description and icon.
 */
using UnityEngine;

[System.Serializable]
public class CPotionItem
{
	public string name;
	public bool bUnlocked;
	public int shopValue;
	public int itemValue;
	public string prefab;
	public string description;
	public Texture icon;
}
