using UnityEngine;

public class AppInfo
{
    public static AppInfo Instance = new AppInfo();

    /// <summary>
    /// Pausing stops the game's time.
    /// </summary>
    public bool Pause
    {
        get { return Time.timeScale == 0; }
        set { Time.timeScale = value ? 0 : 1; }
    }
}
