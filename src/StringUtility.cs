using UnityEngine;

/// String helpers.
public static class StringUtility
{
	/// Seconds as hours, minutes and seconds, e.g. "1:05:09".
	public static string TimeToStringHours(float seconds)
	{
		int total = WholeSeconds(seconds);
		return string.Format("{0}:{1:00}:{2:00}", total / 3600, (total / 60) % 60, total % 60);
	}

	/// Seconds as minutes and seconds, e.g. "2:07" (minutes are not capped at 59).
	public static string TimeToStringMinutes(float seconds)
	{
		int total = WholeSeconds(seconds);
		return string.Format("{0}:{1:00}", total / 60, total % 60);
	}

	// Whole seconds, never negative.
	private static int WholeSeconds(float seconds)
	{
		if (seconds < 0f)
			return 0;
		return (int)seconds;
	}
}
