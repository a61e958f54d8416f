/*
 * Wraps Steamworks user stats. Start registers the singleton and disables the object when
 * SteamManager is not initialized, so the Steam calls below are skipped. Every achievement check
 * writes into the shared unlockTest field, and each caller reads it right after.
 */
using UnityEngine;
using Steamworks;

public class SteamAchievementsScript : MonoBehaviour {
	public static SteamAchievementsScript instance;
	
	bool unlockTest;
	int statInt;
	private int debugInt;

	public int lockAchievementID = 0;

	void Start () {
		// instance is set before the Steam check, so callers still find an instance when Steam is
		// off.
		instance = this;
		if(!SteamManager.Initialized)
		{
			gameObject.SetActive(false);
			return;
		}
	}


	void Update()
	{
		// stat_0 is read into debugInt once per frame.
		SteamUserStats.GetStat ("stat_0", out debugInt);
	}
	
	public void UnlockSteamAchievement (string ID) {	//Basic function to give achievements
		if (!SteamManager.Initialized){
			return;
		}
		TestSteamAchievement (ID);

		// An achievement is set and stored only if it is not already unlocked.
		if (!unlockTest)
		{
			SteamUserStats.SetAchievement (ID);
			SteamUserStats.StoreStats ();
		}
	}

	public void updateStatistics (string ID, int points) {
		if (!SteamManager.Initialized){
			return;
		}
        // The points are added to the current integer value of the stat, and the new total is
        // stored.
        SteamUserStats.GetStat (ID, out statInt);
        SteamUserStats.SetStat (ID, statInt + points);
        SteamUserStats.StoreStats ();
    }
	
	public void DEBUG_LockSteamAchievement (string ID) {
		TestSteamAchievement (ID);
		
		if (unlockTest)
		{
			SteamUserStats.ClearAchievement (ID);
		}
	}

	public bool GetSteamAchievementStatus(string ID) {
		TestSteamAchievement (ID);
		return unlockTest;
	}
	
	private void TestSteamAchievement (string ID)			//Checks if achievement has been acquired
	{
		SteamUserStats.GetAchievement (ID, out unlockTest);
	}	
}
