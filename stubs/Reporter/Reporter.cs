// Stand-in for the log viewer Reporter: keeps every log line; drawing its window shows them in Shown. One lives
// through the scene loads, as the log viewer does.
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
    private readonly List<string> _logs = new List<string>();

    public List<string> Shown { get; } = new List<string>();

    // Like the log viewer, the first one lives through scene loads and a later one (its scene laid again) goes.
    private void Awake()
    {
        if (FindObjectsOfType<Reporter>().Length > 1)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        Application.logMessageReceived += Capture;
    }

    private void OnDestroy() => Application.logMessageReceived -= Capture;

    private void Capture(string condition, string stackTrace, LogType type) => _logs.Add($"[{type}] {condition}");

    public void OnGUIDraw()
    {
        Shown.Clear();
        Shown.AddRange(_logs);
    }
}
