/*
 * Asset data for one kit element: sprites for its normal and hit states, flags for hit behaviour,
 * fade settings, and ranges for scale and offset. Scale and Offset are worked out on every read by
 * RandomizeWith from the base and max vectors. Scale passes uniformScale; Offset always passes
 * false.
 */
using UnityEngine;

[System.Serializable]
public class KitElementAsset : ScriptableObject
{
    [SerializeField]
    public ElementVisual baseVisual;
    [SerializeField]
    public ElementVisual hitVisual;

    public bool stopAfterHit;
    public bool shakeOnHit;

    public int elementSize;
    public ObstacleType type;

    public float speedDelta;

    public bool fadeOverrideDistance;
    public bool fadeOverrideTime;

    public float frameTime = 0.1f;

    public bool dontFadeOnCollision;

    public string specialTag;

    public Color colorOverride = Color.white;
    public bool flippable = true;

    public Vector3 scale = Vector3.one;
    public Vector3 scaleMax = Vector3.one;
    public bool uniformScale = true;
    public Vector3 offset = Vector3.zero;
    public Vector3 offsetMax = Vector3.zero;

    public float horizontalFactor = 1f;
    public float speedFactor = 1f;

    public float fadeDistance = 110f;
    public float fadeTime = 20f;
    public float syncOffset = 3f;

    public Vector3 Scale
    {
        get
        {
            // Read Scale once and keep the result if the same value is needed twice, since every
            // read calls RandomizeWith again.
            return scale.RandomizeWith(scaleMax, uniformScale);
        }
    }

    public Vector3 Offset
    {
        get
        {
            return offset.RandomizeWith(offsetMax, false);
        }
    }
}

[System.Serializable]
public class ElementVisual
{
    public Sprite[] sprites;
    public bool loop = true;
}
