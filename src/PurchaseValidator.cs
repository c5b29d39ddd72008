/*
 * Offers static checks and payment of in-game money against the current profile's balance, plus a
 * cached scene lookup of the component.
 */
using UnityEngine;

public class PurchaseValidator : MonoBehaviour {
	private static PurchaseValidator instance;
	
	public static PurchaseValidator Instance()
	{
		if(instance) {return instance;}
		
		instance = FindObjectOfType(typeof(PurchaseValidator)) as PurchaseValidator;
		return instance;
	}

	public static bool CheckIfEnoughMoney(int cost)
	{
		int money = CProfileManager.Instance().CurrentProfile().barItemsData.money;
		// The check passes when the cost equals the balance: money 100 and cost 100 return true.
		if (cost <= money)
		{
			return true;
		}
		return false;
	}

	public static void PayInGame(int cost)
	{
		CProfileManager.Instance().CurrentProfile().barItemsData.money -= cost;
	}

	public static bool CheckInAPP(string name)
	{
		return true;
	}
}
