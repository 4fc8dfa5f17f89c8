/*
 * Tints shared materials toward the color c. Road, obstacle and prop materials each get white
 * blended toward c by their own factor, but only on frames where c differs from the last applied
 * color. During gameplay the engine's player materials are re-tinted on every frame unless the
 * engine reports invulnerability. PlayAnim plays animator states by name.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ColorSwitch : MonoBehaviour {
	public Animator animator;
	public Material[] materials;
	public Material[] obstacleMaterials;
	public Material[] propMaterials;
	public Color c;
	Color lastColor;
	private Material[] emptyMaterialArray = new Material[0];

	public float roadFactor = 1f;
	public float isaoFactor = .5f;
	public float obstacleFactor = .75f;
	public float propFactor = .75f;
	bool isaoState;
	public Material[] IsaoMaterials
	{
		get
		{
            return gamePlay && GameUtilities.engine != null ? GameUtilities.engine.PlayerMaterials : emptyMaterialArray;
	    }
	}
	public bool gamePlay;
	// Use this for initialization
	void Start() {
		// Starting lastColor at clear (alpha 0) makes it differ from the white c, so the first
		// Update tints every material once.
		lastColor = Color.clear;
		c = Color.white;
	}
	// Update is called once per frame
	void Update() {
		if (c != lastColor)
        {
            // Lerp from white sets how strong the tint is: a factor of 1 gives c exactly, and c =
            // black with factor .75 gives (0.25, 0.25, 0.25).
            Color opaque = Color.Lerp(Color.white, c, roadFactor);
			foreach (var item in materials) {
                item.SetColor("_Color", opaque);
			}

            opaque = Color.Lerp(Color.white, c, obstacleFactor);
			foreach (var item in obstacleMaterials) {
                item.SetColor("_Color", opaque);
			}

            opaque = Color.Lerp(Color.white, c, propFactor);
			foreach (var item in propMaterials) {
                item.SetColor("_Color", opaque);
			}
			lastColor = c;
		}

        // The player materials skip the lastColor check and are re-tinted every frame;
        // IsaoMaterials is empty outside gameplay.
        if (gamePlay && GameUtilities.engine != null && !GameUtilities.engine.Invulnerable)
        {
            Color opaque = Color.Lerp(Color.white, c, isaoFactor);
            foreach (var item in IsaoMaterials)
            {
                item.SetColor("_Color", opaque);
            }
        }
	}

	public void PlayAnim(string anim) {
		// An empty name maps to the state "Empty". Names with no state on layer 0 are ignored; a
		// found state restarts from normalized time 0.
		if (anim == string.Empty) anim = "Empty";
		if (!animator.HasState(0, Animator.StringToHash(anim)))
			return;

		animator.Play(anim, -1, 0f);
	}
}
