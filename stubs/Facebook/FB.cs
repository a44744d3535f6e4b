// Stand-in for the Facebook Unity SDK (6.x API): signs in a local user and answers app requests, feed posts
// and Graph posts with results the calls can read. Photos posted to the Graph are kept in the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using Facebook;
using UnityEngine;

namespace Facebook
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate(FBResult result);

    public enum HttpMethod
    {
        POST
    }
}

public class FBResult
{
    public FBResult(string text, string error = null)
    {
        Text = text;
        Error = error;
    }

    public string Text { get; }
    public string Error { get; }
    /// <summary>
    /// Always null here; in the SDK the result of an image request carries the downloaded texture.
    /// </summary>
    public Texture2D Texture => null;
}

public static class FB
{
    private static int _nextId = 1000;
    public static bool IsLoggedIn { get; private set; }
    public static string UserId { get; private set; } = "";

    // What was posted to the feed, newest last.
    public static List<string> Feeds { get; } = new List<string>();

    public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
    {
        onInitComplete?.Invoke();
    }

    public static void Login(string scope, FacebookDelegate callback = null)
    {
        // Signs in at once with no dialog, granting the scope asked for; the SDK's login dialog
        // can be cancelled by the user.
        IsLoggedIn = true;
        UserId = Environment.UserName;
        Debug.Log("Facebook: signed in as " + UserId);
        callback?.Invoke(new FBResult($"{{\"is_logged_in\":true,\"user_id\":\"{UserId}\",\"granted_scopes\":\"{scope}\"}}"));
    }

    public static void Logout()
    {
        IsLoggedIn = false;
        UserId = "";
    }

    public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, string objectId,
        int? maxRecipients, string data, string title, FacebookDelegate callback)
    {
        if (!IsLoggedIn)
        {
            callback?.Invoke(new FBResult(null, "not logged in"));
            return;
        }
        Debug.Log($"Facebook: app request \"{title}\": {message}");
        // The recipient list is always empty, where the SDK lists the friends picked in its
        // dialog.
        callback?.Invoke(new FBResult($"{{\"request\":\"{_nextId++}\",\"to\":[]}}"));
    }

    public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "",
        string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "",
        Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
    {
        Feeds.Add($"{toId}: {linkName} {link} {picture}".TrimEnd());
        Debug.Log("Facebook: feed " + Feeds[Feeds.Count - 1]);
        callback?.Invoke(new FBResult($"{{\"id\":\"{UserId}_{_nextId++}\"}}"));
    }

    public static void API(string query, HttpMethod method, FacebookDelegate callback = null, WWWForm formData = null)
    {
        if (!IsLoggedIn)
        {
            callback?.Invoke(new FBResult(null, "not logged in"));
            return;
        }
        var id = _nextId++;
        if (method == HttpMethod.POST && formData != null)
        {
            var dir = Path.Combine(Application.persistentDataPath, "facebook");
            Directory.CreateDirectory(dir);
            foreach (var file in formData.Files)
            {
                File.WriteAllBytes(Path.Combine(dir, id + "_" + file.Key), file.Value);
            }
        }
        Debug.Log($"Facebook: {method} {query}");
        callback?.Invoke(new FBResult($"{{\"id\":\"{id}\"}}"));
    }
}
