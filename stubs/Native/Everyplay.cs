// Stand-in for Everyplay: asking for the replay screen is logged.
using UnityEngine;

public static class Everyplay
{
    public static void Show()
    {
        Debug.Log("Everyplay: replay screen");
    }
}
