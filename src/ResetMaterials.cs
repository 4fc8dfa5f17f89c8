/*
 * Sets _Color to white on every shared material of the renderer each frame for two seconds, then
 * removes the component.
 */
using UnityEngine;

public class ResetMaterials : MonoBehaviour {

	public MeshRenderer meshRenderer;

	void Start () {
		Invoke ("DestroyThis", 2f);
	}
	
	// Update is called once per frame
	void Update () {
		foreach (var mat in meshRenderer.sharedMaterials) {
			mat.SetColor ("_Color", Color.white);
		}
	}

	private void DestroyThis(){
		Destroy (this);
	}
}
