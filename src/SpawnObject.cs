using System.Collections;
using Kits;
using UnityEngine;

/// <summary>
/// Base of the objects that come down the track towards the player at the song's time.
/// </summary>
public class SpawnObject : MonoBehaviour
{
    public KitElementAsset elem;

    public float objectTime;
    public float trackPosition;
    public float speed;
    public float speedFactor = 1f;
    public Vector3 seqOffset;

    public bool moving, movingUp, sideElement, obstacle;
    public bool fadedIn, stopMovement;

    public float baseAlpha = 1f, alphaFactor = 1f;
    public float fadeWait, fadeTime;

    public SpriteRenderer spriteRenderer;

    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// Sits at the z the song's time gives it and fades in as it comes within the element's
    /// fadeDistance.
    /// </summary>
    void Update()
    {
        if (stopMovement)
            return;
        Vector3 position = transform.position;
        position.z = (objectTime - GameUtilities.GetCurrentAudioTime()) * 20f * speedFactor + speed + (elem != null ? elem.speedDelta : 0f) + seqOffset.z;
        transform.position = position;
        if (!fadedIn && elem != null)
        {
            float fade = Mathf.Clamp01((elem.fadeDistance - position.z) / elem.fadeTime);
            SetAlpha(baseAlpha * alphaFactor * fade);
            fadedIn = fade >= 1f;
        }
    }

    void SetAlpha(float alpha)
    {
        if (spriteRenderer == null)
            return;
        Color color = spriteRenderer.color;
        color.a = alpha;
        spriteRenderer.color = color;
    }

    /// <summary>
    /// At objectTime, a player within half the element's size (at least 0.5) of trackPosition
    /// collides: FallbackCollision, and FallbackJump when jump is set; then the object waits
    /// fadeWait, fades out over fadeTime and is destroyed, unless its asset sets dontFadeOnCollision.
    /// </summary>
    public IEnumerator CheckCollision(bool jump)
    {
        yield return new WaitForSeconds(objectTime - GameUtilities.GetCurrentAudioTime() - 0.1f);
        while (GameUtilities.GetCurrentAudioTime() <= objectTime)
            yield return null;

        float reach = Mathf.Max((elem != null ? elem.elementSize : 0) / 2f, 0.5f);
        if (Mathf.Abs(trackPosition - GameUtilities.GetPlayerTrackPosition()) >= reach)
            yield break;

        FallbackCollision();
        if (jump)
            FallbackJump();
        if (elem != null && elem.dontFadeOnCollision)
            yield break;

        yield return new WaitForSeconds(fadeWait);
        for (float t = 0; t < fadeTime; t += Time.deltaTime)
        {
            SetAlpha(baseAlpha * alphaFactor * (1f - t / fadeTime));
            yield return null;
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// The element's first base sprite, its colour and its random scale and offset.
    /// </summary>
    public void InitGraphic()
    {
        spriteRenderer.sprite = elem.baseVisual.sprites[0];
        spriteRenderer.color = elem.colorOverride;
        transform.localScale = Vector3.Scale(transform.localScale, elem.Scale);
        transform.localPosition += elem.Offset;
    }

    /// <summary>
    /// Applies the kit's metadata entry for the element (Element, the asset's name), if any.
    /// </summary>
    public void InitMetadata()
    {
        KitMetadata metadata = GameUtilities.engine.CurrentKit.kitMetadata;
        if (metadata.node == null)
            return;
        MetadataElement data = new MetadataElement(metadata.GetNode(KitObjectType.Element, elem.name));
        transform.localPosition += data.Offset;
        transform.localScale = Vector3.Scale(transform.localScale, data.Scale);
        speed += data.Speed;
        speedFactor *= data.SpeedFactor;
    }

    public virtual void FallbackCollision()
    {
    }

    public virtual void FallbackJump()
    {
    }
}
