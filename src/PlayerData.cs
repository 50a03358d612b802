/*
 * Holds the player's progress and settings as static state mirrored in Unity's PlayerPrefs.
 * LoadData must run first: it builds one array of 256 LevelData per world, loads every entry for
 * its index and world, reads each flag and the gold-star count into the backing fields, starts
 * music if enabled, resets the last opened level and raises the OnDataLoaded event. After that,
 * each property setter updates its field and writes its key at once, and only goldStars also calls
 * PlayerPrefs.Save. Long level data lives under separate string keys that are read and written on
 * demand.
 */
using UnityEngine;
using System;

public class PlayerData {

	/// <summary>
	/// All four arrays stay null until LoadData runs, so StarsCount and AllPlayerStarsCount throw
	/// if called before it.
	/// </summary>
	public static LevelData[] levelsData;
	public static LevelData[] underwaterLevelsData;
	public static LevelData[] spaceLevelsData;
	public static LevelData[] sQuestLevelsData;

	/// <summary>
	/// Name of the event raised at the end of LoadData; the strings that follow are PlayerPrefs
	/// keys.
	/// </summary>
	public static string eOnDataLoaded = "OnDataLoaded";
	public static string isRatedTag = "isRated";
	public static string isAdsTag = "isAds";
	public static string isHaveBillingTag = "isHaveBilling";
	public static string isMusikTag = "isMusik";
	public static string isSoundTag = "isSound";
	public static string isMagnifierTag = "isMagnifier";
	public static string goldStarsTag = "goldStars";
	public static string isUWLockTag = "isUWLock";
	public static string isSpaceLockTag = "isSpaceLock";
	public static string isSQuestLockTag = "isSQuestLock";
	public static string newInfoMoreGamesTag = "newInfoMoreGamesTag";
	public static string longLevelsDtataTag = "longLevelsDtataTag";

	/// <summary>
	/// Every world array gets this many entries, numbered 0 to 255 by LoadData.
	/// </summary>
	private const int maxCountLevels = 256;

	private static bool _isRated;
	public static bool isRated {
		get {
			return _isRated;
		}
		set {
			_isRated = value;
			// Booleans are stored as 1 or 0, and LoadData reads them back by comparing with 1.
			PlayerPrefs.SetInt (isRatedTag, _isRated ? 1 : 0);
		}
	}
	private static bool _isAds;
	public static bool isAds {
		get {
			return _isAds;
		}
		set {
			_isAds = value;
			PlayerPrefs.SetInt (isAdsTag, _isAds ? 1 : 0);
		}
	}
	private static bool _isHaveBilling;
	public static bool isHaveBilling {
		get {
			return _isHaveBilling;
		}
		set {
			_isHaveBilling = value;
			PlayerPrefs.SetInt (isHaveBillingTag, _isHaveBilling ? 1 : 0);
		}
	}
	private static bool _isMusik;
	public static bool isMusik {
		get {
			return _isMusik;
		}
		set {
			_isMusik = value;
			PlayerPrefs.SetInt (isMusikTag, _isMusik ? 1 : 0);
		}
	}
	private static bool _isSound;
	public static bool isSound {
		get {
			return _isSound;
		}
		set {
			_isSound = value;
			PlayerPrefs.SetInt (isSoundTag, _isSound ? 1 : 0);
		}
	}
	private static bool _isMagnifier;
	public static bool isMagnifier {
		get {
			return _isMagnifier;
		}
		set {
			_isMagnifier = value;
			PlayerPrefs.SetInt (isMagnifierTag, _isMagnifier ? 1 : 0);
		}
	}
	private static int _goldStars;
	public static int goldStars {
		get {
			return _goldStars;
		}
		set {
			_goldStars = value;
			PlayerPrefs.SetInt (goldStarsTag, _goldStars);
			// Unlike the flag setters, this one also calls PlayerPrefs.Save, which writes every
			// pending preference change to disk at once.
			PlayerPrefs.Save ();
		}
	}
	private static bool _isUWLock;
	public static bool isUWLock {
		get {
			return _isUWLock;
		}
		set {
			_isUWLock = value;
			PlayerPrefs.SetInt (isUWLockTag, _isUWLock ? 1 : 0);
		}
	}
	private static bool _isSpaceLock;
	public static bool isSpaceLock {
		get {
			return _isSpaceLock;
		}
		set {
			_isSpaceLock = value;
			PlayerPrefs.SetInt (isSpaceLockTag, _isSpaceLock ? 1 : 0);
		}
	}
	private static bool _isSQuestLock;
	public static bool isSQuestLock {
		get {
			return _isSQuestLock;
		}
		set {
			_isSQuestLock = value;
			PlayerPrefs.SetInt (isSQuestLockTag, _isSQuestLock ? 1 : 0);
		}
	}
	private static int _newInfoMoreGames;
	/// <summary>
	/// The getter stays true until the stored value equals this id, and a missing key loads as 0,
	/// so a fresh install reads true. Setting true stores the id, which turns the getter false.
	/// Setting false changes nothing.
	/// </summary>
	private const int newInfoMoreGamesid = 3;
	public static bool newInfoMoreGames {
		get {
			return _newInfoMoreGames != newInfoMoreGamesid;
		}
		set {
			if (value == true) {
				_newInfoMoreGames = newInfoMoreGamesid;
				PlayerPrefs.SetInt (newInfoMoreGamesTag, _newInfoMoreGames);
			}
		}
	}

	/// <summary>
	/// The key is the tag followed by the level number, so level 7 uses longLevelsDtataTag7. A
	/// missing key gives an empty string.
	/// </summary>
	public static string LoadLongLevel(int levelNumber) {
		string key = longLevelsDtataTag + levelNumber.ToString ();
		if (PlayerPrefs.HasKey (key)) {
			return PlayerPrefs.GetString (key);
		} else {
			return String.Empty;
		}
	}

	public static void SaveLongLevel(string data, int levelNumber) {
		string key = longLevelsDtataTag + levelNumber.ToString ();
		// No Save call follows here, so the string is persisted whenever PlayerPrefs is next
		// saved.
		PlayerPrefs.SetString (key, data);
	}

	public static LastOpenedLevelType lastOpenedLevel;

	/// <summary>
	/// Sums the stars field of every entry and throws if levels is null.
	/// </summary>
	public static int StarsCount(LevelData[] levels) {
		int result = 0;
		foreach (LevelData data in levels) {
			result += data.stars;
		}
		return result;
	}

	public static int AllPlayerStarsCount() {
		
		// Adds the star totals of all four worlds, so every array must already be filled by
		// LoadData.
		return StarsCount(levelsData) + 
			   StarsCount(underwaterLevelsData) + 
			   StarsCount(spaceLevelsData) +
			   StarsCount(sQuestLevelsData);
	}

	public static void LoadData() {
				
		levelsData = new LevelData[maxCountLevels];
		// The four loops differ only in the target array and the world passed to Load.
		for (int i = 0; i < maxCountLevels; i++) {
			levelsData [i] = new LevelData();
			levelsData [i].number = i;
			levelsData [i].Load (LevelsWorlds.simple);
		}

		underwaterLevelsData = new LevelData[maxCountLevels];
		for (int i = 0; i < maxCountLevels; i++) {
			underwaterLevelsData [i] = new LevelData();
			underwaterLevelsData [i].number = i;
			underwaterLevelsData [i].Load (LevelsWorlds.underwater);
		}

		spaceLevelsData = new LevelData[maxCountLevels];
		for (int i = 0; i < maxCountLevels; i++) {
			spaceLevelsData [i] = new LevelData();
			spaceLevelsData [i].number = i;
			spaceLevelsData [i].Load (LevelsWorlds.space);
		}

		sQuestLevelsData = new LevelData[maxCountLevels];
		for (int i = 0; i < maxCountLevels; i++) {
			sQuestLevelsData [i] = new LevelData();
			sQuestLevelsData [i].number = i;
			sQuestLevelsData [i].Load (LevelsWorlds.sQuest);
		}
			
		
		// Assigns the backing fields rather than the properties, so loading writes nothing back.
		// With no saved key, music, sound, ads and all three world locks default to on, and the
		// rest default to off.
		_isRated = PlayerPrefs.GetInt (isRatedTag, 0) == 1;
		_isMusik = PlayerPrefs.GetInt (isMusikTag, 1) == 1;
		_isSound = PlayerPrefs.GetInt (isSoundTag, 1) == 1;
		_isMagnifier = PlayerPrefs.GetInt (isMagnifierTag, 0) == 1;
		_isUWLock = PlayerPrefs.GetInt (isUWLockTag, 1) == 1;
		_isSpaceLock = PlayerPrefs.GetInt (isSpaceLockTag, 1) == 1;
		_isSQuestLock = PlayerPrefs.GetInt (isSQuestLockTag, 1) == 1;

		_newInfoMoreGames = PlayerPrefs.GetInt (newInfoMoreGamesTag, 0);

		_isAds = PlayerPrefs.GetInt (isAdsTag, 1) == 1;
		_isHaveBilling = PlayerPrefs.GetInt (isHaveBillingTag, 0) == 1;
		_goldStars = PlayerPrefs.GetInt (goldStarsTag, 0);

		if (isMusik) {
			SoundManager.instance.PlayMusik (isMusik);
		}

		// A level of 0 means nothing recorded, which makes ScrollMenu fall back to the first open
		// level of the current world.
		lastOpenedLevel.level = 0;

		// Raised last, after every array and flag is set, so listeners can read any of them.
		EventManager.SetEvent(eOnDataLoaded, null);
	}
} 
