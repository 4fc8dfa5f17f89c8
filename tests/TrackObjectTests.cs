/*
 * Tests for the gameplay scene, run through the Host harness. Each test clears the shared static
 * state with Reset, then builds the scene with Play or runs the whole story level. It spawns track
 * objects through the StoryGameplay helpers and advances time with Host.Frame or Host.RunFor. It
 * then checks the engine's counters, the hearts, object transforms and Debug.logs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TrackObjectTests
{
    /// <summary>The started gameplay scene with its song playing from 0; the player on the middle track (2.5).</summary>
    static GameplayEngine Play(GameDifficulty difficulty = GameDifficulty.Normal)
    {
        // Reset must come before the scene is built, because GameUtilities and
        // LoadSceneHelper.Instance are static and shared between tests.
        Reset(difficulty);
        var engine = StoryGameplay.Scene(Host.Prefab("Ritual"));
        Host.Frame();
        engine.music.Play();
        return engine;
    }

    static void Reset(GameDifficulty difficulty)
    {
        Host.Reset();
        GameUtilities.ClearAll();
        LoadSceneHelper.Instance.Remove("forcecharacter");
        // The scene reads its difficulty from this key; removing forcecharacter drops a forced
        // character that an earlier test may have set.
        LoadSceneHelper.Instance.Add("difficulty", difficulty);
    }

    /// <summary>
    /// Counts the hearts whose Status is true, so a heart that shows HeartEmpty is not counted.
    /// </summary>
    static int Hearts(GameplayEngine e) => e.hearts.Count(h => h.Status);

    [Fact]
    public void StoryLevelPlaysToTheSongsEnd()
    {
        Reset(GameDifficulty.Normal);
        StoryGameplay.Run();
        var e = GameUtilities.engine;
        // Comparing one tuple checks all four counters in a single assertion.
        Assert.Equal((2, 1, 1, 1), (e.collectedDust, e.missedDust, e.hits, e.powerups));
        Assert.Equal("HeartEmpty", e.hearts[2].GetComponent<Image>().sprite.name);
        Assert.Equal(2, Hearts(e));
    }

    [Fact]
    public void DustIsCollectedOnlyWithinDustSize()
    {
        var e = Play();
        var near = StoryGameplay.Dust(1, 3.4f);
        // The near dust is 0.9 from the player at 2.5, and the edge dust is exactly 1.0 away; only
        // a distance strictly below dustSize is collected.
        var edge = StoryGameplay.Dust(1, 3.5f); // exactly dustSize (1) away
        Host.RunFor(1.1f);
        Assert.Equal((1, 1), (e.collectedDust, e.missedDust));
        // A destroyed Unity object compares as false, so this shows that the collected dust was
        // removed.
        Assert.False(near);
        float z = edge.transform.position.z;
        Host.Frame();
        Assert.True(edge.transform.position.z < z); // a missed dust goes on
    }

    [Fact]
    public void MovingObstacleCostsAHeartUnlessInvulnerableOrCrouching()
    {
        var e = Play();
        var camera = GameUtilities.mainCamera.transform.localPosition;
        StoryGameplay.Obstacle(1, true);
        // Hits at 1 and 1.5 count once, so three hearts drop to two; after 3 seconds the obstacle
        // at 4 has not yet arrived.
        StoryGameplay.Obstacle(1.5f, true); // still invulnerable from the first
        StoryGameplay.Obstacle(4, true);
        Host.RunFor(3);
        Assert.Equal((1, 2), (e.hits, Hearts(e)));
        Assert.Equal(camera, GameUtilities.mainCamera.transform.localPosition); // the shake ended where it began
        // Crouching lets the obstacle at 4 pass during the next 1.5 seconds without a hit.
        e.isCrouching = true;
        Host.RunFor(1.5f);
        Assert.Equal((1, 2), (e.hits, Hearts(e)));

        // The call logs a warning instead of throwing.
        StoryGameplay.Obstacle(7000, true);
        Assert.Contains("Warning: Moving obstacle error", Debug.logs);
    }

    [Fact]
    public void ElementsComeFromTheKitWithItsFallbacks()
    {
        var e = Play();
        // Index 5 is past the end of the small scenery list, so the first element, Lantern, is
        // used.
        Assert.Equal("Lantern", StoryGameplay.Prop(PropType.PropSmall, 5, 2, 1).elem.name); // past the end: the first
        var large = StoryGameplay.Prop(PropType.PropLarge, 1, 2, 1); // the kit has none
        e.kitAsset.giantElement = new KitElementAsset[0];
        var giant = StoryGameplay.Giant(0, 2, 1);
        e.kitAsset.obstaclesMoving[0].stopAfterHit = true;
        // The asset's stopAfterHit flag is copied onto the spawned obstacle.
        Assert.True(StoryGameplay.Obstacle(3, true).stopAfterhit);
        var butterfly = StoryGameplay.Prop(PropType.PropMoving, 1, 3, 4.5f);
        float x = butterfly.transform.position.x;
        Host.Frame();
        Assert.False(large);
        Assert.False(giant);
        Assert.Contains("Warning: Invalid prop!", Debug.logs);
        Assert.Contains("Warning: Invalid Giant Element", Debug.logs);
        Assert.True(butterfly.transform.position.x < x); // slides sideways from its lane

        // A touched prop whose asset says so stays after the collision.
        e.kitAsset.scenerySmall[0].dontFadeOnCollision = true;
        var kept = StoryGameplay.Prop(PropType.PropSmall, 1, 1, 2.5f);
        Host.RunFor(1.2f);
        Assert.True(kept);
    }

    [Fact]
    public void PowerupIsTintedForHardCollectedByTouchAndMakesThePlayerJump()
    {
        // Hard difficulty makes the star use index 1 of its colour lists.
        var e = Play(GameDifficulty.Hard);
        var star = StoryGameplay.Power(1, 2.5f);
        Host.Frame();
        var colors = star.colorChange;
        Assert.Equal(1, star.spriteRenderer.color.a);
        Assert.Equal(colors.circleColor[1], colors.particleSystems[1].startColor);
        Host.RunFor(1.1f);
        Assert.Equal(1, e.powerups);
        Assert.Equal("PowerUp_Star_Get", star.animator.currentState);
        // A collected star is moved under the fixed obstacle container and is destroyed about a
        // second later.
        Assert.Same(GameUtilities.fixedObstacleContainer.transform, star.transform.parent);
        Assert.False(e.dustScript.smokeRide[0].isPlaying);
        Host.RunFor(0.5f);
        Assert.True(e.dustScript.smokeRide[0].isPlaying && e.dustScript.smokeJump.isPlaying);
        Host.RunFor(1);
        Assert.False(star);

        // A size of zero stops the riding smoke until the next landing.
        e.dustScript.UpdateSize(0);
        Assert.False(e.dustScript.smokeRide[0].isPlaying);
        e.dustScript.LandEffect();
        Assert.True(e.dustScript.smokeRide[0].isPlaying);
    }

    [Fact]
    public void ColorSwitchTintsThePlayerUnlessInvulnerable()
    {
        var e = Play();
        var tint = StoryGameplay.Tint();
        Host.Frame();
        // Switching to black makes the player material the 0.5 grey midpoint.
        tint.c = new Color(0, 0, 0, 1);
        Host.Frame();
        var grey = new Color(0.5f, 0.5f, 0.5f, 1);
        Assert.Equal(grey, e.PlayerMaterials[0].color);
        // While invulnerable, the new white tint is ignored.
        e.invulnerableUntil = Time.time + 1;
        tint.c = Color.white;
        Host.Frame();
        Assert.Equal(grey, e.PlayerMaterials[0].color);
    }
}
