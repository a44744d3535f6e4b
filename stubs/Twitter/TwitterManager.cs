// Stand-in for the Twitter plug-in: the log-in signs in a local user.
using System;
using UnityEngine;

public class TwitterManager
{
    public bool IsLoggedIn { get; private set; }

    public void StartLogin()
    {
        IsLoggedIn = true;
        Debug.Log("Twitter: signed in as " + Environment.UserName);
    }
}
