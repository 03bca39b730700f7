using UnityEngine;
using UnityEngine.UI;

public class AchievementsUI : MonoBehaviour
{
    public static AchievementsUI Instance;
    public BaseWindow profileWindow;
    public Text profileText;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Activating the window lets BaseWindow bring it to the front.
    /// </summary>
    public void ShowProfileWindow()
    {
        profileText.text = "Level " + AchievementsManager.CurrentLvl + "\nXP " + AchievementsManager.CurrentXP +
            "\nGold " + AchievementsManager.CurrentGold;
        profileWindow.gameObject.SetActive(true);
    }
}
