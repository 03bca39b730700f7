using System;
using UnityEngine;

/// <summary>
/// The player's experience and gold, kept in PlayerPrefs. Every 1000 XP is one level.
/// </summary>
public static class AchievementsManager
{
    public static event Action<int> OnLevelUp;

    public static int CurrentXP
    {
        get { return PlayerPrefs.GetInt("XP"); }
    }

    public static int CurrentGold
    {
        get { return PlayerPrefs.GetInt("Gold"); }
    }

    public static int CurrentLvl
    {
        get { return 1 + CurrentXP / 1000; }
    }

    public static void AddGold(int count)
    {
        PlayerPrefs.SetInt("Gold", CurrentGold + count);
    }

    /// <summary>
    /// Raises OnLevelUp once for each level gained, after the XP is stored.
    /// </summary>
    public static void AddXP(int count)
    {
        int level = CurrentLvl;
        PlayerPrefs.SetInt("XP", CurrentXP + count);
        while (level < CurrentLvl)
        {
            level++;
            if (OnLevelUp != null)
                OnLevelUp(level);
        }
    }
}
