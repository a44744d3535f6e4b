// Stand-in for the screenshot-to-gallery plug-in: saves the screen as a PNG under <data folder>/<album>/.
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public static class ScreenshotManager
{
    public static event Action ScreenshotFinishedSaving;

    public static IEnumerator Save(string fileName, string albumName)
    {
        yield return new WaitForEndOfFrame();
        var tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        tex.Apply();
        var dir = Path.Combine(Application.persistentDataPath, albumName);
        Directory.CreateDirectory(dir);
        File.WriteAllBytes(Path.Combine(dir, $"{fileName}_{DateTime.Now:yyyyMMdd_HHmmss_fff}.png"), tex.EncodeToPNG());
        ScreenshotFinishedSaving?.Invoke();
    }
}
