/*
 * Serializable in-app purchase entry that CGameData looks up by its type field.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CInAPP
{
	public string name;
	public EInAPP type;
	
	public int shopValue;
	public int itemValue;

	public string description;
	
	public Texture icon;
}
