// Stand-ins for the outside services: analytics, adverts, leaderboard and toasts print what they would do.
using System;
using UnityEngine;

// Stand-in for the analytics plugin: prints each event.
public class GoogleAnalytics : MonoBehaviour
{
	public static GoogleAnalytics Instance;

	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void LogEvent(string category, string action, string label, long value)
	{
		Console.WriteLine("Analytics event: " + category + " | " + action + " | " + label + " | " + value);
	}

	public void LogScreen(string name)
	{
		Console.WriteLine("Analytics screen: " + name);
	}
}

// Stand-in for the banner and full-screen ad network: prints what would show.
public static class AdHandler
{
	public static void showLargeAd()
	{
		Console.WriteLine("Ad: large");
	}

	public static void hideAdverts()
	{
		Console.WriteLine("Ad: hide");
	}

	public static void showTopRightAdvert(bool a, bool b)
	{
		Console.WriteLine("Ad: top right");
	}
}

// Stand-in for the online leaderboard service: prints each call, no sign-in.
public static class PlayConnect
{
	public static void shareScore(float score)
	{
		Console.WriteLine("Leaderboard: share " + score);
	}

	public static void showLeaderboard()
	{
		Console.WriteLine("Leaderboard: show");
	}
}

// Stand-in for the native toast popup: prints the text.
public static class NativeTools
{
	public static void doToast(string text)
	{
		Console.WriteLine("Toast: " + text);
	}
}
