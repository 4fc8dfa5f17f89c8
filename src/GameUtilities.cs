using Kits;
using UnityEngine;

/// <summary>
/// Static state of the gameplay scene. Track positions run 0 to 5 across the road between
/// roadLeft and roadRight, 2.5 being the middle.
/// </summary>
public static class GameUtilities
{
    public static GameplayEngine engine;

    public static GameObject playerObject;
    public static GameObject starsContainer;
    public static GameObject movingObstacleContainer;
    public static GameObject fixedObstacleContainer;
    public static GameObject roadContainer;
    public static GameObject mainCamera;

    public static Transform roadLeft;
    public static Transform roadRight;

    public static MoveChilds moveScript;

    public static float globalSyncOffset;
    public static float pressureSensitivity;
    public static bool pressureTouchEnabled;
    public static string playerCharacter;

    /// <summary>
    /// Seconds between linked stars.
    /// </summary>
    public static float starOffset = 1f;

    public static float GetCurrentAudioTime()
    {
        return engine.music.time + globalSyncOffset;
    }

    static float RoadMiddle { get { return (roadLeft.position.x + roadRight.position.x) / 2f; } }
    static float RoadWidth { get { return roadRight.position.x - roadLeft.position.x; } }

    /// <summary>
    /// The world x of a track position, factor scaling its distance from the middle.
    /// </summary>
    public static float GetTrackPosition(float position, float factor)
    {
        return RoadMiddle + (position - 2.5f) / 5f * RoadWidth * factor;
    }

    public static float GetPlayerTrackPosition()
    {
        return (playerObject.transform.position.x - RoadMiddle) / RoadWidth * 5f + 2.5f;
    }

    /// <summary>
    /// The road's height at t (0 to 1 across the road): flat on the road; beyond an edge, when
    /// sides is set, rising with that side's "Tilt" (degrees) from the kit's Road metadata.
    /// </summary>
    public static float GetTrackHeightAtPosition(float t, bool sides)
    {
        float height = roadLeft.position.y;
        KitMetadata metadata = engine.CurrentKit.kitMetadata;
        if (!sides || (t >= 0f && t <= 1f) || metadata.node == null)
            return height;
        float tilt = metadata.GetNode(KitObjectType.Road, t < 0f ? "Left" : "Right")["Tilt"].AsFloat;
        float beyond = (t < 0f ? -t : t - 1f) * RoadWidth;
        return height + beyond * Mathf.Tan(tilt * Mathf.Deg2Rad);
    }

    public static void DustCollisionHandler(DustScript dust, bool hit)
    {
        if (hit)
        {
            engine.collectedDust++;
            engine.PlaySound("Dust");
        }
        else
        {
            engine.missedDust++;
        }
    }

    /// <summary>
    /// Costs the player a heart, the last full one, unless the engine is invulnerable; then the
    /// engine is invulnerable for invulnerableDuration and the camera shakes.
    /// </summary>
    public static void ObstacleCollisionHandler(ObstacleScript obstacle)
    {
        if (engine.Invulnerable)
            return;
        engine.hits++;
        for (int i = engine.hearts.Length - 1; i >= 0; i--)
        {
            if (engine.hearts[i].Status)
            {
                engine.hearts[i].Status = false;
                break;
            }
        }
        engine.invulnerableUntil = Time.time + engine.invulnerableDuration;
        engine.ShakeCamera();
    }

    public static void PowerupCollisionHandler(Powerup powerup)
    {
        engine.powerups++;
        engine.PlaySound("Powerup");
    }

    public static void ClearAll()
    {
        engine = null;
        playerObject = starsContainer = movingObstacleContainer = fixedObstacleContainer = roadContainer = mainCamera = null;
        roadLeft = roadRight = null;
        moveScript = null;
        globalSyncOffset = pressureSensitivity = 0f;
        pressureTouchEnabled = false;
        playerCharacter = null;
        starOffset = 1f;
    }
}
