using System;
using System.Globalization;
using UnityEngine;

public class AdsManager
{
    public static AdsManager Instance = new AdsManager();

    public enum AdType { Banner, Interstitial }

    public enum PeriodType { Week }

    /// <summary>
    /// Keeps in PlayerPrefs, under a key naming the type, until when that type of ads is off.
    /// </summary>
    public void DisableAds(AdType type, PeriodType period)
    {
        DateTime until = DateTime.UtcNow.AddDays(7);
        PlayerPrefs.SetString("AdsDisabledUntil" + type, until.ToString("o", CultureInfo.InvariantCulture));
    }
}
