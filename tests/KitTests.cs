/*
 * Checks the kit system: KitsScene builds a previewer that applies a kit's JSON metadata at start
 * and crossfades to a second kit on F1. Kit picks obstacle elements by size and index, KitMetadata
 * and MetadataElement return defaults for missing data, and ColorSwitch and ResetMaterials tint
 * shared materials.
 */
using Kits;
using UnityEngine;
using Xunit;

public class KitTests
{
    /// <summary>
    /// Desert carries the metadata and the "Dusk" colour state; its 2.2 sets the length of the
    /// crossfade into it. Forest has no metadata.
    /// </summary>
    static KitAsset Desert() => KitsScene.Kit("Desert", KitsScene.Metadata, "Dusk", 2.2f);
    static KitAsset Forest() => KitsScene.Kit("Forest", null, "Night", 1.6f);

    static readonly Color Red = new Color(1, 0, 0, 1), Blue = new Color(0, 0, 1, 1);

    /// <summary>
    /// Vectors are compared by the length of their difference, which tolerates float error in
    /// scales and positions.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-4f, expected + " != " + actual);

    [Fact]
    public void PreviewerAppliesTheKitMetadataAtStart()
    {
        Host.Reset();
        // The first kit is applied at start, and the second is the one F1 crossfades to.
        var p = KitsScene.Make(Desert(), Forest());
        Host.RunFor(2.5f);
        // The text shows the time minus one 1/60 frame: 2.5 − 0.0167 formats as "2.48".
        Assert.Equal((2.5f - 1 / 60f).ToString("N2"), p.debugText.text);
        // At start the kit's textures sit in _SecondTex, the slot a crossfade blends towards.
        Assert.Equal("Desert.roadCenter", p.roadCenter.GetTexture("_SecondTex").name);
        Assert.Equal(new Vector2(1.5f, 5), p.roadCenter.GetTextureScale("_MainTex"));
        Assert.Equal(1.25f, p.roadCenterObject.GetComponent<TextureScroll>().speedFactor);
        Near(new Vector3(2, 1, 15), p.roadLeftObject.transform.localScale);
        Near(new Vector3(-4.25f, 0, 67), p.roadLeftObject.transform.localPosition);
        Near(new Vector3(1.5f, 1, 1), p.borderRightObject.transform.localScale);
        Assert.Equal(-12, KitsScene.Tilt(p.roadLeftObject), 3);
        Assert.Equal(8, KitsScene.Tilt(p.roadRightObject), 3);
        // The left road curve from the metadata yields a height of 2 at sample 10.
        Assert.Equal(2f, p.transformLeft.heights[10], 4);
        Assert.Equal(0.004f, p.isaoMaterials[0].GetFloat("_CurvatureBorder"));
        Assert.Equal("Dunes_far", p.bgFarAnim[0].currentState);
        Assert.Equal("Dusk", p.colorSwitch.animator.currentState);
    }

    [Fact]
    public void KitWithoutMetadataFallsBackToTheDefaults()
    {
        Host.Reset();
        var p = KitsScene.Make(Forest(), Desert());
        Host.RunFor(2f);
        // The tiling (1, 7.5) is the MetadataElement default, the same value the metadata test
        // reads for a missing node.
        Assert.Equal(new Vector2(1, 7.5f), p.roadRight.GetTextureScale("_MainTex"));
        Near(new Vector3(1.68f, .75f, 15), p.roadRightObject.transform.localScale);
        Near(new Vector3(3.75f, 0, 67), p.roadRightObject.transform.localPosition);
        Near(Vector3.one, p.borderLeftObject.transform.localScale); // the default scale, as for metadata without one
        Near(Vector3.one, p.noBorderRightObject.transform.localScale);
        Assert.Equal(0.0015f, p.spriteMaterial.GetFloat("_CurvatureZ"));
        Assert.Equal("Scrolling_fond_2048x2048", p.backgroundAnim[0].currentState);
        Assert.Null(p.colorSwitch.animator.currentState); // "Night" is no state of the colour animator
    }

    [Fact]
    public void F1CrossfadesToTheOtherKitAndF2OnlyReloads()
    {
        Host.Reset();
        var p = KitsScene.Make(Forest(), Desert());
        Host.RunFor(2f);
        Host.PressKey(KeyCode.F1);
        // After 1.2 s of the 2.2 s fade, the crossfade is about 1.2 / 2.2 ≈ 0.55, which lies
        // inside the asserted 0.4 to 0.6.
        Host.RunFor(1.2f); // tiling settles in half the kit's 2.2 s, the textures are still fading
        Assert.Equal(new Vector2(1.5f, 5), p.roadCenter.GetTextureScale("_MainTex"));
        Assert.Equal("Forest.roadCenter", p.roadCenter.GetTexture("_MainTex").name);
        Assert.InRange(p.roadCenter.GetFloat("_CrossFade"), 0.4f, 0.6f);
        Host.RunFor(1.2f);
        Assert.Equal("Desert.roadCenter", p.roadCenter.GetTexture("_MainTex").name);
        // By 2.4 s the fade is done: the new texture has moved into _MainTex and _CrossFade is
        // back at 0.
        Assert.Equal(0f, p.roadCenter.GetFloat("_CrossFade"));
        Assert.Equal("Desert.borderLeft", p.borderLeft.GetTexture("_SecondTex").name);
        Near(new Vector3(1.5f, 1, 1), p.borderLeftObject.transform.localScale);
        Assert.Equal(1, p.AnimationIndex);
        Assert.Equal("Desert.layerClose", p.bgCloseMaterial[1].GetTexture("_MainTex").name);
        // The background switches to layer 1, which now holds Desert fully shown while layer 0 is
        // faded out.
        Assert.Equal(new[] { 1f, 0f }, new[] { p.bgCloseMaterial[0].GetFloat("_CrossFade"), p.bgCloseMaterial[1].GetFloat("_CrossFade") });
        Assert.Equal("Dunes_close", p.bgCloseAnim[1].currentState);

        var kit = p.CurrentKit;
        Host.PressKey(KeyCode.F2);
        Host.Frame();
        // F2 builds a new Kit object from the same asset, so the textures stay Desert.
        Assert.NotSame(kit, p.CurrentKit);
        Assert.Equal("Desert.roadCenter", p.roadCenter.GetTexture("_MainTex").name);
        Host.PressKey(KeyCode.F1);
        Host.Frame();
        Assert.Equal(0.3f, p.transformRight.derivative[9], 4); // the right side leaves from the curve it holds
    }

    [Fact]
    public void KitPicksElementsBySizeAndIndex()
    {
        Host.Reset();
        KitElementAsset small = new KitElementAsset(), m1 = new KitElementAsset(), m2 = new KitElementAsset();
        var kit = new Kit(new KitAsset { obstaclesFrontSmall = new[] { small }, obstaclesFrontMedium = new[] { m1, m2 } });
        // With no size given the pick comes from the small list, which has one entry.
        Assert.Same(small, kit.RandomSmallObstacle());
        // Size 2 draws from the medium list.
        Assert.Contains(kit.RandomSmallObstacle(2), new[] { m1, m2 });
        // Size 5 has no list, so the pick is null.
        Assert.Null(kit.RandomSmallObstacle(5));
        Assert.Same(m2, kit.SpecificSmallObstacle(1));
        Assert.Same(m1, kit.SpecificSmallObstacle(7));
        // An index with an unknown size returns null and logs the warning checked next.
        Assert.Null(kit.SpecificSmallObstacle(0, 5));
        Assert.Contains("Warning: Obstacle index out of range! 0", Debug.logs);
        Resources.Register("Kits/Desert", Desert());
        // A Kit built from a resource path loads the registered asset, and its metadata answers
        // node lookups.
        Assert.Equal("Dunes_far", (string)new Kit("Kits/Desert", "Level1", "L1").kitMetadata.GetNode(KitObjectType.Background, "AnimationFar"));

        var e = new KitElementAsset { scale = new Vector3(1, 2, 3), scaleMax = new Vector3(2, 4, 6), offsetMax = new Vector3(1, 1, 1) };
        var s = e.Scale;
        // One random factor scales every axis between scale and scaleMax. x spans 1 to 2 and z
        // spans 3 to 6, so (s.z − 3) / 3 equals s.x − 1.
        Assert.Equal(s.x - 1, (s.z - 3) / 3, 4); // one factor for every axis
        Assert.InRange(s.x, 1, 2);
        Assert.InRange(e.Offset.y, 0, 1);
    }

    [Fact]
    public void MetadataReadsDefaultsForMissingNodesAndKeys()
    {
        Host.Reset();
        // An empty string gives no root node instead of throwing.
        Assert.Null(new KitMetadata("").node);
        var meta = new KitMetadata(@"{ ""Road"": { ""Left"": { ""Tiling"": [2, 3], ""Flippable"": false } } }");
        var left = new MetadataElement(meta.GetNode(KitObjectType.Road, "Left"));
        Assert.Equal(new Vector2(2, 3), left.Tiling);
        Assert.False(left.Flippable);
        Assert.Equal(Vector3.one, meta.GetScale(meta.GetNode(KitObjectType.Road, "Left")));
        // A key missing inside an existing node reads as 0.
        Assert.Equal(0f, meta.GetNode(KitObjectType.Road, "Left")["Tilt"].AsFloat);
        // Without a curve in the metadata, the road curve is ten zeros.
        Assert.Equal(new float[10], meta.GetRoadCurve(false));
        Assert.True(meta[KitObjectType.Background] == null);

        var none = new MetadataElement(meta.GetNode(KitObjectType.Road, "Center"));
        // For a node that is absent, every MetadataElement property falls back to its default.
        Assert.Equal(new Vector2(1, 7.5f), none.Tiling);
        Assert.Equal(Vector3.zero, none.Offset);
        Assert.Equal(1f, none.SpeedFactor);
        Assert.Equal(0f, none.Speed);
        Assert.True(none.Flippable);
        Assert.Null(none["Anything"]);
    }

    [Fact]
    public void ColorSwitchTintsEachMaterialSetByItsFactor()
    {
        Host.Reset();
        Material road = new Material(), obstacle = new Material(), prop = new Material();
        var colors = Build.Make<ColorSwitch>("ColorSwitch", null, c =>
        {
            c.materials = new[] { road };
            c.obstacleMaterials = new[] { obstacle };
            c.propMaterials = new[] { prop };
            c.propFactor = 0.5f;
        });
        // The first frame runs Start before the colour is set.
        Host.Frame();
        colors.c = Red;
        Host.Frame();
        Assert.Equal(Red, road.GetColor("_Color"));
        Assert.Equal(new Color(1, 0.25f, 0.25f, 1), obstacle.GetColor("_Color"));
        // With propFactor 0.5 the prop colour is (1, 0.5, 0.5), halfway between white and red.
        Assert.Equal(new Color(1, 0.5f, 0.5f, 1), prop.GetColor("_Color"));
        road.SetColor("_Color", Blue);
        Host.Frame();
        Assert.Equal(Blue, road.GetColor("_Color")); // rewritten only when the colour changes
    }

    [Fact]
    public void ResetMaterialsWhitensForTwoSecondsThenGoes()
    {
        Host.Reset();
        var mat = new Material();
        var renderer = Build.Make<MeshRenderer>("Player", null, r => r.sharedMaterials = new[] { mat });
        renderer.gameObject.AddComponent<ResetMaterials>().meshRenderer = renderer;
        // At 1.9 s the component is still inside its two seconds, so it overwrites the red with
        // white on the next frame.
        Host.RunFor(1.9f);
        mat.SetColor("_Color", Red);
        Host.Frame();
        Assert.Equal(Color.white, mat.GetColor("_Color"));
        Host.RunFor(0.2f);
        // By 2.1 s the component has removed itself, and later colours on the material stay
        // untouched.
        Assert.True(renderer.GetComponent<ResetMaterials>() == null);
        mat.SetColor("_Color", Red);
        Host.Frame();
        Assert.Equal(Red, mat.GetColor("_Color"));
    }
}
