// Stand-in for the Facebook SDK (FB, FBResult era): the player stays logged out. Init completes,
// Login, AppRequest and Feed report an error result.
using System.Collections.Generic;
using UnityEngine;

public delegate void InitDelegate();

public delegate void HideUnityDelegate(bool isUnityShown);

public delegate void FacebookDelegate(FBResult result);

/// <summary>The answer to a Facebook call.</summary>
public class FBResult
{
    public FBResult(string text, string error)
    {
        Text = text;
        Error = error;
    }

    public string Error { get; private set; }
    public string Text { get; private set; }
    public Texture2D Texture { get; private set; }
}

public static class FB
{
    private const string NotLoggedInError = "Facebook is not available: the user is not logged in.";

    public static bool IsLoggedIn
    {
        get { return false; }
    }

    public static string UserId
    {
        get { return string.Empty; }
    }

    /// <summary>Completes at once: onInitComplete is called.</summary>
    public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
    {
        if (onInitComplete != null)
        {
            onInitComplete();
        }
    }

    /// <summary>Logging in fails: the callback gets an error result.</summary>
    public static void Login(string scope, FacebookDelegate callback)
    {
        ReportError(callback);
    }

    public static void Logout()
    {
    }

    /// <summary>No request is sent: the callback gets an error result.</summary>
    public static void AppRequest(string message, string actionType, string objectId, string[] to,
        List<object> filters, int? maxRecipients, string data, string title, FacebookDelegate callback)
    {
        ReportError(callback);
    }

    /// <summary>Nothing is posted: the callback, if given, gets an error result.</summary>
    public static void Feed(string toId, string link, string linkName, FacebookDelegate callback = null)
    {
        ReportError(callback);
    }

    private static void ReportError(FacebookDelegate callback)
    {
        if (callback != null)
        {
            callback(new FBResult(string.Empty, NotLoggedInError));
        }
    }
}
