/*
 * Flies a particle effect from a start point to an end point. Init sets the path and starts the
 * particles, Update moves the object over fxTime seconds after a short delay, and Stop halts the
 * particles once the path is done. Setting forceEnable replays the effect from the stored
 * startPos.
 */
using UnityEngine;

public class DustUI : MonoBehaviour
{
    public Vector3 endPos;
    private Vector3 realEndPos;
    public Vector3 startPos;
    public float fxTime;
    public float startTime;
    public bool fxEnabled;

    public bool forceEnable;

    public ParticleSystem[] particles;

    public float offsetTime = 0.25f;

    public void Update()
    {
        if(forceEnable)
        {
            Init(startPos);
            forceEnable = false;
        }

        if (fxEnabled && Time.unscaledTime >= startTime)
        {
            // t runs from 0 to 1 over fxTime; with fxTime 2, one second after the start t = 0.5.
            float t = (Time.time - startTime) / fxTime;
            if (t > 1f)
            {
                transform.position = realEndPos;
                Stop();
            }
            else
            {
                // x eases out with 1-(1-t)^2 while y and z move linearly, so the path bends: at t
                // = 0.5, x is 75% of the way across and y and z are 50%.
                transform.position = new Vector3(Mathf.Lerp(startPos.x, realEndPos.x, 1f - (1f - t) * (1f - t)), Mathf.Lerp(startPos.y, realEndPos.y, t), Mathf.Lerp(startPos.z, realEndPos.z, t));
            }
        }
    }

    public void Init(Vector3 pos)
    {
        fxEnabled = true;

        realEndPos = endPos;
        // endPos.x is scaled by the screen aspect relative to 4:3; at 1920x1080 the factor is
        // about 1.778/1.333 ≈ 1.33, so x travels a third further.
        realEndPos.x *= (((float) Screen.width / Screen.height) / 1.33333333333333f);

        // Motion begins offsetTime seconds after Init; until then the object sits at pos.
        startTime = Time.time + offsetTime;
        startPos = pos;
        transform.position = pos;
        foreach(ParticleSystem particle in particles)
        {
          particle.Play();
        }
    }

    public void Stop()
    {
        fxEnabled = false;
        foreach(ParticleSystem particle in particles)
        {
          particle.Stop();
        }
    }
}
