// Stand-in for Unity's engine: rendering state (Texture, Sprite, TextAsset, Material, renderers, ParticleSystem, Animator, LensFlare, CanvasGroup).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }

    public sealed class Sprite : Object { }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    /// <summary>Holds named colours (white when unset), floats, textures, texture scales (1, 1) and offsets.</summary>
    public class Material : Object
    {
        Dictionary<string, object> properties = new Dictionary<string, object>();

        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            properties = new Dictionary<string, object>(source.properties);
        }

        T Get<T>(string key, T fallback) => properties.TryGetValue(key, out var v) ? (T)v : fallback;

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetColor(string name, Color value) => properties["color " + name] = value;
        public Color GetColor(string name) => Get("color " + name, Color.white);
        public void SetFloat(string name, float value) => properties["float " + name] = value;
        public float GetFloat(string name) => Get("float " + name, 0f);
        public void SetTexture(string name, Texture value) => properties["texture " + name] = value;
        public Texture GetTexture(string name) => Get<Texture>("texture " + name, null);
        public void SetTextureScale(string name, Vector2 value) => properties["scale " + name] = value;
        public Vector2 GetTextureScale(string name) => Get("scale " + name, new Vector2(1, 1));
        public void SetTextureOffset(string name, Vector2 value) => properties["offset " + name] = value;
    }

    public class Renderer : Component
    {
        [NonSerialized] bool instanced;

        public Material[] sharedMaterials { get; set; } = new Material[0];

        public Material sharedMaterial
        {
            get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null;
            set
            {
                var materials = sharedMaterials.Length > 0 ? (Material[])sharedMaterials.Clone() : new Material[1];
                materials[0] = value;
                sharedMaterials = materials;
            }
        }

        /// <summary>On first read, the renderer's own copy of its shared material, as in Unity.</summary>
        public Material material
        {
            get
            {
                if (!instanced)
                {
                    var shared = sharedMaterial;
                    sharedMaterial = shared is null ? new Material() : new Material(shared) { name = shared.name + " (Instance)" };
                    instanced = true;
                }
                return sharedMaterial;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystemRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public Color startColor { get; set; } = Color.white;
        public float startSize { get; set; } = 1;
        /// <summary>
        /// Play and Stop only set isPlaying here, and no particles are emitted or cleared, unlike
        /// Unity.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Animator : Component
    {
        public bool enabled { get; set; } = true;
        /// <summary>The state names of the animator's controller, given by the host.</summary>
        public string[] states = new string[0];
        public string currentState { get; private set; }
        public float speed { get; set; } = 1;

        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name) h = (h ^ c) * 16777619;
            return (int)h;
        }

        /// <summary>
        /// Ignores layerIndex and matches the id against every name in states, unlike Unity, which
        /// checks only the given layer.
        /// </summary>
        public bool HasState(int layerIndex, int stateID) => Array.Exists(states, s => StringToHash(s) == stateID);

        public void Play(string stateName) => Play(stateName, -1, 0);

        /// <summary>
        /// Ignores layer and normalizedTime and only records the state name, while Unity would also
        /// start the state at normalizedTime.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (HasState(0, StringToHash(stateName))) currentState = stateName;
            else Debug.LogWarning("Animator.GotoState: State could not be found: " + stateName);
        }
    }

    public class LensFlare : Component
    {
        public float brightness { get; set; } = 1;
    }

    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1;
    }
}
