// Stand-in for the Android native plugin's pop-ups: they are logged and kept until the host taps them.
using System;
using System.Collections.Generic;
using UnityEngine;

public class BaseAndroidPopup : MonoBehaviour
{
    /// <summary>
    /// Pop-ups waiting for a tap. The host taps one as the phone does:
    /// popup.gameObject.SendMessage("onPopUpCallBack", "0").
    /// </summary>
    public static readonly List<BaseAndroidPopup> open = new List<BaseAndroidPopup>();

    public string title, message;

    void Awake() { open.Add(this); }

    void OnDestroy() { open.Remove(this); }

    /// <summary>Takes the game's AndroidDialogResult (AN_Constants.cs), which this library can't name.</summary>
    protected void DispatchAction(Enum result)
    {
        Debug.Log("Pop-up \"" + title + "\": " + result);
    }
}

public static class AN_PoupsProxy
{
    /// <summary>Every dialog shown so far, for the host to read.</summary>
    public static readonly List<(string title, string message, string ok)> shown = new List<(string, string, string)>();

    public static void showMessage(string title, string message, string ok)
    {
        Debug.Log("Pop-up \"" + title + "\": " + message + " [" + ok + "]");
        shown.Add((title, message, ok));
    }
}
