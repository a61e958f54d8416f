// Stand-in for the Steam client (the SteamManager of the Steamworks.NET sample): Steam is always there.
using UnityEngine;

public class SteamManager : MonoBehaviour
{
	public static bool Initialized { get { return true; } }
}
