// Stands in for the store platform's achievement service, which cannot be had here: it records
// and logs each achievement unlocked.
using System.Collections.Generic;
using UnityEngine;

public class Platform
{
	static Platform platform = new Platform();

	public List<string> unlockedAchievements = new List<string>();

	public static Platform Get() { return platform; }

	public void UnlockAchievement(string name)
	{
		unlockedAchievements.Add(name);
		Debug.Log("Achievement unlocked: " + name);
	}
}
