/*
 * Holds the gameplay scene's shared state. Awake registers this component as GameUtilities.engine,
 * builds the Kit from kitAsset and reads the difficulty handed over through LoadSceneHelper, or
 * Normal if none was handed over. Other scripts call it to play named sounds, run the timed jump
 * effect and shake the camera, and each timed step runs as a coroutine on this component.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The gameplay scene's engine: the kit, the difficulty, the music and the player's state.
/// </summary>
public class GameplayEngine : MonoBehaviour
{
    public KitAsset kitAsset;

    public AudioSource music;
    public AudioSource soundSource;
    public AudioClip[] sounds;

    public HeartScript[] hearts;
    public Sprite[] scoreGrade;
    public int specialRitual;

    public PlayerDust dustScript;
    public bool isCrouching;

    public int collectedDust, missedDust, hits, powerups;

    public float invulnerableDuration = 1.5f;
    public float invulnerableUntil;
    public float jumpDuration = 0.5f;
    public float shakeDuration = 0.3f;
    public float shakeAmount = 0.2f;
    private float shakeEnd;
    private bool shaking;

    public Kit CurrentKit { get; private set; }
    public GameDifficulty Difficulty { get; private set; }
    /// <summary>
    /// Time.time must be strictly below invulnerableUntil: with it at 10, a Time.time of 9.9 is
    /// invulnerable and a Time.time of 10 is not.
    /// </summary>
    public bool Invulnerable { get { return Time.time < invulnerableUntil; } }
    public Material[] PlayerMaterials { get { return GameUtilities.playerObject.GetComponent<Renderer>().sharedMaterials; } }

    void Awake()
    {
        GameUtilities.engine = this;
        CurrentKit = new Kit(kitAsset);
        Difficulty = (GameDifficulty)LoadSceneHelper.Instance.GetData("difficulty", GameDifficulty.Normal);
    }

    public void PlaySound(string name)
    {
        foreach (AudioClip clip in sounds)
        {
            // Every clip with that name plays, so duplicates sound together, and an unknown name
            // plays nothing.
            if (clip.name == name)
                soundSource.PlayOneShot(clip);
        }
    }

    public void PowerupJump()
    {
        StartCoroutine(Jump());
    }

    IEnumerator Jump()
    {
        dustScript.Jump();
        // LandEffect comes jumpDuration seconds after Jump, which is 0.5 by default.
        yield return new WaitForSeconds(jumpDuration);
        dustScript.LandEffect();
    }

    /// <summary>
    /// A shake asked for while one runs lengthens it, so the camera always goes back to where it
    /// was before the first.
    /// </summary>
    public void ShakeCamera()
    {
        shakeEnd = Time.time + shakeDuration;
        if (!shaking)
            StartCoroutine(Shake());
    }

    IEnumerator Shake()
    {
        shaking = true;
        Transform cam = GameUtilities.mainCamera.transform;
        Vector3 rest = cam.localPosition;
        while (Time.time < shakeEnd)
        {
            // Each frame takes a fresh offset of up to shakeAmount on x and y from the saved rest
            // position, so the offsets never add up.
            cam.localPosition = rest + new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0f);
            yield return null;
        }
        cam.localPosition = rest;
        shaking = false;
    }
}
