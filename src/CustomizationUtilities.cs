using System.Collections.Generic;

public static class CustomizationUtilities
{
    /// <summary>
    /// Adds each pair to the list; a pair for a slot already there replaces that one in place.
    /// </summary>
    public static void AddCustomizationData(List<SlotRegionPair> data, List<SlotRegionPair> pairs)
    {
        foreach (SlotRegionPair pair in data)
        {
            int index = pairs.FindIndex(p => p.slotName == pair.slotName);
            if (index < 0)
                pairs.Add(pair);
            else
                pairs[index] = pair;
        }
    }
}
