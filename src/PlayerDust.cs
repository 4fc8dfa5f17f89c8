/*
 * Controls the player's riding and jump dust particles. Start registers the component with
 * GameUtilities.engine so the engine can recolor, resize and trigger it.
 */
using UnityEngine;

public class PlayerDust : MonoBehaviour
{
    public ParticleSystem[] smokeRide;
    public ParticleSystem smokeJump;

    private void Start()
    {
        GameUtilities.engine.dustScript = this;
        foreach (ParticleSystem p in smokeRide)
        {
            p.Play();
        }
    }

    public void UpdateColor(Color c)
    {
        foreach(ParticleSystem p in smokeRide){
            p.startColor = c;
        }
        smokeJump.startColor = c;
    }

    public void UpdateSize(float size)
    {
		foreach (ParticleSystem p in smokeRide) {
			p.startSize = size;
			// A size of zero also stops the riding smoke.
			if (size == 0)
				p.Stop ();
		}
        smokeJump.startSize = size;
    }

    /// <summary>
    /// Landing restarts the riding smoke that Jump stopped and plays the jump burst.
    /// </summary>
    public void LandEffect()
    {
        foreach (ParticleSystem p in smokeRide)
        {
            p.Play();
        }
        smokeJump.Play();
    }

    public void Jump()
    {
        foreach (ParticleSystem p in smokeRide)
        {
            p.Stop();
        }
    }
}
