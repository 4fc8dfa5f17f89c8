/*
 * Plays Spine characters through Spine.Unity. It checks that the ritual plays the animation
 * sequence chosen by GameplayEngine.specialRitual and resets the mask slot for variant 1, and that
 * a room character moves through lying, arm, exit and sleep animations on track 0 with blinks on
 * track 2. Starts records the name of each animation as it begins on one track.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using Xunit;

public class SpineTests
{
    static List<string> Starts(SkeletonAnimation skeleton, int track)
    {
        var seen = new List<string>();
        skeleton.state.Start += (state, t) => { if (t == track) seen.Add(state.GetCurrent(t).animation.Name); };
        return seen;
    }

    [Fact]
    public void RitualPlaysTheEngineVariantLoopingOnlyWhenNamedAndResetsVariant1BeforeItsEnd()
    {
        Host.Reset();
        GameUtilities.ClearAll();
        var sound = AudioClip.Create("RitualStart", 10, 1, 44100, false);
        var engine = Build.Make<GameplayEngine>("Engine", null, e =>
        {
            e.soundSource = e.gameObject.AddComponent<AudioSource>();
            e.sounds = new[] { sound };
        });
        var prefab = StorySpine.RitualPrefab();
        // The mask slot is added to the prefab's skeleton data so the reset can be seen on it.
        prefab.GetComponent<SkeletonAnimation>().skeletonDataAsset.slots.Add(new Spine.SlotData { name = "mask", attachment = new Spine.Attachment("mask") });
        Resources.Register("Rituals/Isao", prefab);
        var character = new CharacterAsset { ritualAssetPath = "Rituals/Isao" };

        foreach (var (variant, expected, reset) in new[]
        {
            (0, new[] { "RitualIn", "RitualLoop", "RitualOut" }, false),
            (1, new[] { "SpecialIn", "SpecialOut" }, true),
        })
        {
            engine.specialRitual = variant;
            var ritual = character.InstantiateRitual();
            var skeleton = ritual.GetComponent<SkeletonAnimation>();
            var seen = Starts(skeleton, 0);
            RitualAnimation.Instance.StartAnimation();
            // Starting the ritual plays the engine's sound as a one-shot.
            Assert.Same(sound, engine.soundSource.lastOneShot);
            Host.RunFor(5);
            // The mask is swapped before the end, so only a reset brings "mask" back.
            skeleton.Skeleton.FindSlot("mask").attachment = new Spine.Attachment("torn");
            RitualAnimation.Instance.TriggerEndAnimation();
            Assert.Equal(expected, seen);
            Assert.Equal(reset ? "mask" : "torn", skeleton.Skeleton.FindSlot("mask").Attachment.Name);
            // The ritual is destroyed and a frame run so the next variant's instance is the only
            // one.
            Object.Destroy(ritual);
            Host.Frame();
        }
    }

    [Fact]
    public void RoomCharacterWaitsForItsStateAndQueuesTheIdleOfItsArm()
    {
        Host.Reset();
        // A fixed seed keeps the random blinks the same on every run.
        Random.InitState(1);
        var scene = new GameObject("Room");
        // The object is inactive until RoomOpening is attached, so both start together.
        scene.SetActive(false);
        var isao = StorySpine.RoomCharacter(scene.transform);
        scene.AddComponent<StorySpine.RoomOpening>().room = isao;
        scene.SetActive(true);
        var main = Starts(isao.skeletonAnimation, 0);
        var blinks = Starts(isao.skeletonAnimation, 2);
        Host.RunFor(10);
        Assert.Equal(new[] { "LayDown", "IdleDown" }, main);
        Assert.NotEmpty(blinks);

        isao.ArmUp();
        Host.RunFor(1);
        Assert.Equal(new[] { "ArmUp", "IdleUp" }, main.GetRange(2, 2));

        isao.StartCoroutine(isao.LevelExit());
        Host.RunFor(1);
        // The exit slows the skeleton to 0.25 for a while, then returns it to 1.
        Assert.Equal(0.25f, isao.skeletonAnimation.state.TimeScale);
        Host.RunFor(5);
        Assert.Equal(1f, isao.skeletonAnimation.state.TimeScale);
        Assert.Equal(new[] { "Wake", "IdleUp", "ArmDown", "IdleDown" }, main.GetRange(4, 4));
        isao.StartCoroutine(isao.LevelExit(true));
        Host.RunFor(8);
        // With true, the exit stops after Wake and IdleUp.
        Assert.Equal(new[] { "Wake", "IdleUp" }, main.GetRange(8, main.Count - 8));

        blinks.Clear();
        isao.Sleep();
        Host.RunFor(10);
        Assert.Equal("Sleep", main[^1]);
        // Once asleep, the blinks stop.
        Assert.Empty(blinks);
    }
}
