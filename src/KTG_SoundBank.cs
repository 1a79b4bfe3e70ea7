using UnityEngine;

/// <summary>
/// Holds the KTG clips, assigned in the inspector. Callers reach it through the static instance;
/// the blood sprays are handed out at random by the static getters.
/// </summary>
public class KTG_SoundBank : MonoBehaviour {
	public AudioClip confirmSelect;
	public AudioClip changeSelect;
	public AudioClip titleMusic;
	public AudioClip knifeSlash;
	public AudioClip shockwaveKill;
	public AudioClip yinYangKill;
	public AudioClip spawnSound;
	
	public AudioClip[] bloodSprays;
	public AudioClip[] bloodSpraysShort;
	
	public static KTG_SoundBank instance;
	
	void Awake () {
		// Only the first bank to wake is kept, as with DD_SoundBank.
		if (instance == null) {
			instance = this;
		}
	}
	
	/// <summary>
	/// A random clip of bloodSprays; null when the array is empty.
	/// </summary>
	public static AudioClip GetBloodSpray() {
		return RandomClip(instance.bloodSprays);
	}
	
	/// <summary>
	/// A random clip of bloodSpraysShort; null when the array is empty.
	/// </summary>
	public static AudioClip GetBloodSprayShort() {
		return RandomClip(instance.bloodSpraysShort);
	}
	
	static AudioClip RandomClip(AudioClip[] clips) {
		if (clips == null || clips.Length == 0) {
			return null;
		}
		return clips[Random.Range(0, clips.Length)];
	}
}
