// Stand-in for the log viewer Reporter: keeps every log line; drawing its window shows them in Shown.
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
    private readonly List<string> _logs = new List<string>();

    public List<string> Shown { get; } = new List<string>();

    private void Awake() => Application.logMessageReceived += Capture;

    private void OnDestroy() => Application.logMessageReceived -= Capture;

    private void Capture(string condition, string stackTrace, LogType type) => _logs.Add($"[{type}] {condition}");

    public void OnGUIDraw()
    {
        Shown.Clear();
        Shown.AddRange(_logs);
    }
}
