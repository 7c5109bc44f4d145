// Stand-in for the Unity log viewer asset (Reporter): collects the log and draws it, written for this project.
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
    /// <summary>The log lines received while enabled, oldest first ("Type: message").</summary>
    public List<string> logs = new List<string>();

    void OnEnable()
    {
        Application.logMessageReceived += CaptureLog;
    }

    void OnDisable()
    {
        Application.logMessageReceived -= CaptureLog;
    }

    void CaptureLog(string condition, string stackTrace, LogType type)
    {
        logs.Add(type + ": " + condition);
    }

    /// <summary>Draws the collected lines, one label each, from the top of the screen.</summary>
    public void OnGUIDraw()
    {
        for (int i = 0; i < logs.Count; i++)
        {
            GUI.Label(new Rect(10f, 10f + i * 20f, Screen.width - 20f, 20f), logs[i]);
        }
    }
}
