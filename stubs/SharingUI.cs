// Stand-in for the share dialog and the Facebook and Twitter services behind it, which can't be had
// here: it logs what would be shared and posts nothing, so neither callback is called.
using System;
using Facebook.Unity;
using UnityEngine;

public class SharingUI
{
    public static SharingUI Instance = new SharingUI();

    public void Show(string title, string link, string picture, string message, Action<IShareResult> onFacebook, Action<bool> onTwitter)
    {
        Debug.Log("[SharingUI] " + title + " | " + message);
    }
}
