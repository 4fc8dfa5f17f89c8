using UnityEngine;

public class RitualFlare : MonoBehaviour {

    public LensFlare flare;
    public float brightness;
    public float factor = 1.0f;

	// Update is called once per frame
	void Update () {
        // Applied every frame so brightness or factor can be changed or animated at runtime.
        flare.brightness = brightness * factor;
	}
}
