/*
 * Wraps a KitAsset so the game can read its road and background textures and pick obstacle, prop
 * and giant elements, either at random or by index. Building a Kit from an asset loads its
 * metadata JSON into a KitMetadata. Clear drops the references, and Unload asks Unity to free
 * unused assets. The getters all read through asset, so they throw while it is null.
 */
using UnityEngine;

public class Kit
{
    public KitAsset asset;
    public Sprite[] obstacleAtlas;
    public Sprite[] elementAtlas;
    public Sprite[] bgElements;
    public TextAsset metadataJson;
    public Kits.KitMetadata kitMetadata;

    /// <summary>
    /// Each texture getter reads the asset's current field on every call rather than caching it.
    /// </summary>
    public Texture Ritual { get { return asset.ritual; } }

    public Texture RoadLeft { get { return asset.roadLeft; } }
    public Texture RoadCenter { get { return asset.roadCenter; } }
    public Texture RoadRight { get { return asset.roadRight; } }
    public Texture BorderLeft { get { return asset.borderLeft; } }
    public Texture BorderRight { get { return asset.borderRight; } }
    public Texture NoBorderLeft { get { return asset.noBorderLeft; } }
    public Texture NoBorderRight { get { return asset.noBorderRight; } }

    public Texture BgClose { get { return asset.layerClose; } }
    public Texture BgFar { get { return asset.layerFar; } }
    public Texture BgMattePaint { get { return asset.background; } }

    /// <summary>
    /// Loads the kit asset kitName from Resources, as the asset constructor does; the level
    /// arguments are unused.
    /// </summary>
    public Kit(string kitName, string level, string shortLevel) : this(Resources.Load(kitName) as KitAsset)
    {
    }

    /// <summary>
    /// Leaves every field null; asset must be set and Load called before the getters or pickers
    /// work.
    /// </summary>
    public Kit() { }

    public Kit(KitAsset kit) {
        // A null asset only logs a warning, so the Kit stays with a null asset and null metadata.
        if (kit == null) { Debug.LogWarning("Invalid Kit"); return; }
        asset = kit;
        Load();
    }

    /// <summary>
    /// These return the asset's own arrays, so changes to an element in them change the asset.
    /// </summary>
    public KitElementAsset[] ObstaclesFrontSmall { get { return asset.obstaclesFrontSmall; } }
    public KitElementAsset[] ObstaclesFrontMedium { get { return asset.obstaclesFrontMedium; } }
    public KitElementAsset[] ObstaclesFrontLarge { get { return asset.obstaclesFrontLarge; } }
    public KitElementAsset[] ObstaclesBackSmall { get { return asset.obstaclesBackSmall; } }
    public KitElementAsset[] ObstaclesBackMedium { get { return asset.obstaclesBackMedium; } }
    public KitElementAsset[] ObstaclesMoving { get { return asset.obstaclesMoving; } }

    public KitElementAsset[] PropSmall { get { return asset.scenerySmall; } }
    public KitElementAsset[] PropLarge { get { return asset.sceneryLarge; } }
    public KitElementAsset[] PropMoving { get { return asset.sceneryMoving; } }

    public KitElementAsset[] GiantElement { get { return asset.giantElement; } }

    public void Unload()
    {
        // Frees every unreferenced asset, not only this kit's; calling Clear first drops this
        // kit's references.
        Resources.UnloadUnusedAssets();
    }

    public void Load()
    {
        // Missing metadata still yields a KitMetadata, built from an empty string.
        metadataJson = asset.metaData;

        if (metadataJson != null)
            kitMetadata = new Kits.KitMetadata(metadataJson.text);
        else
            kitMetadata = new Kits.KitMetadata(string.Empty);
}

    public KitElementAsset RandomSmallObstacle(int size = 1)
    {
        // size selects the front set: 2 gives medium, 5 gives large, and any other value,
        // including the default 1, gives small.
        switch(size)
        {
            default: return ObstaclesFrontSmall.RandomElement();
            case 2: return ObstaclesFrontMedium.RandomElement();
            case 5: return ObstaclesFrontLarge.RandomElement();
        }
    }

    public KitElementAsset RandomMovingObstacle()
    {
        return ObstaclesMoving.RandomElement();
    }

    public KitElementAsset RandomBigObstacle(int size = 2)
    {
        // Back obstacles: 2 gives medium and any other size gives small, so the default of 2 picks
        // medium.
        switch(size)
        {
            default: return ObstaclesBackSmall.RandomElement();
            case 2: return ObstaclesBackMedium.RandomElement();
        }
    }

    public KitElementAsset RandomPropSmall()
    {
        return PropSmall.RandomElement();
    }

    public KitElementAsset RandomPropMedium()
    {
        return PropLarge.RandomElement();
    }

    public KitElementAsset RandomPropMoving()
    {
        return PropMoving.RandomElement();
    }

    public KitElementAsset RandomGiant()
    {
        return GiantElement.RandomElement();
    }


    public KitElementAsset SpecificMovingObstacle(int index)
    {
        // An index past the end falls back to entry 0, and only an empty array logs and returns
        // null. A negative index passes this test and throws when indexing.
        if(index < ObstaclesMoving.Length)
        {
            return ObstaclesMoving[index];
        }
        else if(ObstaclesMoving.Length > 0)
        {
            return ObstaclesMoving[0];
        }
        Debug.LogWarning("Moving obstacle index out of range! " + index);
        return null;
    }

    /// <summary>
    /// Same fallback as SpecificMovingObstacle, with size choosing back small or back medium as in
    /// RandomBigObstacle.
    /// </summary>
    public KitElementAsset SpecificBigObstacle(int index, int size = 2)
    {
        switch(size)
        {
            default:
                if(index < ObstaclesBackSmall.Length)
                {
                    return ObstaclesBackSmall[index];
                }
                else if(ObstaclesBackSmall.Length > 0)
                {
                    return ObstaclesBackSmall[0];
                }
                // The break is reached only when the chosen array is empty, and leads to the
                // warning and a null result.
                break;

            case 2:
                if(index < ObstaclesBackMedium.Length)
                {
                    return ObstaclesBackMedium[index];
                }
                else if(ObstaclesBackMedium.Length > 0)
                {
                    return ObstaclesBackMedium[0];
                }
                break;
        }
        Debug.LogWarning("Obstacle index out of range! " + index);
        return null;

    }

    /// <summary>
    /// The default size here is 2 (medium), unlike RandomSmallObstacle's 1; 5 selects large and any
    /// other value selects small.
    /// </summary>
    public KitElementAsset SpecificSmallObstacle(int index, int size = 2)
    {
        switch(size)
        {
            default:
                if(index < ObstaclesFrontSmall.Length)
                {
                    return ObstaclesFrontSmall[index];
                }
                else if(ObstaclesFrontSmall.Length > 0)
                {
                    return ObstaclesFrontSmall[0];
                }
                break;

            case 2:
                if(index < ObstaclesFrontMedium.Length)
                {
                    return ObstaclesFrontMedium[index];
                }
                else if(ObstaclesFrontMedium.Length > 0)
                {
                    return ObstaclesFrontMedium[0];
                }
                break;

            case 5:
                if(index < ObstaclesFrontLarge.Length)
                {
                    return ObstaclesFrontLarge[index];
                }
                else if(ObstaclesFrontLarge.Length > 0)
                {
                    return ObstaclesFrontLarge[0];
            }
            break;
        }
        Debug.LogWarning("Obstacle index out of range! " + index);
        return null;




    }

    /// <summary>
    /// Example: with three small props, index 1 returns the second, index 7 falls back to the
    /// first, and an empty set logs a warning and returns null.
    /// </summary>
    public KitElementAsset SpecificPropSmall(int index)
    {
        if(index < PropSmall.Length)
        {
            return PropSmall[index];
        }
        else if(PropSmall.Length > 0)
        {
            return PropSmall[0];
        }
        Debug.LogWarning("Prop small index out of range! " + index);
        return null;
    }

    public KitElementAsset SpecificPropLarge(int index)
    {
        if(index < PropLarge.Length)
        {
            return PropLarge[index];
        }
        else if(PropLarge.Length > 0)
        {
            return PropLarge[0];
        }
        Debug.LogWarning("Prop large out of range! " + index);
        return null;
    }

    public KitElementAsset SpecificPropMoving(int index)
    {
        if(index < PropMoving.Length)
        {
            return PropMoving[index];
        }
        else if(PropMoving.Length > 0)
        {
            return PropMoving[0];
        }
        Debug.LogWarning("Prop moving index out of range! " + index);
        return null;
    }

    /// <summary>
    /// Callers pass id-1, so element id 1 maps to index 0.
    /// </summary>
    public KitElementAsset SpecificGiantElement(int index)
    {
        if(index < GiantElement.Length)
        {
            return GiantElement[index];
        }
        else if(GiantElement.Length > 0)
        {
            return GiantElement[0];
        }
        Debug.LogWarning("Big Element index out of range! " + index);
        return null;

    }

    public void Clear()
    {
        // After this the getters and pickers throw until a new asset is assigned.
        asset = null;
        obstacleAtlas = null;
        metadataJson = null;
        bgElements = null;
        kitMetadata = null;
    }
}
