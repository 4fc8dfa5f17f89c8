using System;
using Spine.Unity;
using UnityEngine;

// The Spine-animated parts of the story: the menu's room character and the gameplay's ritual.
public static class StorySpine
{
    /// <summary>Prints each animation as it starts on the skeleton's tracks. It hooks the state in Awake, on the live
    /// object (Instantiate copies no events), so it must come after the SkeletonAnimation.</summary>
    public class StartPrinter : MonoBehaviour
    {
        void Awake()
        {
            GetComponent<SkeletonAnimation>().state.Start += (state, track) =>
                Console.WriteLine("  {0,6:0.00}s {1} track {2}: {3}", Time.time, name, track, state.GetCurrent(track).animation.Name);
        }
    }

    /// <summary>The menu scene's script that lays the room character down as the scene wakes, before the skeleton's own Awake.</summary>
    public class RoomOpening : MonoBehaviour
    {
        public IsaoRoomAnim room;

        void Awake() { room.LayDown(); }
    }

    static SkeletonDataAsset Data(params (string name, float duration)[] animations)
    {
        var data = new SkeletonDataAsset();
        foreach (var a in animations) data.animations.Add(new Spine.Animation(a.name, a.duration));
        return data;
    }

    /// <summary>The ritual prefab (for Resources under the character's ritual path): variant 0 loops between start and
    /// end, variant 1 (special) has no loop.</summary>
    public static GameObject RitualPrefab()
    {
        var go = Host.Prefab("Ritual");
        go.AddComponent<SkeletonAnimation>().skeletonDataAsset = Data(("RitualIn", 2f), ("RitualLoop", 1.5f), ("RitualOut", 2f),
            ("SpecialIn", 3f), ("SpecialOut", 2.5f));
        var ritual = go.AddComponent<RitualAnimation>();
        ritual.startAnimation = new[] { "RitualIn", "SpecialIn" };
        ritual.loopAnimation = new[] { "RitualLoop", "" };
        ritual.endAnimation = new[] { "RitualOut", "SpecialOut" };
        go.AddComponent<StartPrinter>();
        return go;
    }

    /// <summary>The room character as the menu scene holds it (awake once its parent is active).</summary>
    public static IsaoRoomAnim RoomCharacter(Transform parent)
    {
        return Build.Make<IsaoRoomAnim>("Isao", parent, r =>
        {
            r.skeletonAnimation = r.GetComponent<SkeletonAnimation>();
            r.skeletonAnimation.skeletonDataAsset = Data(("IdleUp", 2f), ("IdleDown", 2f), ("Sleep", 3f), ("Blink", 0.2f),
                ("Wake", 1.5f), ("LayDown", 1f), ("ArmUp", 0.5f), ("ArmDown", 0.5f), ("HandMove", 0.8f));
            r.idleAnimationUp = "IdleUp";
            r.idleAnimationDown = "IdleDown";
            r.sleepAnimation = "Sleep";
            r.blinkAnimation = "Blink";
            r.wakeAnimation = "Wake";
            r.layDownAnimation = "LayDown";
            r.armUpAnimation = "ArmUp";
            r.armDownAnimation = "ArmDown";
            r.handMoveAnimation = "HandMove";
        });
    }

    /// <summary>The menu's room: the character lies down as the scene wakes, blinks, lifts its arm, taps, comes back from
    /// a level, sleeps and wakes.</summary>
    public static void Room()
    {
        Console.WriteLine("== The room character");
        var scene = new GameObject("Room");
        scene.SetActive(false);
        var isao = RoomCharacter(scene.transform);
        isao.gameObject.AddComponent<StartPrinter>();
        scene.AddComponent<RoomOpening>().room = isao;
        Console.WriteLine("-- The room opens: LayDown is asked before the skeleton's state exists");
        scene.SetActive(true);
        Host.RunFor(12);

        Console.WriteLine("-- ArmUp, then a hand tap");
        isao.ArmUp();
        Host.RunFor(3);
        isao.HandTap();
        Host.RunFor(5);

        Console.WriteLine("-- Back from a level: the wake at quarter speed, arm up, then down");
        isao.StartCoroutine(isao.LevelExit());
        Host.RunFor(8);

        Console.WriteLine("-- Sleep (no more blinks), then Wake and ResetSetup");
        isao.Sleep();
        Host.RunFor(12);
        isao.Wake();
        isao.ResetSetup();
        Host.RunFor(2);
    }
}
