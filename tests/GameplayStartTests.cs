/*
 * Builds the gameplay scene from the "Ritual" prefab and checks what its start-up leaves in
 * GameUtilities' statics: the chosen character, input settings, camera placement and the outfit
 * fitted onto the player's Spine slots. Reset clears those statics and the forcecharacter key
 * before each test, because the loader reads them at start.
 */
using System.Linq;
using Spine;
using UnityEngine;
using Xunit;

public class GameplayStartTests
{
    /// <summary>Builds the gameplay scene and starts it; the player's skeleton slots.</summary>
    static Skeleton Load()
    {
        StoryGameplay.Scene(Host.Prefab("Ritual"));
        // One frame runs the scene's Start, which picks the character and dresses it.
        Host.Frame();
        return GameUtilities.playerObject.GetComponent<SkeletonRenderer>().skeleton;
    }

    static void Reset()
    {
        Host.Reset();
        GameUtilities.ClearAll();
        // A forcecharacter key left behind by another test would change which character starts.
        LoadSceneHelper.Instance.Remove("forcecharacter");
    }

    [Fact]
    public void StartForcesTheCharacterOnceAndPutsTheOutfitOnItsSlots()
    {
        Reset();
        LoadSceneHelper.Instance.Add("forcecharacter", 1);
        var head = Load().FindSlot("Head");
        var player = GameUtilities.playerObject;
        Assert.Equal("kaito", GameUtilities.playerCharacter);
        // The key is removed once used, so the next load falls back to the default character.
        Assert.False(LoadSceneHelper.Instance.KeyExists("forcecharacter"));
        Assert.Equal("PlayerWrapper", player.transform.parent.name);
        Assert.Equal((0.8f, true), (GameUtilities.pressureSensitivity, GameUtilities.pressureTouchEnabled));
        Assert.Same(GameUtilities.roadContainer.transform, GameUtilities.mainCamera.transform.parent.parent);
        // Kaito wears the solo data; the region is twice the skeleton's scale and keeps the setup hat's rotation.
        var hat = (RegionAttachment)head.attachment;
        Assert.Equal("hat_straw_solo", hat.Name);
        Assert.True(head.customized);
        // A 64 pixel region at 0.01 units a pixel, doubled by the skeleton's scale, is 1.28 wide.
        Assert.Equal(64 * 0.01f * 2, hat.Width, 4);
        Assert.Equal(30, hat.Rotation);
        head.attachment = new Attachment("hitbox"); // not a region: its rotation can't be kept
        player.GetComponent<AtlasRegionAttacher>().SendMessage("Apply", player.GetComponent<SkeletonRenderer>());
        // Reapplying over a non-region attachment still fits the solo hat, with rotation 0.
        Assert.Equal(("hat_straw_solo", 0f), (head.attachment.Name, ((RegionAttachment)head.attachment).Rotation));

        Host.ClearScene(); // the loader's OnDestroy clears the statics
        Assert.Null(GameUtilities.playerObject);
        // With the key gone, the default character loads and wears the hat without the solo
        // variant.
        Assert.Equal("hat_straw", Load().FindSlot("Head").attachment.Name);
        Assert.Equal("isao", GameUtilities.playerCharacter);
    }

    [Fact]
    public void UnknownItemsAreSkippedAndNocustoTurnsTheOutfitOff()
    {
        Reset();
        PlayerPrefs.SetInt("i0", 7); // no such hat
        var skeleton = Load();
        // The unknown item id leaves the setup hat in place and marks the slot as not customized.
        Assert.Equal(("hat_plain", false), (skeleton.FindSlot("Head").attachment.Name, skeleton.FindSlot("Head").customized));
        // Skipping one item still dresses the other slots.
        Assert.Equal("scarf_blue", skeleton.FindSlot("Neck").attachment.Name);

        Host.ClearScene();
        PlayerPrefs.SetInt("nocusto", 1);
        Assert.DoesNotContain(Load().slots, s => s.customized);
    }
}
