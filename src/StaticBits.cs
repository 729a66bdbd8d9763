/*
 * Holds app identifiers and opens the store page for this app's bundle ID.
 */
using UnityEngine;

public static class StaticBits
{
	public const string bundleID = "com.example.seaplane";
	public const string IASID = "seaplane";
	public const string moreGamesURL = "http://ads.example/more";
	
	public static void RateMe()
	{
		Application.OpenURL("market://details?id=" + bundleID);
	}
}
