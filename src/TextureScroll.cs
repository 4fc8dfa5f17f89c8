using UnityEngine;

public class TextureScroll : MonoBehaviour
{
    public float speed = 1f;
    public float speedFactor = 1f;

    private Material material;
    private Vector2 offset;

    void Start()
    {
        material = GetComponent<Renderer>().sharedMaterial;
    }

    /// <summary>
    /// Scrolls the main texture along the road at speed * speedFactor texture lengths a second.
    /// </summary>
    void Update()
    {
        offset.y += speed * speedFactor * Time.deltaTime;
        material.SetTextureOffset("_MainTex", offset);
    }
}
