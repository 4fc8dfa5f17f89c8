/*
 * A shop customization: its uid, shop sprite and two lists of slot-region pairs for in-game use.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CustomizationItem
{
    public string uid;
    public Sprite shopSprite;
    public List<SlotRegionPair> ingameData;
    public List<SlotRegionPair> ingameSoloData;
}
