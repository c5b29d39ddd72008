/*
 * Owen shop entry; CGameData keys it by bFirst, and Refresh sets bBought from OwenSlot2 or
 * OwenSlot3.
 */
using System;
using UnityEngine;

[System.Serializable]
public class COwenItem
{
	
	public string name;
	public bool bFirst;
	public bool bBought = false;

	public int shopValue;
	
	public string description;
	
	public Texture icon;
	
	public void Unlock() {
		bBought = true;
	}
}
