/*
 * Brings this window's Canvas to the front when it is enabled or shown by setting its sorting
 * order one above the highest among the Canvases found in the scene, and destroys the window's
 * GameObject when it is closed.
 */
using UnityEngine;
using UnityEngine.UI;
[RequireComponent(typeof(Canvas))]
public class BaseWindow : MonoBehaviour
{
    protected virtual void OnEnable()
    {
        SetToFront();
    }
    void SetToFront()
    {
        transform.SetAsLastSibling();
        // The result includes this window's own Canvas, so a window already on top still has its
        // order raised by one.
        Canvas[] canvases = FindObjectsOfType<Canvas>();
        if(canvases.Length > 0)
        {
            // Sorting ascending by sortingOrder puts the highest last; for example, orders 0, 3
            // and 5 give this Canvas 6.
            System.Array.Sort(canvases, 
                delegate(Canvas x, Canvas y)
                {
                    if(x.sortingOrder > y.sortingOrder)
                    {
                        return 1;
                    }
                    else if(x.sortingOrder < y.sortingOrder)
                    {
                        return -1;
                    }
                    else
                    {
                        return 0;
                    }
                });
            GetComponent<Canvas>().sortingOrder = canvases[canvases.Length - 1].sortingOrder + 1;
        }
    }
    protected virtual void Show()
    {
        SetToFront();
    }
    protected virtual void Close()
    {
        // The whole object is destroyed, not just disabled.
        Destroy(gameObject);
    }
}
