// Stand-in for the NerdGPG Google Play Games plug-in (not on this machine): sign-in is local; scores and achievements are kept in memory and logged.
using System;
using System.Collections.Generic;

public class NerdGPG
{
	static NerdGPG instance;

	bool signedIn;
	readonly Dictionary<string, long> scores = new Dictionary<string, long>();
	readonly HashSet<string> unlocked = new HashSet<string>();
	readonly Dictionary<string, int> steps = new Dictionary<string, int>();

	public static NerdGPG Instance()
	{
		if (instance == null)
			instance = new NerdGPG();
		return instance;
	}

	// Read-only views for tests.
	// Best score submitted per leaderboard id.
	public static IReadOnlyDictionary<string, long> Scores { get { return Instance().scores; } }
	// Achievement ids unlocked.
	public static IReadOnlySet<string> UnlockedAchievements { get { return Instance().unlocked; } }

	// Forgets sign-in, scores and achievements (tests boot many times in one process).
	public static void Reset()
	{
		instance = new NerdGPG();
	}

	public void init()
	{
		Log("init");
	}

	// Signs in at once (there is no account to ask); callback(true) when given.
	public void signIn(Action<bool> callback)
	{
		signedIn = true;
		Log("signed in");
		if (callback != null)
			callback(true);
	}

	public void signOut()
	{
		signedIn = false;
		Log("signed out");
	}

	public bool isSignedIn()
	{
		return signedIn;
	}

	// Keeps the best score of each leaderboard.
	public void submitScore(string leaderboardId, long score, Action<bool> callback)
	{
		string id = leaderboardId ?? "";
		long best;
		if (!scores.TryGetValue(id, out best) || score > best)
			scores[id] = score;
		Log("score " + score + " submitted to " + id + (signedIn ? "" : " (signed out)"));
		if (callback != null)
			callback(true);
	}

	public void unlockAchievement(string achievementId, Action<bool> callback)
	{
		string id = achievementId ?? "";
		bool isNew = unlocked.Add(id);
		Log("achievement " + id + (isNew ? " unlocked" : " already unlocked") + (signedIn ? "" : " (signed out)"));
		if (callback != null)
			callback(true);
	}

	public void incrementAchievement(string achievementId, int numSteps, Action<bool> callback)
	{
		string id = achievementId ?? "";
		int now;
		steps.TryGetValue(id, out now);
		now += numSteps;
		steps[id] = now;
		Log("achievement " + id + " +" + numSteps + " steps (" + now + ")" + (signedIn ? "" : " (signed out)"));
		if (callback != null)
			callback(true);
	}

	// The plug-in's own screens: only logged.
	public void showAchievements()
	{
		Log("show achievements (" + unlocked.Count + " unlocked)");
	}

	public void showAllLeaderBoards()
	{
		Log("show all leaderboards (" + scores.Count + " boards)");
	}

	static void Log(string message)
	{
		UnityEngine.Debug.Log("NerdGPG: " + message);
	}
}
