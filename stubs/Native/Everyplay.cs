// Stand-in for Everyplay: asking for the replay screen is counted and logged.
using UnityEngine;

public static class Everyplay
{
    /// <summary>How many times the replay screen was asked for.</summary>
    public static int shownCount;

    public static void Show()
    {
        shownCount++;
        Debug.Log("Everyplay: replay screen");
    }
}
