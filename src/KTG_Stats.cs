using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Lifetime KTG statistics, kept like DD_Stats in a table of key and value (int, or float for the
/// times in seconds) and stored in statsFile under Application.persistentDataPath. No scene object
/// is needed: the table loads itself from the file on first use, and again whenever
/// persistentDataPath has changed since. File format (BinaryWriter): for each stat, its key
/// string, then an Int32, or a Single for the keys in floatKeys.
/// </summary>
public static class KTG_Stats {
	const string statsFile = "KTG_Stats.bin";
	
	// Stats stored as float seconds; every other key is an int.
	static readonly string[] floatKeys = { "TimePlayed", "LongestGame" };
	
	static Hashtable statTable;
	static string loadedPath;
	
	static Hashtable StatTable {
		get {
			if (statTable == null || loadedPath != Application.persistentDataPath) {
				Load();
			}
			return statTable;
		}
	}
	
	#region Stats
	public static int GamesPlayed { get { return GetInt("GamesPlayed"); } }
	public static int HighestScore { get { return GetInt("HighestScore"); } }
	public static int TotalPointsScored { get { return GetInt("TotalPointsScored"); } }
	public static int HighestMulti { get { return GetInt("HighestMulti"); } }
	public static float TimePlayed { get { return GetFloat("TimePlayed"); } }
	public static float LongestGame { get { return GetFloat("LongestGame"); } }
	
	public static int TotalGuysKnifed { get { return GetInt("TotalGuysKnifed"); } }
	public static int MostGuysKnifed { get { return GetInt("MostGuysKnifed"); } }
	public static int ThatGuysKnifed { get { return GetInt("ThatGuysKnifed"); } }
	public static int MostThatGuysKnifed { get { return GetInt("MostThatGuysKnifed"); } }
	
	// Per guy type (see GuyKey)
	public static int NormalGuysKnifed { get { return GetInt("NormalGuysKnifed"); } }
	public static int SadGuysKnifed { get { return GetInt("SadGuysKnifed"); } }
	public static int AngryGuysKnifed { get { return GetInt("AngryGuysKnifed"); } }
	public static int ManicGuysKnifed { get { return GetInt("ManicGuysKnifed"); } }
	public static int RichGuysKnifed { get { return GetInt("RichGuysKnifed"); } }
	public static int CoolGuysKnifed { get { return GetInt("CoolGuysKnifed"); } }
	public static int ImpostersKnifed { get { return GetInt("ImpostersKnifed"); } }
	public static int MostNormalGuys { get { return GetInt("MostNormalGuys"); } }
	public static int MostSadGuys { get { return GetInt("MostSadGuys"); } }
	public static int MostAngryGuys { get { return GetInt("MostAngryGuys"); } }
	public static int MostManicGuys { get { return GetInt("MostManicGuys"); } }
	public static int MostRichGuys { get { return GetInt("MostRichGuys"); } }
	public static int MostCoolGuys { get { return GetInt("MostCoolGuys"); } }
	public static int MostImposters { get { return GetInt("MostImposters"); } }
	
	// Power-ups
	public static int RedPowerups { get { return GetInt("RedPowerups"); } }
	public static int OrangePowerups { get { return GetInt("OrangePowerups"); } }
	public static int YellowPowerups { get { return GetInt("YellowPowerups"); } }
	public static int GreenPowerups { get { return GetInt("GreenPowerups"); } }
	public static int BluePowerups { get { return GetInt("BluePowerups"); } }
	public static int PurplePowerups { get { return GetInt("PurplePowerups"); } }
	public static int YinYangPowerups { get { return GetInt("YinYangPowerups"); } }
	public static int MostRedPowerups { get { return GetInt("MostRedPowerups"); } }
	public static int MostOrangePowerups { get { return GetInt("MostOrangePowerups"); } }
	public static int MostYellowPowerups { get { return GetInt("MostYellowPowerups"); } }
	public static int MostGreenPowerups { get { return GetInt("MostGreenPowerups"); } }
	public static int MostBluePowerups { get { return GetInt("MostBluePowerups"); } }
	public static int MostPurplePowerups { get { return GetInt("MostPurplePowerups"); } }
	public static int MostYinYangPowerups { get { return GetInt("MostYinYangPowerups"); } }
	
	// Per cause of death (see CauseKey)
	public static int KilledByThisGuy { get { return GetInt("KilledByThisGuy"); } }
	public static int KilledByKnife { get { return GetInt("KilledByKnife"); } }
	public static int KilledByYinYang { get { return GetInt("KilledByYinYang"); } }
	public static int KilledByShockwave { get { return GetInt("KilledByShockwave"); } }
	public static int KilledInRage { get { return GetInt("KilledInRage"); } }
	public static int KilledInDash { get { return GetInt("KilledInDash"); } }
	public static int MostKilledByThisGuy { get { return GetInt("MostKilledByThisGuy"); } }
	public static int MostKilledByKnife { get { return GetInt("MostKilledByKnife"); } }
	public static int MostKilledByYinYang { get { return GetInt("MostKilledByYinYang"); } }
	public static int MostKilledByShockwave { get { return GetInt("MostKilledByShockwave"); } }
	public static int MostKilledInRage { get { return GetInt("MostKilledInRage"); } }
	public static int MostKilledInDash { get { return GetInt("MostKilledInDash"); } }
	
	// Pickups
	public static int CoinsCollected { get { return GetInt("CoinsCollected"); } }
	public static int ClocksCollected { get { return GetInt("ClocksCollected"); } }
	public static int DollarsCollected { get { return GetInt("DollarsCollected"); } }
	public static int MostCoinsCollected { get { return GetInt("MostCoinsCollected"); } }
	public static int MostClocksCollected { get { return GetInt("MostClocksCollected"); } }
	public static int MostDollarsCollected { get { return GetInt("MostDollarsCollected"); } }
	#endregion
	
	/// <summary>
	/// Counts one kill: the total, the guy's type, the cause, and That Guy when it was him; then
	/// saves. Called by KTG_GameplayManager.KnifedAGuy.
	/// </summary>
	public static void GuyKnifed(KTG_OtherGuy.GuyType type, KTG_GameplayManager.CauseOfDeath cause, bool thatGuy) {
		AddInt("TotalGuysKnifed", 1);
		AddInt(GuyKey(type), 1);
		AddInt(CauseKey(cause), 1);
		if (thatGuy) {
			AddInt("ThatGuysKnifed", 1);
		}
		Save();
	}
	
	// The per-type key; types the stats menu does not show are kept under their own names.
	static string GuyKey(KTG_OtherGuy.GuyType type) {
		switch (type) {
		case KTG_OtherGuy.GuyType.NORMAL: return "NormalGuysKnifed";
		case KTG_OtherGuy.GuyType.SAD: return "SadGuysKnifed";
		case KTG_OtherGuy.GuyType.ANGRY: return "AngryGuysKnifed";
		case KTG_OtherGuy.GuyType.MANIC: return "ManicGuysKnifed";
		case KTG_OtherGuy.GuyType.RICH: return "RichGuysKnifed";
		case KTG_OtherGuy.GuyType.COOL: return "CoolGuysKnifed";
		case KTG_OtherGuy.GuyType.IMPOSTER: return "ImpostersKnifed";
		}
		return type.ToString() + "GuysKnifed";
	}
	
	// The per-cause key. IMPOSTER and EXPLOSION kills have no line in the stats menu and are kept
	// under their own keys.
	static string CauseKey(KTG_GameplayManager.CauseOfDeath cause) {
		switch (cause) {
		case KTG_GameplayManager.CauseOfDeath.THIS_GUY: return "KilledByThisGuy";
		case KTG_GameplayManager.CauseOfDeath.KNIFE: return "KilledByKnife";
		case KTG_GameplayManager.CauseOfDeath.IMPOSTER: return "KilledByImposter";
		case KTG_GameplayManager.CauseOfDeath.SHOCKWAVE: return "KilledByShockwave";
		case KTG_GameplayManager.CauseOfDeath.EXPLOSION: return "KilledByExplosion";
		case KTG_GameplayManager.CauseOfDeath.YIN_YANG: return "KilledByYinYang";
		}
		return "KilledBy" + cause.ToString();
	}
	
	static int GetInt(string key) {
		if (!StatTable.ContainsKey(key)) {
			return 0;
		}
		return (int)StatTable[key];
	}
	
	static float GetFloat(string key) {
		if (!StatTable.ContainsKey(key)) {
			return 0f;
		}
		return (float)StatTable[key];
	}
	
	static void AddInt(string key, int amount) {
		StatTable[key] = GetInt(key) + amount;
	}
	
	static bool IsFloatKey(string key) {
		for (int i = 0; i < floatKeys.Length; i++) {
			if (floatKeys[i] == key) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Reads the stats file of the current persistentDataPath into a new table. A missing file is
	/// created empty (OpenOrCreate) and gives an empty table; a file cut short keeps the stats read
	/// before the cut.
	/// </summary>
	public static void Load() {
		statTable = new Hashtable();
		loadedPath = Application.persistentDataPath;
		
		Stream stream = new FileStream(loadedPath + "/" + statsFile, FileMode.OpenOrCreate);
		BinaryReader reader = new BinaryReader(stream);
		try {
			while (stream.Position < stream.Length) {
				string key = reader.ReadString();
				if (IsFloatKey(key)) {
					statTable[key] = reader.ReadSingle();
				} else {
					statTable[key] = reader.ReadInt32();
				}
			}
		}
		catch (EndOfStreamException) {
			Debug.Log("KTG stats file ends early; the last stat was not read.");
		}
		stream.Close();
	}
	
	/// <summary>
	/// Writes the whole table over the stats file.
	/// </summary>
	public static void Save() {
		Hashtable table = StatTable;
		Stream stream = new FileStream(loadedPath + "/" + statsFile, FileMode.Create);
		BinaryWriter writer = new BinaryWriter(stream);
		foreach (DictionaryEntry e in table) {
			string key = (string)e.Key;
			writer.Write(key);
			if (IsFloatKey(key)) {
				writer.Write((float)e.Value);
			} else {
				writer.Write((int)e.Value);
			}
		}
		writer.Flush();
		stream.Close();
	}
}
