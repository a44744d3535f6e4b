// Stand-in for the Google Analytics plug-in: a scene object that writes its sessions, screens and events to the log.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public void StartSession() => Debug.Log("Analytics: session started");
    public void LogScreen(string title) => Debug.Log("Analytics: screen " + title);
    public void LogEvent(string category, string action, string label, long value) =>
        Debug.Log($"Analytics: event {category} / {action} / {label} / {value}");
}
