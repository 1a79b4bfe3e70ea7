using UnityEngine;

/// Audio helpers on the GameManager object: the current music source, the mute state
/// (UniversalVolume, restored by GameManager after each load) and one-shot sounds that outlive
/// a scene load.
public class AudioUtility : MonoBehaviour
{
	public static AudioSource CurMusicSource;
	public static float UniversalVolume = 1f; // 0 when muted

	void Awake()
	{
		// starts from the listener's current volume
		UniversalVolume = AudioListener.volume;
	}

	/// Plays clip once at position on a temporary object (pitch copied from template when given),
	/// kept across loads and destroyed after the clip's length.
	public static GameObject PlayOneShot(AudioClip clip, Vector3 position, float volume, AudioSource template = null)
	{
		GameObject obj = new GameObject("One shot audio");
		obj.transform.position = position;
		AudioSource source = obj.AddComponent<AudioSource>();
		if (template != null)
			source.pitch = template.pitch;
		source.clip = clip;
		source.volume = volume;
		source.Play();
		DontDestroyOnLoad(obj);
		Destroy(obj, clip != null ? clip.length : 0f);
		return obj;
	}

	/// Mutes (volume 0) or unmutes (volume 1) everything.
	public static void SetMute(bool mute)
	{
		UniversalVolume = mute ? 0f : 1f;
		AudioListener.volume = UniversalVolume;
	}

	/// Flips the mute state.
	public static void Mute()
	{
		SetMute(AudioListener.volume > 0f);
	}
}
