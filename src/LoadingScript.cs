/*
 * Counts app launches in player preferences, reports the total to analytics when available, then
 * loads scene index 1.
 */
using UnityEngine;


public class LoadingScript : MonoBehaviour 
{
	void Awake()
	{
		int numLoads = PlayerPrefs.GetInt("numLoads", 0);
		numLoads += 1;
		PlayerPrefs.SetInt("numLoads", numLoads);
		
		if (GoogleAnalytics.Instance != null)
		{
			GoogleAnalytics.Instance.LogEvent("Total App Launches",numLoads.ToString(),string.Empty,0);
		}
		
		Application.LoadLevel(1);
	}
}
