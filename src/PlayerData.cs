/*
 * Awake makes its object the static instance, keeps it through scene loads and replaces each of
 * fifteen saved ints with its PlayerPrefs value. A field keeps its initial value when no key
 * exists. SaveData writes the same keys back and flushes them. Locations, tables and VIP tiers
 * come from field initializers. The avatar, gift and VIP sprites are left for the host to set, as
 * Host.Start does.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's progress, the tables, avatars, gifts and VIP tiers. One object is kept across
/// scenes; Awake loads the saved progress and SaveData writes it.
/// </summary>
public class PlayerData : MonoBehaviour
{
    /// <summary>
    /// Each Awake sets this, so the PlayerData that woke last is the one other scripts see.
    /// Scenes.BuildMenu reads it.
    /// </summary>
    public static PlayerData instance;

    [System.Serializable]
    public class Location
    {
        public Table[] tables;

        public Location(params Table[] tables)
        {
            this.tables = tables;
        }
    }

    [System.Serializable]
    public class Avatar
    {
        public Sprite avatar;
    }

    [System.Serializable]
    public class Gift
    {
        public Sprite giftSprite;
    }

    [System.Serializable]
    public class VIPLevelInfo
    {
        public string name;
        public Sprite avatar;
        public float chipsBonus;
        public float luckyBonus;
        public int pointsToNextLevel;

        /// <summary>
        /// The avatar is not set here; Host.Start names it after the tier.
        /// </summary>
        public VIPLevelInfo(string name, float chipsBonus, float luckyBonus, int pointsToNextLevel)
        {
            this.name = name;
            this.chipsBonus = chipsBonus;
            this.luckyBonus = luckyBonus;
            this.pointsToNextLevel = pointsToNextLevel;
        }
    }

    public int selectedLocation;
    public int selectedTable;

    /// <summary>
    /// Four tables a location, as GameController counts them. Each gives its name, the big blind,
    /// the buy-in, the minimum level and the minimum VIP level.
    /// </summary>
    public Location[] locations = new Location[] {
        new Location(new Table("Table 1", 20, 1000, 0, 0), new Table("Table 2", 40, 2000, 1, 0), new Table("Table 3", 100, 5000, 2, 0), new Table("Table 4", 200, 10000, 3, 1)),
        new Location(new Table("Table 5", 400, 20000, 4, 1), new Table("Table 6", 1000, 50000, 5, 1), new Table("Table 7", 2000, 100000, 6, 2), new Table("Table 8", 4000, 200000, 7, 2)),
        new Location(new Table("Table 9", 10000, 500000, 8, 2), new Table("Table 10", 20000, 1000000, 9, 3), new Table("Table 11", 40000, 2000000, 10, 3), new Table("Table 12", 100000, 5000000, 11, 3))};

    /// <summary>
    /// Four tiers, Bronze to Platinum, and the last has 0 points to the next. BuildMenu lays out
    /// one row per entry.
    /// </summary>
    public VIPLevelInfo[] vipLevelsInfos = new VIPLevelInfo[] { new VIPLevelInfo("Bronze", 0, 0, 100),
                                                                new VIPLevelInfo("Silver", 0.05f, 0.1f, 500),
                                                                new VIPLevelInfo("Gold", 0.1f, 0.2f, 2000),
                                                                new VIPLevelInfo("Platinum", 0.2f, 0.5f, 0)};

    /// <summary>
    /// Initial values are also the defaults Awake passes to PlayerPrefs.GetInt. A player with no
    /// saved data therefore starts with 5000 gold at level 1 and the other counters at 0.
    /// </summary>
    public int gold = 5000;
    public int playerLevel = 1;
    public int playerLevelPoint;
    public int playerVIPLevel;
    public int playerVIPLevelPoint;

    public int countGames;
    public int winGames;
    public int countPlayedCards;
    public int winPair;
    public int winFlush;
    public int winFlushRoyal;
    public int winFullHouse;
    public int winQuads;
    public int winStraight;
    public int winStraightFlush;

    // The sprites are set by the scene.
    public List<Avatar> avatars = new List<Avatar>();
    /// <summary>
    /// Neither this nor usedGiftId is among the PlayerPrefs keys, so both start at 0 on every run.
    /// </summary>
    public int usedAvatarId;
    public List<Gift> gifts = new List<Gift>();
    public int usedGiftId;

    void Awake()
    {
        instance = this;
        // Keeps the object, and so the loaded progress, alive when another scene loads.
        DontDestroyOnLoad(gameObject);

        // GetInt returns the second argument when the key is missing.
        gold = PlayerPrefs.GetInt("gold", gold);
        playerLevel = PlayerPrefs.GetInt("playerLevel", playerLevel);
        playerLevelPoint = PlayerPrefs.GetInt("playerLevelPoint", playerLevelPoint);
        playerVIPLevel = PlayerPrefs.GetInt("playerVIPLevel", playerVIPLevel);
        playerVIPLevelPoint = PlayerPrefs.GetInt("playerVIPLevelPoint", playerVIPLevelPoint);
        countGames = PlayerPrefs.GetInt("countGames", countGames);
        winGames = PlayerPrefs.GetInt("winGames", winGames);
        countPlayedCards = PlayerPrefs.GetInt("countPlayedCards", countPlayedCards);
        winPair = PlayerPrefs.GetInt("winPair", winPair);
        winFlush = PlayerPrefs.GetInt("winFlush", winFlush);
        winFlushRoyal = PlayerPrefs.GetInt("winFlushRoyal", winFlushRoyal);
        winFullHouse = PlayerPrefs.GetInt("winFullHouse", winFullHouse);
        winQuads = PlayerPrefs.GetInt("winQuads", winQuads);
        winStraight = PlayerPrefs.GetInt("winStraight", winStraight);
        winStraightFlush = PlayerPrefs.GetInt("winStraightFlush", winStraightFlush);
    }

    /// <summary>
    /// The keys must match the ones Awake reads, or a value saved here would never be loaded back.
    /// </summary>
    public void SaveData()
    {
        PlayerPrefs.SetInt("gold", gold);
        PlayerPrefs.SetInt("playerLevel", playerLevel);
        PlayerPrefs.SetInt("playerLevelPoint", playerLevelPoint);
        PlayerPrefs.SetInt("playerVIPLevel", playerVIPLevel);
        PlayerPrefs.SetInt("playerVIPLevelPoint", playerVIPLevelPoint);
        PlayerPrefs.SetInt("countGames", countGames);
        PlayerPrefs.SetInt("winGames", winGames);
        PlayerPrefs.SetInt("countPlayedCards", countPlayedCards);
        PlayerPrefs.SetInt("winPair", winPair);
        PlayerPrefs.SetInt("winFlush", winFlush);
        PlayerPrefs.SetInt("winFlushRoyal", winFlushRoyal);
        PlayerPrefs.SetInt("winFullHouse", winFullHouse);
        PlayerPrefs.SetInt("winQuads", winQuads);
        PlayerPrefs.SetInt("winStraight", winStraight);
        PlayerPrefs.SetInt("winStraightFlush", winStraightFlush);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The new avatar's index is the list's count before the call; Host.Start adds three.
    /// </summary>
    public void AddNewAvatar(Sprite sprite)
    {
        Avatar avatar = new Avatar();
        avatar.avatar = sprite;
        avatars.Add(avatar);
    }
}
