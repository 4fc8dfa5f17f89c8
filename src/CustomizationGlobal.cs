using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Global customization data
/// Potentially unlockable equipment customization
/// </summary>
[System.Serializable]
public class CustomizationGlobal : ScriptableObject
{
    /// <summary>
    /// Clothing categories
    /// </summary>
    [System.Serializable]
    public class CustomizationCategory
    {
        /// <summary>
        /// Category Name
        /// </summary>
        public string name;

        /// <summary>
        /// Clothings list
        /// </summary>
        public List<CustomizationItem> items;

        /// <summary>
        /// Accessor for items (returns an empty list if customization is disabled)
        /// </summary>
        public List<CustomizationItem> Items
        {
            get
            {
                // The stored "nocusto" flag set to 1 hides every item, so lookups find nothing and
                // no customization is applied.
                return PlayerPrefsSerializer.GetInt("nocusto", 0) == 1 ? dummy : items;
            }
        }

        /// <summary>
        /// Displayed sprite in UI
        /// </summary>
        public Sprite sprite;

        /// <summary>
        /// Kept empty so the disabled case returns an empty list rather than null.
        /// </summary>
        List<CustomizationItem> dummy = new List<CustomizationItem>();
    }

    /// <summary>
    /// Categories list
    /// </summary>
    public List<CustomizationCategory> categories;

    /// <summary>
    /// Get an item from uid string
    /// </summary>
    public CustomizationItem GetItem(string uid)
    {
        // Returns the first match across categories, so a uid repeated in later categories is
        // never reached.
        foreach (CustomizationCategory cat in categories)
        {
            foreach(CustomizationItem item in cat.Items)
            {
                if (item.uid == uid)
                    return item;
            }
        }

        return null;
    }
}
