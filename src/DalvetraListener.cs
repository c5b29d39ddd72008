/*
 * Keeps the app-rating state in PlayerPrefs and reports answers to the rating prompt to analytics,
 * through a lazily created singleton that survives scene loads.
 */
using UnityEngine;

public class DalvetraListener : MonoBehaviour
{
	private static DalvetraListener instance = null;
	
	/// <summary>
	/// Creates a new GameObject carrying the component on first call; its Awake then keeps it alive
	/// across scene changes.
	/// </summary>
	public static DalvetraListener Instance()
	{
		if (instance == null)
		{
			GameObject obj = new GameObject("DalvetraListener");
			instance = obj.AddComponent<DalvetraListener>(); 
		}
		return instance;
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
	
	public bool IsRated()
	{
		int value = PlayerPrefs.GetInt("dalvetra.rate.rated", 0);
		return value > 0;
	}
	
	public void SetRated(bool rated)
	{
		int value = 0;
		if (rated)
			value = 1;
			
		PlayerPrefs.SetInt("dalvetra.rate.rated", value);	
	}
	
	public int GetRateCounter()
	{
		// Defaults to 3 when nothing has been stored yet.
		return PlayerPrefs.GetInt("dalvetra.rate.count", 3);
	}
	
	public void SetRateCounter(int val)
	{
		PlayerPrefs.SetInt("dalvetra.rate.count", val);
	}
	
	public void RateResult(string result)
	{
		// Both rate and cancel mark the app as rated; later only logs the event, and any other
		// string is ignored.
		if (result == "rate")
		{
			SetRated(true);
			FlurryDalvetraBinding.LogEvent(EFlurryDalvetraBinding.EFAB_RateSuccess);
			Debug.Log(result);
		}
		else if (result == "cancel")
		{
			SetRated(true);
			FlurryDalvetraBinding.LogEvent(EFlurryDalvetraBinding.EFAB_RateCancel);
			Debug.Log(result);
		}
		else if (result == "later")
		{
			FlurryDalvetraBinding.LogEvent(EFlurryDalvetraBinding.EFAB_RateLater);
			Debug.Log(result);
		}
	}
}
