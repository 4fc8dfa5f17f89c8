// Stand-in for the iOS native plugin: message boxes are logged, the rating page opens through Application.OpenURL.
using UnityEngine;

public class IOSMessage
{
    public string title, message;

    public static IOSMessage Create(string title, string message)
    {
        Debug.Log("iOS message \"" + title + "\": " + message);
        return new IOSMessage { title = title, message = message };
    }
}

public static class IOSNativeUtility
{
    public static void RedirectToAppStoreRatingPage(string appId)
    {
        Application.OpenURL("https://apps.apple.com/app/id" + appId + "?action=write-review");
    }
}
