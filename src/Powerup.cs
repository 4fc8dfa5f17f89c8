/*
 * Sets up a spawned pickup that starts fully opaque, checks for collisions, and turns on a color
 * change when the difficulty is Hard. On collision it plays its get animation, moves into the
 * fixed obstacle container, stops moving and passes itself to the shared powerup handler.
 */
using UnityEngine;

public class Powerup : SpawnObject
{
    public Animator animator;
    public PowerupType type;
    public PowerUpColorChange colorChange;
    public int powerupId;

    // called when the object is spawned into the scene; set fade/alpha, check collision
    private void Start()
    {
        baseAlpha = 1.0f;
        alphaFactor = 1.0f;
        obstacle = true;
        fadedIn = true;
        if (spriteRenderer != null)
        {
            // Color is a struct, so it is copied, edited and assigned back.
            Color clr = spriteRenderer.color;
            clr.a = baseAlpha * alphaFactor;
            spriteRenderer.color = clr;
        }
        StartCoroutine(CheckCollision(true));
        if (colorChange != null) { colorChange.Init(GameUtilities.engine.Difficulty == GameDifficulty.Hard); }
    }

    public override void FallbackJump()
    {
        GameUtilities.engine.PowerupJump();
    }

    public override void FallbackCollision()
    {
        fadeWait = 0.0f;
        fadeTime = 0.1f;
        animator.enabled = true;
        animator.Play("PowerUp_Star_Get");
        // Passing true keeps the world position, so the pickup stays where it was on screen.
        transform.SetParent(GameUtilities.fixedObstacleContainer.transform, true);
        Vector3 pnt = transform.position;
        stopMovement = true;
        fadeWait = 1.0f;
        pnt.z = -0.25f;
        transform.position = pnt;
        GameUtilities.PowerupCollisionHandler(this);
    }
}
