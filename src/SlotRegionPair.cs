/*
 * A serializable pair: one slot name and its list of region names.
 */
using System.Collections.Generic;

[System.Serializable]
public class SlotRegionPair
{
    public string slotName;
    public List<string> regionName;
}
