/*
 * Shows a single leaderboard window that is loaded from a Resources prefab when it is first
 * needed. The static ShowLeaderboard creates the window if it does not exist, pauses the app and
 * brings its canvas to the front through UIManager. The canvas is kept in a static field set in
 * Awake, so the static methods and the instance methods all work on the same window. Pressing
 * Escape closes the window only while it is the top window, and closing removes the canvas from
 * UIManager and destroys the object.
 */
using Multiplayer;
using UnityEngine;
using Facebook.Unity;
using UnityEngine.UI;

public class MultiplayerPanel : MonoBehaviour
{
    const string PREFAB_NAME = "MultiplayerPanel";
    public static MultiplayerPanel Instance;

    /// <summary>
    /// Set in Awake from Instance, so it is filled in before ShowLeaderboard calls SetToFront.
    /// </summary>
    static Canvas canvas;

    void Awake()
    {
        // A second copy is destroyed, and canvas is still taken from the first Instance.
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        canvas = Instance.GetComponent<Canvas>();
        UIManager.SetToFront(canvas);
    }

    void Update()
    {
        // Checking for the top window stops Escape from closing this panel while another window is
        // covering it.
        if (UIManager.isTopWindow(canvas) && Input.GetKeyDown(KeyCode.Escape))
        {
            Close();
        }
    }

    public static void ShowLeaderboard()
    {
        if (Instance == null)
        {
            MultiplayerPanel prefab = Resources.Load<MultiplayerPanel>(PREFAB_NAME);
            if (prefab != null)
            {
                // Instantiate runs Awake, which sets Instance and canvas again.
                Instance = Instantiate(prefab);
            }
            else
            {
                Debug.LogError("[MultiplayerPanel] Missing prefab");
            }
        }

        // The app is paused while the leaderboard is open.
        AppInfo.Instance.Pause = true;

        UIManager.SetToFront(canvas);
    }

    public static void CloseLeaderBoard()
    {
        if (Instance != null)
        {
            Instance.Close();
            UIManager.Remove(canvas);
        }
    }

    public void Sharing()
    {
        // The title and the text both add the player's current ScoreRealUser to localized strings;
        // the Facebook and Twitter callbacks only write a log message.
        SharingUI.Instance.Show(
            XLocalization.Get("Your score") + " " + Multiplayer.Users.ScoreRealUser.ToString(),
            string.Empty, string.Empty,
            XLocalization.Get("My score in this game") + " " + Multiplayer.Users.ScoreRealUser.ToString(),
            (IShareResult result) =>
            {
                print("Facebook sharing complete");
            },
            (bool success) =>
            {
                print("Twitter sharing complete");
            }
        );
    }

    public void AchievementsButton()
    {
        if(AchievementsUI.Instance != null)
        {
            AchievementsUI.Instance.ShowProfileWindow();
        }
    }

    public void Close()
    {
        UIManager.Remove(canvas);
        Destroy(gameObject);
    }
}
