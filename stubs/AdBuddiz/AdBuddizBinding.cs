// Stand-in for the AdBuddiz ad plug-in binding (not on this machine): no ads; the calls are logged.
public static class AdBuddizBinding
{
	public static void init()
	{
		UnityEngine.Debug.Log("AdBuddiz: init");
	}

	public static void showAd()
	{
		UnityEngine.Debug.Log("AdBuddiz: showAd (no ad shown)");
	}
}
