using UnityEngine;

// Put on a menu object whose components read their values in a Refresh() method. Refresh() asks
// every other component of the object to refresh; MenuManager calls it for all of them (also the
// inactive ones) when the menu comes back, except those that refresh on their own Awake.
public class RefreshMenuObject : MonoBehaviour
{
    public bool refreshOnAwake = false;

    bool isRefreshing = false;

    void Awake()
    {
        if (refreshOnAwake)
        {
            Refresh();
        }
    }

    public void Refresh()
    {
        // The message reaches this component too; the flag stops it there.
        if (isRefreshing)
            return;

        isRefreshing = true;
        try
        {
            gameObject.SendMessage("Refresh", SendMessageOptions.DontRequireReceiver);
        }
        finally
        {
            isRefreshing = false;
        }
    }
}
