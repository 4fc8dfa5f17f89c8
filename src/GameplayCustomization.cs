/*
 * Dresses the player's skeleton at start-up with saved customization choices. Start builds
 * slot-region pairs from the stored per-character item indices, finds the player's renderer and
 * region attacher, then copies the pairs into the attacher, which rebuilds its region attachments.
 * The pair list must exist before CreateAttachments fills it.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameplayCustomization : MonoBehaviour
{
    public CharacterAsset playerChar;

    public List<int> customizationSettings;

    public List<List<string>> dictionnary;

    public bool randomization = true;

    public float randomizationStep = 1.5f;

    public AtlasRegionAttacher regionAttacher;
    public CustomizationGlobal globalCustomization;


    float nextRandomization = 0.0f;

    public SkeletonRenderer skeleton;

    public GameObject playerObject;

    List<SlotRegionPair> slotPairs;

    // Use this for initialization
    void Start ()
    {
        slotPairs = new List<SlotRegionPair>();

        CreateAttachments();

        playerObject = GameUtilities.playerObject;

        skeleton = playerObject.GetComponent<SkeletonRenderer>();
	    regionAttacher = playerObject.GetComponent<AtlasRegionAttacher>();        

        ApplyAttachments();
    }

    /// <summary>
    /// Only the first region name of each pair is used. The array is replaced only when it is too
    /// short, so entries past the pair count stay and are applied too. SendMessage reaches the
    /// attacher's private Apply.
    /// </summary>
    void ApplyAttachments()
    {
        if (regionAttacher.attachments.Length < slotPairs.Count)
            regionAttacher.attachments = new AtlasRegionAttacher.SlotRegionPair[slotPairs.Count];

        for (int i =0; i < slotPairs.Count; ++i)
        {
            if (regionAttacher.attachments[i] == null)
                regionAttacher.attachments[i] = new AtlasRegionAttacher.SlotRegionPair();

            regionAttacher.attachments[i].slot = slotPairs[i].slotName;
            regionAttacher.attachments[i].region = slotPairs[i].regionName[0];
        }

        regionAttacher.SendMessage("Apply", skeleton);
    }

    void randomizeAttachments()
    {
        for (int i = 0; i < regionAttacher.attachments.Length; ++i)
        {
            // Random.Range with int bounds excludes the maximum, so each setting is an index from
            // 0 to dictionnary[i].Count - 1.
            customizationSettings[i] = UnityEngine.Random.Range(0, dictionnary[i].Count);
        }

        ApplyAttachments();
    }

    void CreateAttachments()
    {
        List<CustomizationItem> attachments = new List<CustomizationItem>();

        bool isKaito = playerChar.internalName == "kaito";

        if (playerChar.HasCustomization)
        {
            // Each key is the prefix, the category digit, an underscore and the stored index:
            // prefix p with a stored 2 gives p0_2. An unmatched key yields null, and so does every
            // key while the nocusto preference is 1; the loop below skips nulls.
            attachments.Add(globalCustomization.GetItem(playerChar.customizationPrefix + "0_" + PlayerPrefsSerializer.GetInt(playerChar.customizationPrefix + "0", 0)));

            attachments.Add(globalCustomization.GetItem(playerChar.customizationPrefix + "1_" + PlayerPrefsSerializer.GetInt(playerChar.customizationPrefix + "1", 0)));

            attachments.Add(globalCustomization.GetItem(playerChar.customizationPrefix + "2_" + PlayerPrefsSerializer.GetInt(playerChar.customizationPrefix + "2", 0)));

            attachments.Add(globalCustomization.GetItem(playerChar.customizationPrefix + "3_" + PlayerPrefsSerializer.GetInt(playerChar.customizationPrefix + "3", 0)));

            foreach (CustomizationItem attachment in attachments)
            {
                if (attachment != null)
                {
                    // The kaito character takes ingameSoloData instead of ingameData.
                    CustomizationUtilities.AddCustomizationData(isKaito ? attachment.ingameSoloData : attachment.ingameData, slotPairs);
                }
            }
        }

        playerChar = null;
    }
}
