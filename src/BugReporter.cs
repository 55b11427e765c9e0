using System;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The bug-report window. F5 opens and closes it (the hint "F5 - REPORT BUG" is GlobalSettings'
// bugReportText); while it is visible the game ignores its other input. ReportBug writes the
// report as a text file under the game's data folder, since no report server is named.
public class BugReporter : MonoBehaviour
{
    public static BugReporter Instance;

    public GameObject reportWindow;
    public InputField descriptionInput;
    public string reportFolder = "BUG_REPORTS";

    [HideInInspector]
    public bool isVisible = false;

    //--------------------------------------------------------------------------
    void Awake()
    {
        Instance = this;
        OnShowReportWidow(false);
    }

    void Update()
    {
        // Alt+F5 and Ctrl+F5 belong to MultiplayerManager's cheat keys.
        if (Input.GetKeyDown(KeyCode.F5) && !Input.GetKey(KeyCode.LeftAlt) && !Input.GetKey(KeyCode.LeftControl))
        {
            OnShowReportWidow(!isVisible);
        }
    }

    //--------------------------------------------------------------------------
    public void OnShowReportWidow(bool show)
    {
        isVisible = show;

        if (reportWindow)
            reportWindow.SetActive(show);

        if (show && descriptionInput)
            descriptionInput.text = string.Empty;
    }

    // Writes the report (time, scene, the player's description) and closes the window.
    public void ReportBug()
    {
        string description = descriptionInput ? descriptionInput.text : string.Empty;

        StringBuilder report = new StringBuilder();
        report.AppendLine("Time: " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        report.AppendLine("Scene: " + SceneManager.GetActiveScene().name);
        report.AppendLine("Description:");
        report.AppendLine(description);

        string folder = Application.persistentDataPath + "/" + reportFolder;
        Directory.CreateDirectory(folder);

        string name = "BUG_" + DateTime.Now.ToString("yyyyMMdd_HHmmss");
        string path = folder + "/" + name + ".txt";
        for (int i = 1; File.Exists(path); i++)
        {
            path = folder + "/" + name + "_" + i + ".txt";
        }

        File.WriteAllText(path, report.ToString());
        Debug.Log("Bug report written: " + path);

        OnShowReportWidow(false);
    }
}
