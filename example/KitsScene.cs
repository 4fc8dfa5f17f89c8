/*
 * Previews two kit assets in one scene: one carries JSON metadata, the other none. Kit gives each
 * texture field a blank texture named "kit.field", so the printouts show which kit's texture sits
 * in each material. Make builds the road pieces, the side and border objects, the two-slot
 * background materials and animators, and the colour switch, and hands them all to a KitPreviewer.
 * Run lets time pass, presses F1 and samples mid-transition and after it, then presses F2 and
 * compares kits by reference. Print reads the materials' textures, fades and curvature and the
 * objects' transforms.
 */
using System;
using Random = UnityEngine.Random;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

// The kit previewer: two kits, one with metadata and one without; F1 switches them, F2 reloads them.
public static class KitsScene
{
    /// <summary>
    /// The desert kit's metadata holds side scales, tilts, tiling, speed factors and offsets, three
    /// curvature values, two ten-value curve lists, border settings and three background state
    /// names. Print's readout can be compared against these values.
    /// </summary>
    public const string Metadata = @"{
  ""Road"": {
    ""Left"": { ""Scale"": [2, 1, 15], ""Tilt"": 12, ""Tiling"": [2, 6], ""SpeedFactor"": 0.5, ""Offset"": [-0.5, 0, 0] },
    ""Right"": { ""Scale"": [2, 1, 15], ""Tilt"": 8, ""Tiling"": [2, 6], ""SpeedFactor"": 0.5, ""Offset"": [0.5, 0, 0] },
    ""Curvature"": [0.003, 0.001, 0.004],
    ""CurveLeft"": [0, 0, 0.1, 0.1, 0.2, 0.2, 0.3, 0.3, 0.4, 0.4],
    ""CurveRight"": [0, 0, 0, 0.1, 0.1, 0.1, 0.2, 0.2, 0.2, 0.3],
    ""Center"": { ""Tiling"": [1.5, 5], ""SpeedFactor"": 1.25 },
    ""BorderLeft"": { ""Tiling"": [1, 8], ""Scale"": [1.5, 1, 1] },
    ""BorderRight"": { ""Tiling"": [1, 8], ""Scale"": [1.5, 1, 1] },
    ""NoBorderLeft"": { ""Scale"": [1, 7.5, 1], ""Offset"": [0, 0.2, 0] },
    ""NoBorderRight"": { ""Scale"": [1, 7.5, 1], ""Offset"": [0, 0.2, 0] }
  },
  ""Background"": { ""Animation"": ""Dunes_scroll"", ""AnimationClose"": ""Dunes_close"", ""AnimationFar"": ""Dunes_far"" }
}";

    /// <summary>The background animators' states: the previewer's defaults and the desert kit's.</summary>
    static readonly string[] BackgroundStates = { "Scrolling_fond_2048x2048", "Empty", "Dunes_scroll", "Dunes_close", "Dunes_far" };

    /// <summary>
    /// The previewer's defaults come first in this list. The last three entries match the
    /// Background names in Metadata, so the slot animators can enter them.
    /// </summary>
    public static void Run()
    {
        Host.Reset();
        Random.InitState(1);
        // The desert kit has metadata, the colour state "Dusk" and a 2.2 s transition. The forest
        // kit has no metadata, an empty colour state and a 1.6 s transition.
        var desert = Kit("Desert", Metadata, "Dusk", 2.2f);
        var forest = Kit("Forest", null, "", 1.6f);
        var previewer = Make(desert, forest);
        Host.RunFor(2.5f);
        Console.WriteLine("== Start: " + previewer.CurrentKit.asset.name);
        Print(previewer);

        Host.PressKey(KeyCode.F1);
        // At 0.8 s the time is inside both transition durations, 1.6 s and 2.2 s, so the fades
        // print mid-way.
        Host.RunFor(0.8f);
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "== F1, 0.8 s in: road fade {0:0.00}, border width {1:0.00}, background slots fade {2:0.00}/{3:0.00}",
            previewer.roadCenter.GetFloat("_CrossFade"), previewer.borderLeftObject.transform.localScale.x,
            previewer.backgroundMaterial[0].GetFloat("_CrossFade"), previewer.backgroundMaterial[1].GetFloat("_CrossFade")));
        // At 0.8 + 1.5 = 2.3 s the time has passed both durations, so this printout shows the
        // settled kit.
        Host.RunFor(1.5f);
        Console.WriteLine("== After the transition: " + previewer.CurrentKit.asset.name);
        Print(previewer);

        // The kit is kept by reference, so after F2 the comparison shows whether new kit objects
        // replaced it.
        var before = previewer.CurrentKit;
        Host.PressKey(KeyCode.F2);
        Host.Frame();
        Console.WriteLine("== F2: fresh kits " + (previewer.CurrentKit != before) + ", road still " + previewer.roadCenter.GetTexture("_MainTex").name);
    }

    /// <summary>A kit asset with a blank texture for each of its textures.</summary>
    public static KitAsset Kit(string name, string metadata, string colorAnimation, float transitionDuration)
    {
        var kit = new KitAsset { name = name, colorAnimation = colorAnimation, transitionDuration = transitionDuration };
        // Without metadata the kit's metaData stays unset.
        if (metadata != null) kit.metaData = new TextAsset(metadata);
        // Only public fields typed exactly Texture get a blank texture. Desert's field "x" would
        // get the texture "Desert.x".
        foreach (var field in typeof(KitAsset).GetFields())
            if (field.FieldType == typeof(Texture)) field.SetValue(kit, new Texture { name = name + "." + field.Name });
        return kit;
    }

    /// <summary>The previewer scene: road pieces with their materials, the sides, the background slots and the colour switch.</summary>
    public static KitPreviewer Make(KitAsset kitA, KitAsset kitB)
    {
        Func<string, Material> material = n => new Material { name = n };
        // Two materials per background layer. Print picks the live one with AnimationIndex.
        Func<string, Material[]> slots = n => new[] { material(n + "0"), material(n + "1") };
        Func<string, string[], Animator> animator = (n, states) => Build.Make<Animator>(n, null, a => a.states = states);
        // Every slot animator knows all the background states.
        Func<string, Animator[]> animators = n => new[] { animator(n + "0", BackgroundStates), animator(n + "1", BackgroundStates) };
        // Each road piece is a MeshRenderer on its material, plus a TextureScroll whose
        // speedFactor Print reports.
        Func<Material, GameObject> piece = m =>
        {
            var renderer = Build.Make<MeshRenderer>(m.name, null, r => r.sharedMaterial = m);
            renderer.gameObject.AddComponent<TextureScroll>();
            return renderer.gameObject;
        };
        // The order of these names fixes the road indices 0 to 6 used in the assignments below.
        string[] names = { "roadCenter", "roadLeft", "roadRight", "borderLeft", "borderRight", "noBorderLeft", "noBorderRight" };
        var road = Array.ConvertAll(names, n => material(n));
        var colorSwitch = Build.Make<ColorSwitch>("ColorSwitch", null, c =>
        {
            // The colour animator knows "Empty" and "Dusk". "Dusk" is the desert kit's
            // colorAnimation.
            c.animator = animator("ColorAnimator", new[] { "Empty", "Dusk" });
            // The colour switch shares the same road material objects the previewer textures.
            c.materials = road;
            // Empty arrays stand for the obstacle and prop materials.
            c.obstacleMaterials = new Material[0];
            c.propMaterials = new Material[0];
        });
        return Build.Make<KitPreviewer>("KitPreviewer", null, p =>
        {
            p.kitA = kitA;
            p.kitB = kitB;
            p.debugText = Build.Make<Text>("DebugText");
            p.transformLeft = Build.Make<PlaneTransform>("CurveLeft");
            p.transformRight = Build.Make<PlaneTransform>("CurveRight");
            p.roadCenter = road[0]; p.roadLeft = road[1]; p.roadRight = road[2];
            p.borderLeft = road[3]; p.borderRight = road[4]; p.noBorderLeft = road[5]; p.noBorderRight = road[6];
            p.roadCenterObject = piece(road[0]); p.roadLeftObject = piece(road[1]); p.roadRightObject = piece(road[2]);
            p.borderLeftObject = piece(road[3]); p.borderRightObject = piece(road[4]);
            p.noBorderLeftObject = piece(road[5]); p.noBorderRightObject = piece(road[6]);
            p.spriteMaterial = material("sprites");
            p.particleMaterial = material("particles");
            p.isaoMaterials = new[] { material("player") };
            p.backgroundMaterial = slots("background");
            p.bgCloseMaterial = slots("bgClose");
            p.bgFarMaterial = slots("bgFar");
            p.backgroundAnim = animators("backgroundAnim");
            p.bgCloseAnim = animators("bgCloseAnim");
            p.bgFarAnim = animators("bgFarAnim");
            p.colorSwitch = colorSwitch;
            p.emptyTexture = new Texture { name = "empty" };
        });
    }

    /// <summary>The side's tilt around the road's axis, in degrees.</summary>
    public static float Tilt(GameObject side)
    {
        // A pure z rotation by θ has the quaternion (0, 0, sin θ/2, cos θ/2), so 2·atan2(z, w)
        // gives θ back. For 12°, z ≈ 0.1045 and w ≈ 0.9945, and doubling the atan2 gives 0.2094
        // rad, which is 12°. Rotation about other axes is ignored.
        var q = side.transform.rotation;
        return 2 * Mathf.Rad2Deg * (float)Math.Atan2(q.z, q.w);
    }

    static void Print(KitPreviewer p)
    {
        // Shows a material's main and second texture, the pair its _CrossFade value blends.
        Func<Material, string> textures = m => m.GetTexture("_MainTex").name + "|" + m.GetTexture("_SecondTex").name;
        Func<GameObject, string> side = s => string.Format(CultureInfo.InvariantCulture, "at {0} scale {1} tilt {2:0.0}",
            s.transform.localPosition, s.transform.localScale, Tilt(s));
        // The live background slot. The other slot holds the kit being faded away from, or nothing
        // yet.
        int slot = p.AnimationIndex;
        Console.WriteLine("  text " + p.debugText.text + "; road " + textures(p.roadCenter) + " fade " + p.roadCenter.GetFloat("_CrossFade")
            + " tiling " + p.roadCenter.GetTextureScale("_MainTex") + " scroll x" + p.roadCenterObject.GetComponent<TextureScroll>().speedFactor);
        Console.WriteLine("  borders " + textures(p.borderLeft) + " width " + p.borderLeftObject.transform.localScale.x
            + ", no-border " + textures(p.noBorderLeft) + " scale " + p.noBorderLeftObject.transform.localScale);
        Console.WriteLine("  left side " + side(p.roadLeftObject) + " tiling " + p.roadLeft.GetTextureScale("_MainTex") + "; right side " + side(p.roadRightObject));
        // Index 10 is read from both curve transforms' heights.
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  curves end at {0:0.0}/{1:0.0}; curvature {2} {3} {4} (player {5})",
            p.transformLeft.heights[10], p.transformRight.heights[10], p.roadCenter.GetFloat("_CurvatureZ"), p.roadCenter.GetFloat("_CurvatureX"),
            p.roadCenter.GetFloat("_CurvatureBorder"), p.isaoMaterials[0].GetFloat("_CurvatureZ")));
        Console.WriteLine("  background slot " + slot + ": " + p.backgroundMaterial[slot].GetTexture("_MainTex").name + ", "
            + p.bgCloseMaterial[slot].GetTexture("_MainTex").name + ", " + p.bgFarMaterial[slot].GetTexture("_MainTex").name + " playing "
            + p.backgroundAnim[slot].currentState + ", " + p.bgCloseAnim[slot].currentState + ", " + p.bgFarAnim[slot].currentState
            + "; colour " + p.colorSwitch.animator.currentState);
    }
}
