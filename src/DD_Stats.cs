using System.Security.Cryptography;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System;

//Sets up the current High Scores.
public class DD_Stats : Manager
{
    public enum HighScoreOptions { EXIT, PLAY_AGAIN };
    public string highScoresFile;   //Path and filename to save the high scores
    public int scoresDisplayed;	    //The number of scores that will be displayed on the high score screen
    public bool useEncryption;		//Whether or not to use encryption for stats
    int[] highScores;               //Scores for each game type, used to determine if an attempt is a new high score
    DateTime lastRewardTime;        //Last time the user got a reward
    DateTime lastPlayTime;          //Last time the user played
    Hashtable statTable;            //Key-value pair for stats. Allows for better data-driven stats.
    public static DD_Stats instance;//Instance of the class. Used to increase speed of access (opposed to Findfirstobject...).
    bool isLoading;                 //If we're currently loading stats

    //Our own encryption scheme.
    string cryptoKey = "CRYPTO_KEY_16CHR";  //Private variables aren't serialized in the inspector. To make it a little harder    
    string iv = "IV_PLACEHOLDER16";         //on someone trying to hack our encryption, it's only access is with get and set methods.
    public static string CryptoKey
    {
        get { return instance.cryptoKey; }
        set { instance.cryptoKey = value; }
    }
    //Initialization vector
    public static string IV
    {
        get { return instance.iv; }
        set { instance.iv = value; }
    }

    //Set some stat defaults
    public static DateTime LastRewardTime { get { return instance.lastRewardTime; } set { instance.lastRewardTime = value; StatTable["LastRewardTime"] = value.Ticks; } }
    public static DateTime LastPlayTime { get { return instance.lastPlayTime; } set { instance.lastPlayTime = value; StatTable["LastPlayTime"] = value.Ticks; } }
    public string statsFile = "stats.bin";
    public string encryptedStatsFile = "statsEncrypted.bin";
    public string decryptedStatsFile = "statsDecrypted.bin";
    public static int TimeTravelAttempts { get { if (!StatTable.ContainsKey("TimeTravelAttempts")) return 0; return (int)StatTable["TimeTravelAttempts"]; } set { StatTable["TimeTravelAttempts"] = value; } }
    public static int CurrentCoins { get { if (!StatTable.ContainsKey("CurrentCoins")) return 0; return (int)StatTable["CurrentCoins"]; } set { StatTable["CurrentCoins"] = value; } }
    public static int TotalCoins { get { if (!StatTable.ContainsKey("TotalCoins")) return 0; return (int)StatTable["TotalCoins"]; } set { StatTable["TotalCoins"] = value; } }
    public static int GamesPlayed { get { if (!StatTable.ContainsKey("GamesPlayed")) return 0; return (int)StatTable["GamesPlayed"]; } set { StatTable["GamesPlayed"] = value; } }
    public static int PillsDispensed { get { if (!StatTable.ContainsKey("PillsDispensed")) return 0; return (int)StatTable["PillsDispensed"]; } set { StatTable["PillsDispensed"] = value; } }
    public static int PillPluses { get { if (!StatTable.ContainsKey("PillPluses")) return 0; return (int)StatTable["PillPluses"]; } set { StatTable["PillPluses"] = value; } }
    public static int ConsecutiveDays { get { if (!StatTable.ContainsKey("ConsecutiveDays")) StatTable["ConsecutiveDays"] = 1; return (int)StatTable["ConsecutiveDays"]; } set { instance.statTable["ConsecutiveDays"] = value; } }
    public static int PatientsKilled { get { if (!StatTable.ContainsKey("PatientsKilled")) StatTable["PatientsKilled"] = 0; return (int)StatTable["PatientsKilled"]; } set { instance.statTable["PatientsKilled"] = value; } }
    public static int PatientsNeutralized { get { if (!StatTable.ContainsKey("PatientsNeutralized")) StatTable["PatientsNeutralized"] = 0; return (int)StatTable["PatientsNeutralized"]; } set { instance.statTable["PatientsNeutralized"] = value; } }
    public static int CashPurchases { get { if (!StatTable.ContainsKey("CashPurchases")) StatTable["CashPurchases"] = 0; return (int)StatTable["CashPurchases"]; } set { instance.statTable["CashPurchases"] = value; } }
    public static int MostPatientsNeutralized { get { if (!StatTable.ContainsKey("MostPatientsNeutralized")) StatTable["MostPatientsNeutralized"] = 0; return (int)StatTable["MostPatientsNeutralized"]; } set { instance.statTable["MostPatientsNeutralized"] = value; } }
    public static int MostPatientsKilled { get { if (!StatTable.ContainsKey("MostPatientsKilled")) StatTable["MostPatientsKilled"] = 0; return (int)StatTable["MostPatientsKilled"]; } set { instance.statTable["MostPatientsKilled"] = value; } }
    public static int LastModePlayed { get { if (!StatTable.ContainsKey("LastModePlayed")) StatTable["LastModePlayed"] = 0; return (int)StatTable["LastModePlayed"]; } set { instance.statTable["LastModePlayed"] = value; } }
    public static float TotalGameTime { get { if (!StatTable.ContainsKey("TotalGameTime")) StatTable["TotalGameTime"] = 0f; return (float)StatTable["TotalGameTime"]; } set { instance.statTable["TotalGameTime"] = value; } }
    public static float LongestGameTime { get { if (!StatTable.ContainsKey("LongestGameTime")) StatTable["LongestGameTime"] = 0f; return (float)StatTable["LongestGameTime"]; } set { instance.statTable["LongestGameTime"] = value; } }
    public static int HighestEndlessLevel { get { if (!StatTable.ContainsKey("HighestEndlessLevel")) StatTable["HighestEndlessLevel"] = 0f; return (int)StatTable["HighestEndlessLevel"]; } set { instance.statTable["HighestEndlessLevel"] = value; } }
    public static int HighestHardcoreLevel { get { if (!StatTable.ContainsKey("HighestHardcoreLevel")) StatTable["HighestHardcoreLevel"] = 0f; return (int)StatTable["HighestHardcoreLevel"]; } set { instance.statTable["HighestHardcoreLevel"] = value; } }
    public static int GameModePass { get { if (!StatTable.ContainsKey("GameModePass")) StatTable["GameModePass"] = Unibiller.GetPurchaseCount("com.privonor.dailydose.pass"); return (int)StatTable["GameModePass"]; } set { instance.statTable["GameModePass"] = value; } }
    public static int CoinMulti { get { if (!StatTable.ContainsKey("CoinMulti")) StatTable["CoinMulti"] = Unibiller.GetPurchaseCount("com.privonor.dailydose.coinmulti"); return (int)StatTable["CoinMulti"]; } set { instance.statTable["CoinMulti"] = value; } }

    //As we add more stat types, we need to increment stats file by one, so the system can adjust for custom text labels
    public int highScorePrefix = 1; 
    public int statsPrefix = 1;
    //By default, we have endless and hardcore
    public int numGameTypes = 2;

    //Static accessors for the stat table and high scores.
    public static Hashtable StatTable { get { return instance.statTable; } }
    public static int[] HighScores { get { return instance.highScores; } set { instance.highScores = value; } }

    //If the instance isn't set, set it
    void Awake()
    {
        if (instance == null) instance = this;
        statTable = new Hashtable();
    }

    //Called after awake but before start, this lets us guarantee manager reference instantiation. Loads data to us.
    public override void Startup()
    {
        // Always nine slots, whatever numGameTypes says; the read loop, WriteHighScores and
        // WriteNewHighScores all assume exactly nine entries.
        highScores = new int[9]; //Only 2 are displayed but we give some space for future game modes to be added
        LoadHighScores();
        LoadStats();
    }

    void LoadHighScores()
    {
        // OpenOrCreate creates a missing file empty, so a new data folder reads no scores and the
        // defaults are written below.
        Stream fileStream = new FileStream(Application.persistentDataPath + "/" + highScoresFile, FileMode.OpenOrCreate);

        BinaryReader br = new BinaryReader(fileStream);
        int i = 0; //Number of scores we loaded


        int prefix = -1;
        //Get the prefix, used to verify this is the right file version and can be read
        if (fileStream.Position < fileStream.Length)
            prefix = br.ReadInt32();

        //If this is the right prefix, read the file in
        if (prefix == highScorePrefix)
        {
            // Each score is a 4-byte int, so a file holding more than nine scores after the prefix
            // overruns highScores and throws.
            while (fileStream.Position < fileStream.Length)
            {
                highScores[i] = br.ReadInt32();
                i++;
            }
        }

        fileStream.Close();

        //If we read a diff number of score values from the file than the number of game types, we need to fill the rest
        if (i < 9)
            WriteNewHighScores(i);
    }

    void WriteHighScores()
    {
        Stream fileStream = new FileStream(Application.persistentDataPath + "/" + highScoresFile, FileMode.Create);
        BinaryWriter bw = new BinaryWriter(fileStream);

        bw.Write(highScorePrefix);          //Add a prefix to make sure we're reading out the right file version
        for (int i = 0; i < 9; i++)         //Note: we still write out all 9 values, just leave 0's if we haven't assigned something to that index
            bw.Write(highScores[i]);

        fileStream.Close();
    }

    //This is needed for if we read in the wrong number of values. For when we add more game types in the future.
    void WriteNewHighScores(int startIndex)
    {
        Stream fileStream = new FileStream(Application.persistentDataPath + "/" + highScoresFile, FileMode.Create);
        BinaryWriter bw = new BinaryWriter(fileStream);

        bw.Write(highScorePrefix);              //Add a prefix to make sure we're reading out the right file version
        for (int i = 0; i < 9; i++)
        {
            if (i < startIndex)
                bw.Write(highScores[i]);
            else
                bw.Write(0);
        }

        fileStream.Close();
    }

    //Sets a new highscore if necessary
    public static void NewScore(int s, DD_GameMode.GameType type)
    {
        // Casting the game type gives the array index, so each GameType value has to stay below 9.
        if (HighScores[(int)type] < s)   //If we got a new high score...
            HighScores[(int)type] = s;

        // The file is rewritten on every call, even when the score doesn't beat the old one.
        instance.WriteHighScores();
    }

    //Stats are saved to file, this is how we tell the game that the player played another game and whether he beat the previous high score
    public static void SaveStats(bool empty = false)
    {
        var buffer = new List<byte>();

        // Plain 4-byte prefix, read back later by BinaryReader.ReadInt32 to check the stats
        // version.
        buffer.AddRange(BitConverter.GetBytes(instance.statsPrefix));

        //If we're not just initializing the file...
        if (!empty)
        {
            // Each record is a length-prefixed key followed by a length-prefixed value. This
            // matches BinaryReader.ReadString, provided the lengths count UTF-8 bytes, which they
            // do for ASCII keys and numeric strings.
            foreach (DictionaryEntry entry in instance.statTable)
            {
                //The Key
                buffer.AddRange(IntUtility.Convert7BitEncodedInt(((string)entry.Key).Length));
                buffer.AddRange(Encoding.UTF8.GetBytes(((string)entry.Key)));

                //Convert the following to strings first
                if (entry.Value.GetType().Equals(typeof(float)))
                {
                    //The Value
                    string s = ((float)entry.Value).ToString();
                    buffer.AddRange(IntUtility.Convert7BitEncodedInt(s.Length));
                    buffer.AddRange(Encoding.UTF8.GetBytes(s));
                }
                else if (entry.Value.GetType().Equals(typeof(int)))
                {
                    //The Value
                    string s = ((int)entry.Value).ToString();
                    buffer.AddRange(IntUtility.Convert7BitEncodedInt(s.Length));
                    buffer.AddRange(Encoding.UTF8.GetBytes(s));
                }
                else if (entry.Value.GetType().Equals(typeof(uint)))
                {
                    // A uint is written as 4 raw bytes with no length prefix, so the loader's
                    // ReadString would misread it. Only int, float, long and string values survive
                    // a round trip.
                    buffer.AddRange(BitConverter.GetBytes((uint)entry.Value));
                }
                else if (entry.Value.GetType().Equals(typeof(string)))
                {
                    buffer.AddRange(IntUtility.Convert7BitEncodedInt(((string)entry.Value).Length));
                    buffer.AddRange(Encoding.UTF8.GetBytes((string)entry.Value));
                }
                else if (entry.Value.GetType().Equals(typeof(long)))
                {
                    string s = ((long)entry.Value).ToString();
                    buffer.AddRange(IntUtility.Convert7BitEncodedInt(s.Length));
                    buffer.AddRange(Encoding.UTF8.GetBytes(s));
                }
            }
        }

        //Encrypt!!! Obviously this can be hacked given the way the game is coded... But who would be hacking this?
        byte[] input = buffer.ToArray();

        // With encryption off the same bytes are the plain stats file, which LoadStats reads then.
        if (!instance.useEncryption)
        {
            File.WriteAllBytes(Application.persistentDataPath + "/" + instance.statsFile, input);
            return;
        }

        RijndaelManaged rDel = new RijndaelManaged();

        //Set up encryption for next session.
        rDel.GenerateKey();
        CryptoKey = Convert.ToBase64String(rDel.Key);
        PlayerPrefs.SetString("CryptoKey", CryptoKey);

        rDel.GenerateIV();
        IV = Convert.ToBase64String(rDel.IV);
        PlayerPrefs.SetString("IV", IV);
        // Written now, so the key that LoadStats reads matches the file even if the game is killed
        // before it quits.
        PlayerPrefs.Save();

        rDel.Padding = PaddingMode.PKCS7;
        //Open an encrypted stream
        Stream fileStream;
        // A reset save uses Create because the file may not exist yet. A normal save uses
        // Truncate, which throws if the file is missing.
        if (empty)
            fileStream = new FileStream(Application.persistentDataPath + "/" + instance.encryptedStatsFile, FileMode.Create);
        else
            fileStream = new FileStream(Application.persistentDataPath + "/" + instance.encryptedStatsFile, FileMode.Truncate);

        CryptoStream stream = new CryptoStream(fileStream,
                           rDel.CreateEncryptor(rDel.Key, rDel.IV), CryptoStreamMode.Write);

        //Write to the novel bin file
        stream.Write(input, 0, input.Length);

        // Closing the CryptoStream writes the final PKCS7 block and closes the file stream
        // underneath it.
        stream.Close();
    }

    public static void LoadStats()
    {
        // With encryption off, stats are read from the plain statsFile, written by SaveStats in the
        // same form as the decrypted file.
        if (instance.useEncryption)
        {
            System.Security.Cryptography.RijndaelManaged rDel = new RijndaelManaged();

            //Get the saved crypto info
            CryptoKey = PlayerPrefs.GetString("CryptoKey", "CRYPTO_KEY_16CHR");
            IV = PlayerPrefs.GetString("IV", "IV_PLACEHOLDER16");

            //Get some bytes...
            if (CryptoKey == "CRYPTO_KEY_16CHR")
                rDel.Key = Encoding.UTF8.GetBytes(CryptoKey);
            else
                rDel.Key = Convert.FromBase64String(CryptoKey);

            // Same fallback for the IV. An AES IV has to be exactly 16 bytes.
            if (IV == "IV_PLACEHOLDER16")
                rDel.IV = Encoding.UTF8.GetBytes(IV); //This is bleh...
            else
                rDel.IV = Convert.FromBase64String(IV);

            rDel.Padding = PaddingMode.PKCS7;
            //Open an encrypted stream; a missing file is created empty and handled as empty below
            FileStream fileStream = new FileStream(Application.persistentDataPath + "/" + instance.encryptedStatsFile, FileMode.OpenOrCreate, FileAccess.Read);

            //Check if the file is big enough. Not sure why you would want to read it in otherwise when a crypto stream would give you nothing...
            if (fileStream.Length > 0)
            {
                CryptoStream stream = new CryptoStream(fileStream, rDel.CreateDecryptor(rDel.Key, rDel.IV), CryptoStreamMode.Read);

                //We'll have to find a way around it, but save or load the stat file and then "fake" the binary reader to read it from a file
                StreamWriter tw = new StreamWriter(Application.persistentDataPath + "/" + instance.decryptedStatsFile);
                try
                {
                    // Going through a StreamReader/StreamWriter pair turns the bytes into text and
                    // back as UTF-8. The 4-byte prefix and length bytes only survive if they are
                    // valid UTF-8. A decryption error is swallowed, which leaves a truncated or
                    // empty temp file.
                    tw.Write(new StreamReader(stream).ReadToEnd());
                }
                catch { }

                tw.Flush();
                tw.Close();
                fileStream.Close();

                LoadStatsDecrypted(instance.decryptedStatsFile, true);
            }
            else
            {
                fileStream.Close();
                // An empty encrypted file is re-saved from the current table, which is empty at
                // start-up.
                SaveStats();
                DD_Inventory.GetCurToolFromStats();
            }
        }
        else
            LoadStatsDecrypted();
    }

    //Gets the player's play stats from file so we can display it on the high score screen
    public static void LoadStatsDecrypted(string fileName = "", bool deleteFile = false)
    {
        if (fileName == string.Empty)
            fileName = instance.statsFile;

        //Start our file stream
        Stream fileStream = new FileStream(Application.persistentDataPath + "/" + fileName, FileMode.OpenOrCreate);

        //Our binary reading device
        BinaryReader br = new BinaryReader(fileStream);

        //It's a new file if the stream is 0...
        int prefix = -1;

        if (fileStream.Position < fileStream.Length)
            prefix = br.ReadInt32();

        //Read it in if this is the right stats version
        if (prefix == instance.statsPrefix)
        {
            string statKey = string.Empty;

            //Read until we run out of file (yeah, this is kind of nervous, what would happen if the file was corrupt? I guess it would read as much as it could)
            while (fileStream.Position < fileStream.Length)
            {
                //Hopefully all of the strings are terminated correctly, throw it back if it's corrupt!
                if (br.PeekChar() < 0)
                {
                    Debug.Log("Failed to read next stat key.");
                    break;
                }

                try
                {
                    //Get our key...
                    statKey = br.ReadString();
                    Debug.Log(statKey);

                    // A key at the very end of the file with no value after it means the file was
                    // cut short.
                    if ((fileStream.Position >= fileStream.Length))
                    {
                        Debug.Log("Something is wrong with the save file! End of file reached early!");
                        break;
                    }

                    //Get the value...
                    byte[] value;

                    // The plain file and the decrypted one hold SaveStats' string values alike.
                    string payload;
                    payload = br.ReadString();

                    //Convert back to whatever it was...
                    if (statKey == "LastRewardTime" || statKey == "LastPlayTime")
                        value = BitConverter.GetBytes(Convert.ToInt64(payload));
                    else if (statKey == "TotalGameTime" || statKey == "LongestGameTime")
                        value = BitConverter.GetBytes(Convert.ToSingle(payload));
                    else
                        value = BitConverter.GetBytes(Convert.ToInt32(payload));

                    // Values are kept as raw bytes until ConvertStats turns them into typed
                    // values. Every value stays byte[] until then.
                    instance.statTable[statKey] = value;
                }
                catch
                {
                    // A bad record is skipped, but the stream is left wherever the failed read
                    // stopped, so the next records may be misaligned.
                    Debug.Log("Error: Unable to read value");
                }
            }

            fileStream.Close();
            // This runs only after a successful version match. Until then, typed stat getters
            // would fail to cast the byte[] values.
            instance.ConvertStats();
        }
        else//Just make or reset a file
        {
            fileStream.Close();
            // A missing or mismatched prefix resets the file to just the prefix and reloads it, so
            // this time the prefix check passes and ConvertStats runs on an empty table.
            SaveStats(true);
            LoadStats();
            DD_Inventory.GetCurToolFromStats();
        }

        if (deleteFile)
            File.Delete(Application.persistentDataPath + "/" + fileName);
    }

    void ConvertStats()
    {
        // Each known stat is written back through its setter, replacing the byte[] with an int,
        // float or long. A stored key that is not converted here stays byte[] and breaks the (int)
        // casts elsewhere.
        CurrentCoins = ConvertStatInt("CurrentCoins");
        TotalCoins = ConvertStatInt("TotalCoins");

        if (StatTable.ContainsKey("LastRewardTime"))
        {
            // Ticks are stored as a long so DateTime can be rebuilt exactly.
            StatTable["LastRewardTime"] = BitConverter.ToInt64((byte[])StatTable["LastRewardTime"], 0);
            lastRewardTime = new DateTime((long)instance.statTable["LastRewardTime"]);
            Debug.Log("Last Reward Time: " + lastRewardTime.ToString());
        }

        if (instance.statTable.ContainsKey("LastPlayTime"))
        {
            StatTable["LastPlayTime"] = BitConverter.ToInt64((byte[])StatTable["LastPlayTime"], 0);
            lastPlayTime = new DateTime((long)instance.statTable["LastPlayTime"]);
            Debug.Log("Last Play Time: " + lastPlayTime.ToString());
        }

        ConsecutiveDays = ConvertStatInt("ConsecutiveDays", 1);

        for (int i = 0; i < DD_Inventory.AllItems.Length; i++)//Initialize Items
        {
            var id = DD_Inventory.AllItems[i].id;
            // Every item id gets an entry, 0 when it isn't stored. This makes
            // statTable.ContainsKey true for every item after loading.
            instance.statTable[id] = ConvertStatInt(id);
        }

        for (int i = 0; i < DD_Inventory.BoostList.Count; i++)
        {
            var id = DD_Inventory.BoostList[i].id + "LastUsed";
            instance.statTable[id] = ConvertStatInt(id);
        }

        TimeTravelAttempts = ConvertStatInt("TimeTravelAttempts");
        GamesPlayed = ConvertStatInt("GamesPlayed");
        PillsDispensed = ConvertStatInt("PillsDispensed");
        PillPluses = ConvertStatInt("PillPluses");

        CashPurchases = ConvertStatInt("CashPurchases");
        MostPatientsNeutralized = ConvertStatInt("MostPatientsNeutralized");
        MostPatientsKilled = ConvertStatInt("MostPatientsKilled");
        PatientsKilled = ConvertStatInt("PatientsKilled");
        PatientsNeutralized = ConvertStatInt("PatientsNeutralized");

        HighestEndlessLevel = ConvertStatInt("HighestEndlessLevel");
        HighestHardcoreLevel = ConvertStatInt("HighestHardcoreLevel");
        LastModePlayed = ConvertStatInt("LastModePlayed");
        TotalGameTime = ConvertStatFloat("TotalGameTime");
        LongestGameTime = ConvertStatFloat("LongestGameTime");

        // On a fresh install, purchase counts fall back to what the store reports.
        GameModePass = ConvertStatInt("GameModePass", Unibiller.GetPurchaseCount("com.privonor.dailydose.pass"));
        CoinMulti = ConvertStatInt("CoinMulti", Unibiller.GetPurchaseCount("com.privonor.dailydose.coinmulti"));

        DD_Inventory.GetCurToolFromStats();
    }

    int ConvertStatInt(string key, int defaultValue = 0)
    {
        // BitConverter needs at least 4 bytes; a value stored as 8 bytes (a long) would give only
        // its low half.
        if (StatTable.ContainsKey(key))
            return BitConverter.ToInt32((byte[])instance.statTable[key], 0);
        else
            return defaultValue;
    }

    float ConvertStatFloat(string key, float defaultValue = 0)
    {
        if (StatTable.ContainsKey(key))
            return BitConverter.ToSingle((byte[])instance.statTable[key], 0);
        else
            return defaultValue;
    }

    //Collects a certain amount of coins for the player and saves the current status
    public static void CollectCoins(int amount, bool save = true)
    {
        int coins = CurrentCoins;
        coins += amount;

        CurrentCoins = coins;

        if (amount > 0)
        {
            // Only gains count toward the lifetime total; spending lowers only CurrentCoins.
            TotalCoins += amount;

            // The achievement unlock is attempted on every gain once the threshold is passed, not
            // only the first time.
            if (TotalCoins >= DD_Achievements.instance.totalCoinsAmount)
                GoogleGamesManager.UnlockAchievement(DD_Achievements.instance.totalCoins);

        }

        if (save)
            SaveStats();
    }

    //Add to the amount owned by the player when it's bought and saves the current status
    public static void ItemBought(string id, int amount = 1)
    {
        // Power-ups stack. Any other item, or one not yet in the table, is set to the amount,
        // which replaces any earlier count.
        if (instance.statTable.ContainsKey(id) && ((DD_Item)DD_Inventory.ItemTable[id]).isPowerup)
            instance.statTable[id] = (int)instance.statTable[id] + amount;
        else
        {
            instance.statTable[id] = amount;

            var giveAchievement = true;
            for (int i = 0; i < DD_Inventory.ToolList.Count; i++)
            {
                if (!OwnsItem(DD_Inventory.ToolList[i].id))
                {
                    giveAchievement = false;
                    break;
                }
            }

            if (giveAchievement)
                GoogleGamesManager.UnlockAchievement(DD_Achievements.instance.allTools);
        }

        SaveStats();
    }

    //Subtracts from the amount owned by the player when it's used (obviously)
    public static void ItemUsed(string id)
    {
        // Throws if the id has no entry. The count can go below zero, since nothing checks it
        // first.
        instance.statTable[id] = (int)instance.statTable[id] - 1;

        SaveStats();
    }

    //This is an item that can be bought from the database
    public static bool OwnsItem(string id)
    {
        // Free items that aren't power-ups count as owned even when the table has no entry. An id
        // missing from ItemTable throws here.
        if (!((DD_Item)DD_Inventory.ItemTable[id]).isPowerup && ((DD_Item)DD_Inventory.ItemTable[id]).cost == 0)
            return true;

        if (instance.statTable.ContainsKey(id))
            return (int)instance.statTable[id] > 0;

        return false;
    }

    public static bool LastUsedBoost(string id)
    {
        if (instance.statTable.ContainsKey(id + "LastUsed"))
            return (int)instance.statTable[id + "LastUsed"] > 0;

        return false;
    }

    public static void SetLastUsedBoost(string id, bool used)
    {
        if (used)
            instance.statTable[id + "LastUsed"] = 1;
        else
            instance.statTable[id + "LastUsed"] = 0;

        SaveStats();
    }

    public static int AmountOwned(string id)
    {
        if (instance.statTable.ContainsKey(id))
            return (int)instance.statTable[id];

        return 0;
    }

    //Save with a completely equipped item
    public static void SaveEquipItem(DD_Item old, DD_Item item)
    {
        // An item set to 1 counts as owned but not equipped. The equipped item is marked with 100,
        // which tells it apart from a normal count.
        if (old != null)
            instance.statTable[old.id] = 1;

        instance.statTable[item.id] = 100;
        SaveStats();
    }
}
