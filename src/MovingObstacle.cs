/*
 * Moves a side obstacle across the track in step with the audio clock and checks for a hit at its
 * scheduled time. initId marks the obstacle as moving and starts MoveObstacle, while Start
 * launches the collision check. Both coroutines compare GameUtilities.GetCurrentAudioTime against
 * objectTime, and FadeOut removes the object once it has passed.
 */
using UnityEngine;
using System.Collections;

public class MovingObstacle : ObstacleScript
{
    public float travelTime = 0.25f;
    private float scale = 2.0f;

    // Use this for initialization
    private void Start()
    {
        crouchable = true;
        StartCoroutine(CheckCollision());
		// Negating x mirrors the object horizontally while doubling its size.
		transform.localScale = Vector3.Scale (transform.localScale, new Vector3 (-scale, scale, scale));
	}

    private IEnumerator CheckCollision()
    {
        // Sleeps until 0.2 s before objectTime, then polls every frame so the check runs on the
        // first frame past it.
        yield return new WaitForSeconds(objectTime - GameUtilities.GetCurrentAudioTime() - 0.2f);
        while (true)
        {
            float time = GameUtilities.GetCurrentAudioTime();
            if (objectTime < time)
            {
                afterHit = true;
                // An upward mover hits when the player's track position is below 3, and a downward
                // one when it is above 2. Crouching avoids the hit only if the obstacle is
                // crouchable.
                bool playerInPath = movingUp
                    ? GameUtilities.GetPlayerTrackPosition() < 3f
                    : GameUtilities.GetPlayerTrackPosition() > 2f;
                if (playerInPath && (!crouchable || !GameUtilities.engine.isCrouching))
                {
                    GameUtilities.ObstacleCollisionHandler(this);
                }
                if (elem != null && elem.shakeOnHit)
                {
                    GameUtilities.engine.ShakeCamera();
                }
                yield break;
            }
            yield return null;
        }
    }

    private IEnumerator MoveObstacle()
    {
        // Example: moving up with horizontalFactor 1 gives start = 1.25 - 3.75 = -2.5.
        float start = (movingUp ? 1.25f : 3.75f) + (movingUp ? -1 : 1) * elem.horizontalFactor * 3.75f;

        if (objectTime > 6000)
        {
            Debug.LogWarning("Moving obstacle error");
            yield break;
        }

        float hitPos = 0.5f;

        float startTime = objectTime - travelTime * hitPos;
        float adjustPosition = movingUp ? 0.3f : -0.3f;

        float hitX = movingUp ? 1.25f : 3.75f;
        // Continuing the example, factor = (1.25 + 2.5) / 0.5 = 7.5. Because startTime is
        // objectTime - 0.125, t is 0.5 at objectTime, so x = -2.5 + 0.5 * 7.5 = 1.25, which is
        // exactly hitX.
        float factor = (hitX - start) / hitPos;
        float end = movingUp ? factor : -factor;

        var endTime = startTime + travelTime;

        bool faded = false;
        transform.position = new Vector3(GameUtilities.GetTrackPosition(start, 1), GameUtilities.GetTrackHeightAtPosition(start / 5f, true), this.transform.position.z);
        while (true)
        {
            if (Time.timeScale > 0)
            {
                float t = (GameUtilities.GetCurrentAudioTime() - startTime) / travelTime;
                var x = start + t * factor;
                // Z shrinks toward speed plus speedDelta as the audio reaches objectTime, scaled
                // by speedFactor.
                transform.position = new Vector3(GameUtilities.GetTrackPosition(x, 1), GameUtilities.GetTrackHeightAtPosition(x / 5f + adjustPosition, true), (this.objectTime - GameUtilities.GetCurrentAudioTime()) * 20f * speedFactor + this.speed + this.elem.speedDelta) + this.seqOffset;
            }
            // With the defaults, endTime + travelTime is objectTime + 0.375, and faded keeps
            // FadeOut from starting twice.
            if (GameUtilities.GetCurrentAudioTime() > endTime + travelTime && !faded)
            {
                faded = true;
                StartCoroutine(FadeOut(0.5f));
            }
            if (this.stopAfterhit && GameUtilities.GetCurrentAudioTime() > this.objectTime)
            {
                this.transform.SetParent(GameUtilities.movingObstacleContainer.transform, true);
                StartCoroutine(FadeOut(2));
                yield break;
            }
            yield return null;
        }
    }

    private IEnumerator FadeOut(float time)
    {
        var renderer = this.GetComponent<SpriteRenderer>();
        var c = renderer.material.color;
        // Alpha falls linearly from 1 to 0 over time seconds, then the object is destroyed.
        float t = time;
        while (t >= 0)
        {
            c.a = t / time;
            renderer.material.color = c;
            yield return null;
            t -= Time.deltaTime;
        }
        Destroy(this.gameObject);
    }

    public void initId(int id)
    {
        sideElement = true;
		moving = true;
        base.initId(id);
        StartCoroutine(MoveObstacle());
    }
}
