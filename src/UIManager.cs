using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A stack of window canvases; the last one set to front is the top window.
/// </summary>
public static class UIManager
{
    static List<Canvas> windows = new List<Canvas>();

    /// <summary>
    /// Puts the canvas on top and gives it a sortingOrder above every other canvas in the scene.
    /// </summary>
    public static void SetToFront(Canvas canvas)
    {
        if (canvas == null)
            return;
        windows.Remove(canvas);
        windows.Add(canvas);
        foreach (Canvas other in Object.FindObjectsOfType<Canvas>())
        {
            if (other != canvas && other.sortingOrder >= canvas.sortingOrder)
                canvas.sortingOrder = other.sortingOrder + 1;
        }
    }

    public static bool isTopWindow(Canvas canvas)
    {
        return windows.Count > 0 && windows[windows.Count - 1] == canvas;
    }

    public static void Remove(Canvas canvas)
    {
        windows.Remove(canvas);
    }
}
