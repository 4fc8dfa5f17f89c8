/*
 * Serializable description of a playable character whose character, preview and ritual prefabs are
 * loaded from Resources by path and instantiated when asked for.
 */
using UnityEngine;

[System.Serializable]
public class CharacterAsset
{
    public string internalName;
    public string localizedName;
    public string assetPath;
    public string previewAssetPath;
    public string ritualAssetPath;
    public string customizationPrefix;

    /// <summary>
    /// Compares only against the empty string, so a null prefix also counts as having
    /// customization.
    /// </summary>
    public bool HasCustomization { get { return customizationPrefix != string.Empty; } }
    public bool hidden;

    public Sprite thumbnail;

    public GameObject InstantiateCharacter()
    {
        return Object.Instantiate(Resources.Load(assetPath)) as GameObject;
    }

    public GameObject InstantiatePreview()
    {
        return Object.Instantiate(Resources.Load(previewAssetPath)) as GameObject;
    }

    public GameObject InstantiateRitual()
    {
        return Object.Instantiate(Resources.Load(ritualAssetPath)) as GameObject;
    }
}
