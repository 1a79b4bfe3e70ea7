/*
 * Runs as a persistent singleton that owns the settings and transfer tables, loads settings from a
 * binary file under persistentDataPath, starts the child managers and switches scenes. The file
 * holds an int prefix, then repeated records of a string key plus an 8-byte long for
 * LastRewardTime or 4 bytes for any other key. Loading keeps 4-byte values as raw arrays and
 * converts only four known flags to int; other readers, such as AudioManager, decode the rest.
 * SaveSettings writes the table back, choosing the encoding by each value's type.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;

public class GameManager : Manager
{
    #region Public Properties
    public Manager[] managers;

    public string loadingScene;

    public object[] transferData;

    private const string SCREENSHOT_PATH = "Assets/Screenshots";

    /// <summary>
    /// These accessors dereference instance, which stays null until the first GameManager's Start.
    /// </summary>
    public static System.Collections.Hashtable SettingsTable
    {
        get { return instance.settingsTable; }
        set { instance.settingsTable = value; }
    }

    public static System.Collections.Hashtable TransferTable
    {
        get { return instance.transferTable; }
        set { instance.transferTable = value; }
    }

    public static GameManager instance;

    private int gameState;

    public string levelToLoad;

    public AudioUtility audioUtility;

    public static AudioSource Audio
    {
        get { return instance.audio; }
    }

    public string settingsFile;

    public System.Collections.Hashtable settingsTable;
    public System.Collections.Hashtable transferTable;

	/// <summary>
	/// The file's leading int must equal this value, or LoadSettings ignores the whole file.
	/// </summary>
	public int settingsPrefix = 1;

    public DateTime lastAdTime = new DateTime(0);
    #endregion

    #region Unity
    void Awake()
    {
        // The tables are created in Awake so they exist before any Start runs.
        settingsTable = new System.Collections.Hashtable();
        transferTable = new System.Collections.Hashtable();
    }

    void Start()
    {
        // A second GameManager (its scene loaded again) destroys itself, so settings load and
        // managers start once.
        if (instance == null) instance = this;
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }
        if (audioUtility == null)
        {
            audioUtility = GetComponent<AudioUtility>();
        }
        GameObject.DontDestroyOnLoad(gameObject);
        LoadSettings();
        // This is set after settings load and before Startup, so AudioManager.Startup can apply
        // the stored music volume to this object's AudioSource.
        AudioUtility.CurMusicSource = audio;
        // Each manager in the array is started in array order.
        Startup();
		
		// comment if not using adbuddiz
		AdBuddizBinding.init();
        Application.targetFrameRate = 30;
    }

    void Update()
    {
        
    }
    #endregion

    #region Manager
    public override void Startup()
    {
        foreach (Manager manager in managers)
        {
            manager.Startup();
        }
    }

    public override void Shutdown()
    {
        foreach (Manager manager in managers)
        {
            manager.Shutdown();
        }
    }

    public override void Reset()
    {
        foreach (Manager manager in managers)
        {
            manager.Reset();
        }
    }
    #endregion

    #region Static Methods
    public static void LoadLevel(string level, bool showLoading = false)
    {
        // The requested level is recorded whether or not the loading scene is shown.
        instance.levelToLoad = level;
        if (instance.loadingScene != string.Empty && showLoading)
        {
            Application.LoadLevelAsync(instance.loadingScene);
        }
        else
        {
            Application.LoadLevelAsync(level);
        }
    }
    #endregion

    #region Static Methods
    void OnLevelWasLoaded()
    {
        AudioListener.volume = AudioUtility.UniversalVolume;
    }

    public static bool LoadSettings()
    {
        Stream stream = new FileStream(Application.persistentDataPath + "/" +
			instance.settingsFile, FileMode.OpenOrCreate);

		// The finally closes the file also when a read of a truncated or corrupt file throws.
		try
		{
		BinaryReader reader = new BinaryReader(stream);

		// OpenOrCreate leaves a new file empty, so the -1 value remains and the load returns false
		// unless settingsPrefix is -1.
		int value = -1;
		if (stream.Position < stream.Length)
		{
			value = reader.ReadInt32();
		}

		if (value == instance.settingsPrefix)
		{
			// Each record's value size is chosen by its key alone, so every key other than
			// LastRewardTime must have been saved as exactly 4 bytes to keep later records
			// aligned.
			while (stream.Position < stream.Length)
			{
				string key = reader.ReadString();
				if (key == "LastRewardTime")
				{
					Debug.Log("Last Reward Time being read.");
					instance.settingsTable[key] = reader.ReadInt64();
				}
				else
				{
					// SaveSettings writes an int or float as 4 bytes and a byte[] with no length
					// prefix, so such values read back here as 4-byte arrays. For example,
					// DoubleClick saved as int 1 comes back as the bytes 01 00 00 00.
					instance.settingsTable[key] = reader.ReadBytes(4);
				}
			}
            // Closing again in the finally block is harmless for a FileStream.
            stream.Close();
            if (SettingsTable.ContainsKey("DoubleClick"))
            {
                // These flags are converted back to int so that WasSignedIn and IsDoubleClickOn
                // can cast them directly.
                SettingsTable["DoubleClick"] = System.BitConverter.ToInt32((byte[])SettingsTable["DoubleClick"],0);
            }
            if (SettingsTable.ContainsKey("PatientSet"))
            {
                SettingsTable["PatientSet"] = System.BitConverter.ToInt32((byte[])SettingsTable["PatientSet"],0);
            }
            if (SettingsTable.ContainsKey("PurchasesRestored"))
            {
                SettingsTable["PurchasesRestored"] = System.BitConverter.ToInt32((byte[])SettingsTable["PurchasesRestored"],0);
            }
            if (SettingsTable.ContainsKey("SignedIn"))
            {
                SettingsTable["SignedIn"] = System.BitConverter.ToInt32((byte[])SettingsTable["SignedIn"],0);
            }
            return true;
		}
        else
        {            
            stream.Close();
            return false;
        }
		}
		finally
		{
			stream.Close();
		}
    }

    public static void SaveSettings()
    {
        // Create truncates, so no bytes of a longer earlier file follow the new data.
        Stream stream = new FileStream(Application.persistentDataPath +
			"/" + instance.settingsFile, FileMode.Create);
		BinaryWriter writer = new BinaryWriter(stream);
		writer.Write(instance.settingsPrefix);
		foreach (DictionaryEntry e in instance.settingsTable)
		{
			writer.Write((string)e.Key);
			// Any value that is not a float, int, uint or long must be a byte[], or the cast below
			// throws.
			if (e.Value.GetType().Equals(typeof(float)))
			{
				writer.Write((float)e.Value);
			}
			else if (e.Value.GetType().Equals(typeof(int)))
			{
				writer.Write((int)e.Value);
			}
            else if (e.Value.GetType().Equals(typeof(uint)))
            {
                writer.Write((uint)e.Value);
            }
			else if (e.Value.GetType().Equals(typeof(long)))
			{
				writer.Write((long)e.Value);
			}
            // By default, assume it's byte[]
			else
			{
                writer.Write((byte[])e.Value);
			}
		}
		stream.Close();
    }

    public static void SignedIn(bool signIn)
    {
        // Stores 1 or 0 as an int and writes the file at once.
        SettingsTable["SignedIn"] = signIn ? 1 : 0;
        SaveSettings();
    }

    public static bool WasSignedIn()
    {
        if (!SettingsTable.ContainsKey("SignedIn"))
        {
            return false;
        }
        // A missing key counts as signed out.
        return (int)SettingsTable["SignedIn"] > 0;
    }

    public static void SetDoubleClick(bool on, bool save=false)
    {
        // The change reaches disk only when save is true or a later save occurs.
        SettingsTable["DoubleClick"] = on ? 1 : 0;
        if (save)
        {
            SaveSettings();
        }
    }

    public static bool IsDoubleClickOn()
    {
        if (!SettingsTable.ContainsKey("DoubleClick"))
        {
            return false;
        }
        return (int)SettingsTable["DoubleClick"] > 0;
    }

    #endregion
}
