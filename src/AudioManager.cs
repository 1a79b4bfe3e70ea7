/*
 * Holds the SFX and music volume levels in a singleton and scales one-shot playback by them. Every
 * static member goes through `instance`, so Awake must have run first. Startup reads the stored
 * volumes from GameManager's settings table, where each is held as four raw bytes, decodes and
 * clamps them to 0..1, and then pushes the music volume to the current music source. One-shots are
 * played either through AudioUtility or through AudioSource.PlayClipAtPoint at the world origin.
 */
using UnityEngine;

public class AudioManager : Manager
{
    #region New properties
    /// <summary>
    /// Only the first AudioManager to wake is kept here; later ones leave it unchanged.
    /// </summary>
    public static AudioManager instance;

    public float sfxVolume = 1.0f;

    public float musicVolume = 1.0f;

    public string sfxTag = "SFX";
    public string musicTag = "Music";

    /// <summary>
    /// Unlike SetMusicVolume, this setter neither clamps the value nor updates the playing music
    /// source.
    /// </summary>
    public static float MusicVolume
    {
        get { return instance.musicVolume; }
        set { instance.musicVolume = value; }
    }

    public static float SfxVolume
    {
        get { return instance.sfxVolume; }
        set { instance.sfxVolume = value; }
    }
    #endregion

    #region Unity
    void Awake()
    {
        if (instance == null) instance = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    #endregion

    #region New methods
    public static void SetSFXVolume(float volume)
    {
        instance.sfxVolume = Mathf.Clamp(volume, 0.0f, 1.0f);
    }

    public static void SetMusicVolume(float volume)
    {
        instance.musicVolume = Mathf.Clamp(volume, 0.0f, 1.0f);
        // Applies the clamped level to the music that is already playing; this relies on
        // CurMusicSource being set, which GameManager.Start does before managers start up.
        AudioUtility.CurMusicSource.volume = instance.musicVolume;
    }

    public static void PlayOneShot(AudioSource template)
    {
        float volumeScalar = 1.0f;
        // The template's tag picks the scalar, and any other tag plays at the template's own
        // volume. For example, an SFX-tagged source at 0.8 with sfxVolume 0.5 plays at 0.4.
        if (template.tag == instance.sfxTag)
        {
            volumeScalar = instance.sfxVolume;
        }
        else if (template.tag == instance.musicTag)
        {
            volumeScalar = instance.musicVolume;
        }
        template.PlayOneShot(template.clip, template.volume * volumeScalar);
    }

    public static void PlayOneShot(AudioClip clip, bool usePrefab=false)
    {
        // Treats the clip as a sound effect.
        PlayOneShot(clip, true, usePrefab);
    }

    public static void PlayOneShot(AudioClip clip, bool sfx, bool usePrefab)
    {
        if (usePrefab)
        {
            if (sfx)
            {
                AudioUtility.PlayOneShot(clip, Vector3.zero, instance.sfxVolume);
            }
            else
            {
                AudioUtility.PlayOneShot(clip, Vector3.zero, instance.musicVolume);
            }
        }
        else
        {
            if (sfx)
            {
                AudioSource.PlayClipAtPoint(clip, Vector3.zero, instance.sfxVolume);
            }
            else
            {
                AudioSource.PlayClipAtPoint(clip, Vector3.zero, instance.musicVolume);
            }
        }
    }

    public static void PlayOneShotPitch(AudioClip clip, bool sfx, float pitch)
    {
        // The pitch stays on the manager's own AudioSource after this call, so later sounds played
        // through that source keep it.
        instance.audio.pitch = pitch;
        AudioUtility.PlayOneShot(clip, Vector3.zero, sfx ? instance.sfxVolume : instance.musicVolume, instance.audio);
    }
    #endregion

    #region Manager
    public override void Startup()
    {
        base.Startup();
        if (GameManager.SettingsTable.Contains("SFXVolume"))
        {
            // LoadSettings stores this key as a 4-byte array, which BitConverter decodes to a
            // float. Clamp01 keeps a corrupt or out-of-range stored value inside 0..1.
            sfxVolume = Mathf.Clamp01(System.BitConverter.ToSingle((byte[])GameManager.SettingsTable["SFXVolume"],0));
        }
        if (GameManager.SettingsTable.Contains("MusicVolume"))
        {
            musicVolume = Mathf.Clamp01(System.BitConverter.ToSingle((byte[])GameManager.SettingsTable["MusicVolume"], 0));
        }
        // Guarded because no music source may exist yet when Startup runs.
        if (AudioUtility.CurMusicSource != null)
        {
            AudioUtility.CurMusicSource.volume = musicVolume;
        }
    }
    #endregion
}
