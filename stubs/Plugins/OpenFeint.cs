// Stand-in for the OpenFeint achievements plug-in (OpenFeint): there is no OpenFeint service; each
// call writes to the log.
using UnityEngine;

public static class OpenFeint
{
	public static void UnlockAchievement(string achievementId) { Debug.Log("[OpenFeint] UnlockAchievement " + achievementId); }

	public static void LaunchDashboard() { Debug.Log("[OpenFeint] LaunchDashboard"); }
}
