// Stands in for the Swarm plug-in and its leaderboard server: scores are kept in memory.
using System.Collections.Generic;
using UnityEngine;

public static class Swarm
{
	public static void init(int appId, string appKey)
	{
		Debug.Log("[Swarm] init " + appId);
	}
}

public static class SwarmLeaderboard
{
	static Dictionary<int, List<int>> scores = new Dictionary<int, List<int>>();

	public static void submitScore(int id, int score)
	{
		if (!scores.ContainsKey(id))
		{
			scores[id] = new List<int>();
		}
		scores[id].Add(score);
		Debug.Log("[Swarm] submit " + score + " to leaderboard " + id);
	}

	/// <summary>
	/// Only logs this stub's stored scores, highest first; no leaderboard screen is shown.
	/// </summary>
	public static void showLeaderboard(int id)
	{
		List<int> best = scores.ContainsKey(id) ? new List<int>(scores[id]) : new List<int>();
		best.Sort((a, b) => b.CompareTo(a));
		Debug.Log("[Swarm] leaderboard " + id + ": " + string.Join(", ", best));
	}
}
