using UnityEngine;
using UnityEngine.UI;

public class BaseQuest : MonoBehaviour
{
    public Text progress;

    public void ProgressText(string text)
    {
        progress.text = text;
    }

    /// <summary>
    /// Deactivates the quest's object, which stops its triggers and their coroutines.
    /// </summary>
    public void Completed(bool success)
    {
        Debug.Log("[" + gameObject.name + "] completed: " + success);
        gameObject.SetActive(false);
    }
}
