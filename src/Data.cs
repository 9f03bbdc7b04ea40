using UnityEngine;

/// <summary>
/// Saved progress over PlayerPrefs. Callers build most keys as a prefix here plus a level number
/// or warrior index (Data._LEVEL_STORY_SCORE + 5); saved boards and best warriors are keyed by the
/// level path. Every write is saved at once.
/// </summary>
public static class Data
{
	// prefixes, used as prefix + level number
	public const string _LEVEL_CLASSIC = "levelClassic";
	public const string _LEVEL_STORY = "levelStory";
	public const string _LEVEL_CLASSIC_SCORE = "scoreClassic";
	public const string _LEVEL_STORY_SCORE = "scoreStory";
	// 0 (or no key) while the tutorial has not been done, 1 after it
	public const string _LEVEL_TUTORIAL = "tutorial";
	// prefixes, used as prefix + warrior index 0..12
	public const string _WARRIOR_ACHVIEVEMENT = "warriorAchievement";
	public const string _WARRIOR_SHOWED = "warriorShowed";

	// Values of the "newCharacter" flag that AtchievementsController reads back (== 1 is new).
	public const int _WARRIOR_NEW = 1;
	public const int _WARRIOR_DEFAULT = 0;

	private const string _SAVED_LEVEL = "savedLevel";		// + level key or path
	private const string _MY_BEST_WARRIOR = "myBestWarrior";	// + level path
	private const string _NEW_CHARACTER = "newCharacter";
	private const string _FIRST_CHARACTER = "firstCharacter";

	/// <summary>
	/// How many tiles of each warrior (tile type minus one) a player merges in classic play to
	/// unlock it; the saved value counts down to 0. Rarer, higher warriors need fewer. Warrior 0's
	/// 5 is one five-tile merge, so the tutorial's group of five can win the first warrior, and
	/// warrior 6 opens the story mode.
	/// </summary>
	private static readonly int[] _iWarriorStartCounts = new int[]{ 5, 5, 5, 4, 4, 3, 3, 2, 2, 2, 2, 2, 2 };

	// saved board as text, "" when none
	public static string LoadLevel(string _sKey)
	{
		return PlayerPrefs.GetString(_SAVED_LEVEL + _sKey, string.Empty);
	}

	public static void SaveLevel(string _sKey, string _sLevel)
	{
		PlayerPrefs.SetString(_SAVED_LEVEL + _sKey, _sLevel);
		PlayerPrefs.Save();
	}

	// best score, 0 for a level never reached; story levels use 1 as the unlock mark
	public static int LoadLevelScore(string _sKey)
	{
		return PlayerPrefs.GetInt(_sKey);
	}

	public static void SaveLevelScore(string _sKey, int _iScore)
	{
		PlayerPrefs.SetInt(_sKey, _iScore);
		PlayerPrefs.Save();
	}

	// best warrior reached on a classic level, one-based; 0 when none
	public static int LoadMyBestWarrior(string _sPath)
	{
		return PlayerPrefs.GetInt(_MY_BEST_WARRIOR + _sPath);
	}

	public static void SaveMyBestWarrior(string _sPath, int _iWarrior)
	{
		PlayerPrefs.SetInt(_MY_BEST_WARRIOR + _sPath, _iWarrior);
		PlayerPrefs.Save();
	}

	public static bool IsMyBestWarrior(string _sPath)
	{
		return LoadMyBestWarrior(_sPath) > 0;
	}

	// 1 once the gallery has revealed the warrior
	public static int LoadShowedCharacter(string _sKey)
	{
		return PlayerPrefs.GetInt(_sKey);
	}

	public static void SaveShowedCharacter(string _sKey, int _iValue = 1)
	{
		PlayerPrefs.SetInt(_sKey, _iValue);
		PlayerPrefs.Save();
	}

	// tiles still to merge before the warrior unlocks; 0 or below is unlocked
	public static int LoadWarrior(string _sKey)
	{
		return PlayerPrefs.GetInt(_sKey);
	}

	/// <summary>
	/// Writes a warrior's starting count only where none is saved, so progress survives restarts.
	/// </summary>
	public static void setAchievementData()
	{
		for(int i = 0; i < _iWarriorStartCounts.Length; i++)
		{
			if(!PlayerPrefs.HasKey(_WARRIOR_ACHVIEVEMENT + i))
				PlayerPrefs.SetInt(_WARRIOR_ACHVIEVEMENT + i, _iWarriorStartCounts[i]);
		}
		PlayerPrefs.Save();
	}

	public static void ClearAchievementData()
	{
		for(int i = 0; i < _iWarriorStartCounts.Length; i++)
			PlayerPrefs.SetInt(_WARRIOR_ACHVIEVEMENT + i, _iWarriorStartCounts[i]);
		PlayerPrefs.Save();
	}

	// _WARRIOR_NEW or _WARRIOR_DEFAULT
	public static void SaveAchievement(int _iValue)
	{
		PlayerPrefs.SetInt(_NEW_CHARACTER, _iValue);
		PlayerPrefs.Save();
	}

	// true once the player has been taken to the gallery for a first unlocked warrior
	public static bool LoadFirstCharacter()
	{
		return PlayerPrefs.GetInt(_FIRST_CHARACTER) == 1;
	}

	public static void SaveFirstCharacter()
	{
		PlayerPrefs.SetInt(_FIRST_CHARACTER, 1);
		PlayerPrefs.Save();
	}

	public static void ClearFirstWarrior()
	{
		PlayerPrefs.SetInt(_FIRST_CHARACTER, 0);
		PlayerPrefs.Save();
	}

	// true while the tutorial has not been done
	public static bool LoadTurorial()
	{
		return PlayerPrefs.GetInt(_LEVEL_TUTORIAL) == 0;
	}

	public static void SaveTutorial()
	{
		PlayerPrefs.SetInt(_LEVEL_TUTORIAL, 1);
		PlayerPrefs.Save();
	}
}
