/*
 * Serializable pair that CGameData uses to map a customer type to a prefab name.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CCharacter
{
	public string prefab;
	public ECustomerType type;
}
