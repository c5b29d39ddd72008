/*
 * CPotionItem subtype adding an EBootle type plus chanceToGet, boilTime and boilLimit.
 */
using UnityEngine;

[System.Serializable]
public class CPotionBottle : CPotionItem
{
	public EBootle bottleType;
	public int chanceToGet;
	public float boilTime;
	public float boilLimit;
}
