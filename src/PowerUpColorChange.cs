/*
 * Colors and starts a power-up particle effect. Each color array holds the normal color at index 0
 * and the hard one at index 1.
 */
using System;
using UnityEngine;

public class PowerUpColorChange : MonoBehaviour {

	public Color[] circleColor;
	public Color[] baseColor;
	public Color[] centerStarColor1;
	public Color[] centerStarColor2;
	public Color[] groundGlowColor;
	public ParticleSystem[] particleSystems;
	public ParticleSystemRenderer[] particleSystemRenderers;
	public ParticleSystem particleSystemBurst;

	private bool hard;
	private int Index{get{return hard ? 1 : 0;}}

	public void Init(bool hard){
		this.hard = hard;
		// Needs at least five particle systems: system 0 is only played, while systems 1 to 4 are
		// only recolored.
		particleSystems [1].startColor = circleColor [Index];
		particleSystems [2].startColor = baseColor [Index];
		particleSystems [3].startColor = centerStarColor1 [Index];
		particleSystems [4].startColor = groundGlowColor [Index];
		particleSystems [0].Play ();
	}

	public void Stop(){
		particleSystemBurst.Play ();
	}

	public void StopParticle(){
		particleSystems[0].Stop();
	}
}
