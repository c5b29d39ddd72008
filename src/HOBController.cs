using UnityEngine;

/// <summary>
/// The hidden-object minigame's controller. The game itself is not in the source: only the episode
/// chosen on the map (hobType), the scene's instance and its pause state remain.
/// </summary>
public class HOBController : MonoBehaviour
{
	public enum EHOBType
	{
		EHOB_0,
		EHOB_1,
		EHOB_2,
		EHOB_3,
		EHOB_4,
		EHOB_DAY_OF_POWER,
	}

	public static EHOBType hobType;

	public static HOBController Instance()
	{
		return FindObjectOfType(typeof(HOBController)) as HOBController;
	}

	public bool GetPaused()
	{
		return false;
	}
}
