/*
 * A text window that survives scene loads and is shown or hidden by toggling its object.
 */
using UnityEngine;
using UnityEngine.UI;
using BitStrap;

public class LogsWindow : MonoBehaviour
{
    public Text text;
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void ShowWindow(bool show)
    {
        gameObject.SetActive(show);
    }
}
