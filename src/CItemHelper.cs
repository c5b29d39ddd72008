using System;
using UnityEngine;

/// <summary>
/// mala postac pomagajaca zrobic okreslony procent
/// eliksiru.
/// </summary>
[System.Serializable]
public class CItemHelper
{
	public string name;
	public EHelperType type;
	public bool bBought = false;

	public int shopValue;

	public string prefab;
	public string description;
	
	public Texture icon;
	
	public void Buy() {
		bBought = true;
	}
	
	public void Release() {
		bBought = false;
	}
}
