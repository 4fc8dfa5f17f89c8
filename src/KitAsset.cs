using UnityEngine;

public class KitAsset : ScriptableObject
{
    public Texture ritual, roadLeft, roadCenter, roadRight, borderLeft, borderRight, noBorderLeft, noBorderRight;
    public Texture layerClose, layerFar, background;

    // Empty sets, as Unity serializes them, so a kit may leave any of them out.
    public KitElementAsset[] obstaclesFrontSmall = {}, obstaclesFrontMedium = {}, obstaclesFrontLarge = {};
    public KitElementAsset[] obstaclesBackSmall = {}, obstaclesBackMedium = {}, obstaclesMoving = {};
    public KitElementAsset[] scenerySmall = {}, sceneryLarge = {}, sceneryMoving = {}, giantElement = {};

    public TextAsset metaData;
    public float transitionDuration = 2.2f;
    public string colorAnimation = "";
}
