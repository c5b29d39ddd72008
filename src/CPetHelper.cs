/*
 * Pet shop entry looked up by type; CGameData.Refresh sets bBought from CProfileManager's pet
 * flags.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CPetHelper
{
	public string name;
	public EPetType type;
	public bool bBought = false;
	
	public int shopValue;
	public string prefab;

	public string description;
	
	public Texture icon;
    public string inappID;

	public void Unlock() {
		bBought = true;
	}
}
