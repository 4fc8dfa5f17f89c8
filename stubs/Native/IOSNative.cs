// Stand-in for the iOS native plugin: message boxes are logged, the rating page opens through Application.OpenURL.
using UnityEngine;

public static class IOSMessage
{
    public static void Create(string title, string message)
    {
        Debug.Log("iOS message \"" + title + "\": " + message);
    }
}

public static class IOSNativeUtility
{
    public static void RedirectToAppStoreRatingPage(string appId)
    {
        Application.OpenURL("https://apps.apple.com/app/id" + appId + "?action=write-review");
    }
}
