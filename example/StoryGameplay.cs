/*
 * Plays the gameplay scene the menu requested. It reads level and difficulty from LoadSceneHelper,
 * saves outfit choices in PlayerPrefs and builds the scene with Scene, and the first Host.Frame
 * starts it. After that frame GameUtilities gives the player, road and containers that the spawn
 * helpers use. The loop frames the song. Each pass fires the sequence entries due by the audio
 * time. It then compares the engine's counters and the riding smoke against the values from the
 * last pass and logs only the changes. When the music stops, the loop ends with the end animation
 * and a summary.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

// The gameplay scene the menu asked for: the loader starts the saved character in its saved outfit, then the level's
// sequence sends its track objects down the road on the song's beat while the player moves as the touches would.
public static class StoryGameplay
{
    public static void Run()
    {
        // The request is read before the scene is cleared.
        var request = Host.SceneRequest;
        Host.ClearScene();
        UnityEngine.Random.InitState(1);
        Console.WriteLine("\n== Scene " + request + ": level " + LoadSceneHelper.Instance.GetData("level", 1) + ", " +
            LoadSceneHelper.Instance.GetData("difficulty", GameDifficulty.Normal));
        // The keys begin with "i", the customizationPrefix Scene gives isao. Slot 1 is left unset
        // on purpose.
        PlayerPrefs.SetInt("i0", 1);
        PlayerPrefs.SetInt("i2", 4);
        Console.WriteLine("Saved outfit: slot 0 item 1, slot 1 never chosen (item 0), slot 2 item 4 (not in this version)");
        // The ritual prefab is registered in Resources inside Scene.
        var engine = Scene(StorySpine.RitualPrefab());
        var tint = Tint();
        // After this frame the loader has placed the character, so GameUtilities.playerObject can
        // be read.
        Host.Frame();
        var player = GameUtilities.playerObject;
        Console.WriteLine("Character: " + GameUtilities.playerCharacter + " (" + player.transform.parent.name + "/" + player.name + ")");
        // Lists each skeleton slot's attachment and marks the ones the outfit replaced.
        foreach (var slot in player.GetComponent<SkeletonRenderer>().skeleton.slots)
            Console.WriteLine("  slot " + slot.name + ": " + slot.attachment.Name + (slot.customized ? " (outfit)" : ""));

        // The music must play before the loop, because the loop runs only while it plays.
        engine.music.Play();
        RitualAnimation.Instance.StartAnimation();
        tint.c = new Color(1, 0.5f, 0.2f, 1); // the level's dusk colour, as its colour animation sets it
        var dusts = new List<DustScript>();
        var obstacles = new List<MovingObstacle>();
        Powerup star = null;
        // The level's sequence: each object spawns 2 s before its time; the player's moves come from the touches.
        var sequence = new List<(float at, Action act)>
        {
            (0, () => dusts.Add(Dust(2, 2.5f))),
            (1, () => dusts.Add(Dust(3, 1))),
            (1.5f, () => Smoke(engine.dustScript, tint.c, 0.6f)),
            (2, () => dusts.Add(Dust(4, 4))),
            (2.5f, () => Move(1)),
            (3, () => obstacles.Add(Obstacle(5, true))),
            (4, () => Prop(PropType.PropSmall, 1, 6, 4)),
            (4.5f, () => Prop(PropType.PropMoving, 0, 6.5f, 4.5f)),
            (5, () => Giant(1, 7, 2.5f)),
            (6, () => star = Power(8, 3)),
            (7, () => Move(3)),
            (7.5f, () => obstacles.Add(Obstacle(9.5f, false))),
            (9, () => Crouch(true)),
            (10, () => Crouch(false)),
        };
        // Hits and power-ups hold the engine's counts from the last pass. Riding holds the last
        // smoke state and starts true.
        int hits = 0, powerups = 0;
        bool riding = true;
        // The clip is 11 s long, so the loop spans 11 s of audio time.
        while (engine.music.isPlaying)
        {
            float now = GameUtilities.GetCurrentAudioTime();
            // The list is ordered by time and consumed from the front. One frame may fire several
            // entries, and an entry placed out of order waits behind an earlier one.
            while (sequence.Count > 0 && sequence[0].at <= now)
            {
                sequence[0].act();
                sequence.RemoveAt(0);
            }
            Host.Frame();
            // Once the music stops, the clip length, 11 s, stands in for now, so every remaining
            // dust with a time below 11 is reported.
            now = engine.music.isPlaying ? GameUtilities.GetCurrentAudioTime() : engine.music.clip.length;
            // A destroyed dust counts as collected. One still alive past its time counts as
            // missed. ToList copies the matches, so the list can be changed inside the loop.
            foreach (var d in dusts.Where(d => !d || d.dustTime < now).ToList())
            {
                Log(now, "dust at track " + d.trackPosition + ": " + (d ? "missed" : "collected") + " (" + engine.collectedDust +
                    " collected, " + engine.missedDust + " missed)");
                dusts.Remove(d);
            }
            foreach (var o in obstacles.Where(o => o.afterHit).ToList())
            {
                // A rise in the engine's hit count since the last pass marks a hit. Otherwise the
                // crouch flag tells a pass-over from a miss.
                Log(now, "moving obstacle " + o.elem.name + (engine.hits > hits ? " hits the player: hearts " + Hearts(engine) +
                    ", invulnerable " + engine.Invulnerable : engine.isCrouching ? " passes over the crouching player" : " misses"));
                hits = engine.hits;
                obstacles.Remove(o);
            }
            if (engine.powerups > powerups)
                Log(now, "power-up collected: sound " + engine.soundSource.lastOneShot.name + ", animation " + star.animator.currentState);
            // Updated every pass, so a power-up is logged once.
            powerups = engine.powerups;
            // Logs only changes of the smoke's playing state. A stop reads as a jump and a restart
            // as a landing.
            if (engine.dustScript.smokeRide[0].isPlaying != riding)
                Log(now, (riding ? "jump: the riding smoke stops" : "lands: riding smoke and jump puff " +
                    engine.dustScript.smokeJump.isPlaying));
            riding = engine.dustScript.smokeRide[0].isPlaying;
        }
        // One frame lets the end animation begin before the summary prints.
        RitualAnimation.Instance.TriggerEndAnimation();
        Host.Frame();
        Console.WriteLine("Song over: " + engine.collectedDust + " dust collected, " + engine.missedDust + " missed, " + engine.hits +
            " hit, hearts " + Hearts(engine) + ", " + engine.powerups + " power-up; player tint " +
            engine.PlayerMaterials[0].GetColor("_Color"));
    }

    /// <summary>The riding smoke takes the level's colour and the board's size.</summary>
    static void Smoke(PlayerDust dust, Color color, float size)
    {
        // Colour and size are applied in turn, then read back from the first riding smoke.
        dust.UpdateColor(color);
        dust.UpdateSize(size);
        Log(GameUtilities.GetCurrentAudioTime(), "riding smoke: colour " + dust.smokeRide[0].startColor + ", size " + dust.smokeRide[0].startSize);
    }

    /// <summary>The scene's colour switch, tinting the player's materials (and no road, obstacle or prop ones here).</summary>
    public static ColorSwitch Tint() => Build.Make<ColorSwitch>("ColorSwitch", null, c =>
    {
        // All three material arrays share one empty array.
        c.gamePlay = true;
        c.materials = c.obstacleMaterials = c.propMaterials = new Material[0];
    });

    /// <summary>
    /// The invariant culture keeps the decimal point in times whatever the machine's locale.
    /// </summary>
    static void Log(float time, string text) => Console.WriteLine("  song " + time.ToString("0.00", CultureInfo.InvariantCulture) + "s: " + text);

    /// <summary>
    /// Counts the hearts whose Status is true over all hearts, e.g. "2/3".
    /// </summary>
    static string Hearts(GameplayEngine engine) => engine.hearts.Count(h => h.Status) + "/" + engine.hearts.Length;

    /// <summary>The player slides to a track position, as a touch on the road moves it.</summary>
    public static void Move(float track)
    {
        var player = GameUtilities.playerObject.transform;
        // Only x changes. Track positions map through GetTrackPosition with the same second
        // argument, 1, that the spawn helpers use.
        player.position = new Vector3(GameUtilities.GetTrackPosition(track, 1), player.position.y, player.position.z);
        Log(GameUtilities.GetCurrentAudioTime(), "player moves to track " + track);
    }

    static void Crouch(bool on)
    {
        // The hit logging reads this flag.
        GameUtilities.engine.isCrouching = on;
        Log(GameUtilities.GetCurrentAudioTime(), on ? "player crouches" : "player stands up");
    }

    /// <summary>The gameplay scene: the character prefabs and the ritual in Resources, the loader with the outfits,
    /// the engine with its kit, song, sounds and hearts. Host.Frame() starts it.</summary>
    public static GameplayEngine Scene(GameObject ritual)
    {
        // The uids begin with each character's prefix: "i" items for isao and "k" items for kaito.
        // The "k" items reuse the same regions.
        var outfits = new CustomizationGlobal { categories = new List<CustomizationGlobal.CustomizationCategory>
        {
            new CustomizationGlobal.CustomizationCategory { name = "Hats", items = new List<CustomizationItem>
                { Item("i0_0", "Head", "hat_straw"), Item("i0_1", "Head", "hat_red"), Item("k0_0", "Head", "hat_straw") } },
            new CustomizationGlobal.CustomizationCategory { name = "Scarves", items = new List<CustomizationItem>
                { Item("i1_0", "Neck", "scarf_blue"), Item("k1_0", "Neck", "scarf_blue") } },
        } };
        var atlas = new AtlasAsset();
        // Adds an atlas region, 64 × 32, for the first region name of each item's in-game and solo
        // data. "hat_red" also adds "hat_red_solo".
        foreach (var region in outfits.categories.SelectMany(c => c.items).SelectMany(i => i.ingameData.Concat(i.ingameSoloData)))
            atlas.atlas.regions.Add(new AtlasRegion { name = region.regionName[0], width = 64, height = 32 });
        // The paths match the assetPath and ritualAssetPath values in the character list below.
        Resources.Register("Characters/Isao", Character("Isao", atlas));
        Resources.Register("Characters/Kaito", Character("Kaito", atlas));
        Resources.Register("Rituals/Ritual", ritual);
        var characters = new CharacterListAsset { charList = new[]
        {
            new CharacterAsset { internalName = "isao", assetPath = "Characters/Isao", ritualAssetPath = "Rituals/Ritual", customizationPrefix = "i" },
            new CharacterAsset { internalName = "kaito", assetPath = "Characters/Kaito", ritualAssetPath = "Rituals/Ritual", customizationPrefix = "k" },
        } };

        var road = new GameObject("Road");
        var rig = new GameObject("CameraRig");
        // The camera sits 3 up and 6 behind the rig's origin.
        var camera = Child("Main Camera", rig.transform);
        camera.transform.localPosition = new Vector3(0, 3, -6);
        Build.Make<GameplayLoader>("Gameplay", null, l =>
        {
            l.customizationHandler = l.gameObject.AddComponent<GameplayCustomization>();
            l.customizationHandler.globalCustomization = outfits;
            l.customizationSettings = new List<int>();
            l.charList = characters;
            l.starsContainer = new GameObject("Stars", typeof(RectTransform)); // the screen's 7 × 3 star grid
            ((RectTransform)l.starsContainer.transform).sizeDelta = new Vector2(700, 300);
            // The obstacle containers sit under the road, which also carries MoveChilds.
            l.movingObstacleContainer = Child("MovingObstacles", road.transform);
            l.fixedObstacleContainer = Child("FixedObstacles", road.transform);
            l.roadContainer = road;
            l.roadLeft = Child("RoadLeft", road.transform).transform;
            // The road's left and right edges are 10 apart, at x = -5 and x = 5.
            l.roadLeft.position = new Vector3(-5, 0, 0);
            l.roadRight = Child("RoadRight", road.transform).transform;
            l.roadRight.position = new Vector3(5, 0, 0);
            l.moveScript = road.AddComponent<MoveChilds>();
            l.mainCamera = camera;
            l.ritualContainer = new GameObject("RitualContainer").transform;
            // The ritual is placed 60 units down the road.
            l.ritualContainer.position = new Vector3(0, 0, 60);
        });
        var hud = new GameObject("Hearts").transform;
        return Build.Make<GameplayEngine>("GameplayEngine", null, e =>
        {
            // Each list holds one element, with the ids used by Obstacle, Prop and Giant below.
            // Only the crow shakes on hit.
            e.kitAsset = new KitAsset
            {
                name = "Forest",
                obstaclesMoving = new[] { Element("Crow", true) },
                scenerySmall = new[] { Element("Lantern") },
                sceneryMoving = new[] { Element("Butterfly") },
                giantElement = new[] { Element("Torii") },
            };
            e.music = e.gameObject.AddComponent<AudioSource>();
            // 11 × 8000 samples at 8000 Hz makes an 11 s song.
            e.music.clip = AudioClip.Create("isaoL1", 11 * 8000, 1, 8000, false);
            e.soundSource = e.gameObject.AddComponent<AudioSource>();
            // Each sound is 800 samples, 0.1 s at 8000 Hz.
            e.sounds = new[] { "Dust", "Powerup", "RitualStart" }.Select(n => AudioClip.Create(n, 800, 1, 8000, false)).ToArray();
            // Three hearts under the HUD object, each showing the full sprite at start.
            e.hearts = Enumerable.Range(1, 3).Select(i => Build.Make<HeartScript>("Heart" + i, hud, h =>
            {
                h.fullHeart = new Sprite { name = "HeartFull" };
                h.emptyHeart = new Sprite { name = "HeartEmpty" };
                h.gameObject.AddComponent<Image>().sprite = h.fullHeart;
            })).ToArray();
        });
    }

    /// <summary>
    /// Every item has an in-game region and a "_solo" twin of it.
    /// </summary>
    static CustomizationItem Item(string uid, string slot, string region) => new CustomizationItem
    {
        uid = uid,
        ingameData = new List<SlotRegionPair> { new SlotRegionPair { slotName = slot, regionName = new List<string> { region } } },
        ingameSoloData = new List<SlotRegionPair> { new SlotRegionPair { slotName = slot, regionName = new List<string> { region + "_solo" } } },
    };

    /// <summary>A character prefab: the wrapper with its riding smoke holds "PlayerCharacter", whose skeleton wears a
    /// plain hat (turned 30°) and scarf; the attacher keeps their position for the outfit's regions.</summary>
    static GameObject Character(string name, AtlasAsset atlas)
    {
        var wrapper = Host.Prefab(name);
        var player = Child("PlayerCharacter", wrapper.transform);
        // The skeleton's scale is 0.01. The head attachment is turned 30°, and keepPosition in the
        // attacher below keeps that placement for the outfit's regions.
        player.AddComponent<SkeletonRenderer>().skeletonDataAsset = new SkeletonDataAsset
        {
            scale = 0.01f,
            slots =
            {
                new SlotData { name = "Head", attachment = new RegionAttachment("hat_plain") { Width = 60, Height = 30, Rotation = 30 } },
                new SlotData { name = "Neck", attachment = new RegionAttachment("scarf_plain") { Width = 60, Height = 20 } },
                new SlotData { name = "Body", attachment = new RegionAttachment("body") { Width = 80, Height = 120 } },
            },
        };
        var attacher = player.AddComponent<AtlasRegionAttacher>();
        attacher.atlasAsset = atlas;
        // The attacher starts with no attachments of its own.
        attacher.attachments = new AtlasRegionAttacher.SlotRegionPair[0];
        attacher.keepPosition = true;
        // The material is named after the character. The summary line reads the player's tint from
        // it.
        player.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material { name = name } };
        var dust = wrapper.AddComponent<PlayerDust>();
        // One riding smoke. The gameplay loop watches index 0.
        dust.smokeRide = new[] { Particles("SmokeRide", wrapper.transform) };
        dust.smokeJump = Particles("SmokeJump", wrapper.transform);
        return wrapper;
    }

    static KitElementAsset Element(string name, bool shake = false) => new KitElementAsset
    {
        name = name,
        baseVisual = new ElementVisual { sprites = new[] { new Sprite { name = name } } },
        elementSize = 1,
        shakeOnHit = shake,
    };

    /// <summary>
    /// SetParent with false keeps the new object's local values.
    /// </summary>
    static GameObject Child(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    static ParticleSystem Particles(string name, Transform parent) => Child(name, parent).AddComponent<ParticleSystem>();

    /// <summary>A track object as the sequence spawns it: at its track position, its sprite and its time set.</summary>
    static T Spawn<T>(GameObject container, float time, float track, Action<T> fill = null) where T : SpawnObject =>
        Build.Make<T>(typeof(T).Name, container.transform, s =>
        {
            s.gameObject.AddComponent<SpriteRenderer>();
            s.objectTime = time;
            s.trackPosition = track;
            s.transform.position = new Vector3(GameUtilities.GetTrackPosition(track, 1), 0, 0);
            fill?.Invoke(s);
        });

    /// <summary>
    /// Placed ahead by the time still to go, times 20. Dust(2, 2.5) spawned at song time 0 sits at
    /// z = 40.
    /// </summary>
    public static DustScript Dust(float time, float track) => Build.Make<DustScript>("Dust", GameUtilities.roadContainer.transform, d =>
    {
        d.dustTime = time;
        d.trackPosition = track;
        d.adjustedSpeed = -40;
        d.transform.position = new Vector3(GameUtilities.GetTrackPosition(track, 1), 0, (time - GameUtilities.GetCurrentAudioTime()) * 20);
    });

    /// <summary>The kit's first moving obstacle, crossing the road up (hitting tracks below 3) or down (above 2).</summary>
    public static MovingObstacle Obstacle(float time, bool up)
    {
        // Every moving obstacle crosses at track 2.5 and uses element id 1.
        var obstacle = Spawn<MovingObstacle>(GameUtilities.movingObstacleContainer, time, 2.5f, o => o.movingUp = up);
        obstacle.initId(1);
        Log(GameUtilities.GetCurrentAudioTime(), "moving obstacle " + obstacle.elem.name + " crossing " + (up ? "up" : "down") + " at " + time + "s");
        return obstacle;
    }

    public static ElementScript Prop(PropType type, int id, float time, float track)
    {
        // The log needs elem resolved by InitId, so an id with no element logs nothing.
        var prop = Spawn<ElementScript>(GameUtilities.fixedObstacleContainer, time, track, p => p.type = type);
        prop.InitId(id);
        if (prop.elem != null) Log(GameUtilities.GetCurrentAudioTime(), type + " " + prop.elem.name + " at track " + track + (prop.moving ? ", sliding in from the side" : ""));
        return prop;
    }

    public static ElementBigScript Giant(int id, float time, float track)
    {
        // Same rule as Prop: logged only if InitId found an element.
        var giant = Spawn<ElementBigScript>(GameUtilities.fixedObstacleContainer, time, track);
        giant.InitId(id);
        if (giant.elem != null) Log(GameUtilities.GetCurrentAudioTime(), "giant element " + giant.elem.name);
        return giant;
    }

    /// <summary>A star power-up with its pick-up animation (off until touched) and its colour change.</summary>
    public static Powerup Power(float time, float track)
    {
        Log(GameUtilities.GetCurrentAudioTime(), "star power-up at track " + track);
        return Spawn<Powerup>(GameUtilities.movingObstacleContainer, time, track, p =>
        {
            p.type = PowerupType.Star;
            p.animator = p.gameObject.AddComponent<Animator>();
            p.animator.states = new[] { "PowerUp_Star_Get" };
            p.animator.enabled = false;
            // Five particle systems under a child "Glow". The four colour fields share one
            // two-colour array.
            var colors = p.colorChange = Child("Glow", p.transform).AddComponent<PowerUpColorChange>();
            colors.particleSystems = Enumerable.Range(0, 5).Select(i => Particles("Particles" + i, colors.transform)).ToArray();
            colors.circleColor = colors.baseColor = colors.centerStarColor1 = colors.groundGlowColor =
                new[] { new Color(1, 0.9f, 0.3f, 1), new Color(0.9f, 0.1f, 0.2f, 1) };
        });
    }
}
