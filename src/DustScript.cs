/*
 * Dust pickup that moves along the track. Once the audio clock passes dustTime, it checks once
 * whether the player's track position is within dustSize of its own and reports a hit or a miss to
 * GameUtilities. A hit also destroys the object; after a miss it keeps moving. Both coroutines
 * start together in Start.
 */
using UnityEngine;
using System.Collections;

public class DustScript : MonoBehaviour
{
    public float dustTime;
    public float trackPosition;
    public float adjustedSpeed;
    public float dustSize = 1f;

    public static float speedFactor = 0.5f;

    void Start()
    {
        StartCoroutine(CheckCollision());
        StartCoroutine(MoveCoroutine());
    }

    IEnumerator CheckCollision()
    {
        // Sleeps until about 0.1 s before dustTime, then polls each frame so the check lands on
        // the first frame after dustTime.
        yield return new WaitForSeconds(dustTime - GameUtilities.GetCurrentAudioTime() - 0.1f);

        while(true)
        {
            float time = GameUtilities.GetCurrentAudioTime();

            if(dustTime < time)
            {
                // Example: trackPosition 3 with the player at 3.6 gives a distance of 0.6, a hit
                // with the default dustSize of 1.
                float playerDistance = Mathf.Abs(trackPosition - GameUtilities.GetPlayerTrackPosition());
                if(playerDistance < dustSize)
                {
                    //Hit
                    GameUtilities.DustCollisionHandler(this, true);
                    Destroy(gameObject);
                }
                else
                {
                    //Miss
                    GameUtilities.DustCollisionHandler(this, false);
                }
                break;
            }

            yield return null;
        }

    }

    public IEnumerator MoveCoroutine()
    {
        // The speed is fixed once, at start, so changing the static speedFactor only affects dust
        // whose Start runs afterwards.
        float totalSpeed = adjustedSpeed * speedFactor;
        while(true)
        {
            transform.Translate(new Vector3(0f, 0f, totalSpeed * Time.deltaTime));
            yield return null;
        }
    }

}
