// Stand-in for the Steam client (Steamworks.NET): achievements and stats kept in memory for the run.
using System.Collections.Generic;

namespace Steamworks
{
	// Every name counts as defined: a stat never set reads 0 and an achievement never set reads locked.
	public static class SteamUserStats
	{
		static Dictionary<string, int> stats = new Dictionary<string, int>();
		static HashSet<string> achieved = new HashSet<string>();

		public static bool GetStat(string name, out int data)
		{
			stats.TryGetValue(name, out data);
			return true;
		}

		public static bool SetStat(string name, int data)
		{
			stats[name] = data;
			return true;
		}

		// Nothing to upload: what was set is already kept.
		public static bool StoreStats()
		{
			return true;
		}

		public static bool SetAchievement(string name)
		{
			achieved.Add(name);
			return true;
		}

		public static bool ClearAchievement(string name)
		{
			achieved.Remove(name);
			return true;
		}

		public static bool GetAchievement(string name, out bool achievedNow)
		{
			achievedNow = achieved.Contains(name);
			return true;
		}
	}
}
