// Part of the Unibill stand-in (the billing plug-in is not on this machine): delivers a store answer on a later frame.
using UnityEngine;

// A hidden object, kept across loads, that runs one answer in its first Update and then goes.
// Each answer has its own object, so no reference outlives a Host.Reset.
public class UnibillAnswer : MonoBehaviour
{
	System.Action answer;

	public static void Later(System.Action answer)
	{
		GameObject go = new GameObject("Unibill answer");
		Object.DontDestroyOnLoad(go);
		UnibillAnswer a = go.AddComponent<UnibillAnswer>();
		a.answer = answer;
	}

	void Update()
	{
		System.Action run = answer;
		answer = null;
		Destroy(gameObject);
		if (run != null)
			run();
	}
}
