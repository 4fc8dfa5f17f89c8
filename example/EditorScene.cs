/*
 * Runs the level editor end to end and prints what it sees. Editor builds a canvas, a waveform
 * strip and a generated tone. Click feeds presses through the waveform's OnClick and pointerUp and
 * reads the new obstacles back as children of the SEQ zone. Run drives play, pause and seek
 * through switchToPlayMode and progressionBarChanged, with Host.RunFor steps between the calls.
 * UploadLevel writes two text files and advances SeqUpload's coroutine against a local GameServer,
 * whose upload folder Run then lists. Host's clock and input are shared by every step, so the
 * order of the calls sets every printed value.
 */
using System;
using System.IO;
using System.Linq;
using Servers;
using UnityEngine;
using UnityEngine.UI;

// The level editor: a generated tone on the waveform strip, obstacles placed by clicks, play and pause, then a
// level's two files uploaded to the server stand-in.
public static class EditorScene
{
    public static void Run()
    {
        // A reset host and a fixed seed make every run print the same lines.
        Host.Reset();
        UnityEngine.Random.InitState(1);
        // An 8 s tone at 8000 samples per second is 64000 samples.
        var editor = Editor(8f);
        var waveform = editor.GetComponent<SoundWaveform>();
        var ui = waveform.ui;
        Console.WriteLine("Editor: " + waveform.musicPlayer.clip.length + " s tone, waveform of " + waveform.waveformGenerator.peaks.Length
            + " columns (loudest " + waveform.waveformGenerator.peaks.Max().ToString("0.00") + "), strip " + waveform.data.sizeDelta.x + " wide");

        // The obstacle type and the circle size are read from the UI at click time, so each one is
        // set before its click.
        ui.obstacleType = ObstacleType.SQUARE;
        Click(editor, 0.1f, new Vector2(440, 540));
        ui.obstacleType = ObstacleType.CIRCLE;
        ui.circleSize = 2;
        Click(editor, 0.1f, new Vector2(550, 620));
        ui.obstacleType = ObstacleType.TRIANGLE_UP;
        Click(editor, 0.1f, new Vector2(650, 460));
        // Keeps the triangle type from the previous click but holds five times longer: 0.5 s
        // against 0.1 s.
        Click(editor, 0.5f, new Vector2(750, 700));

        var scroll = editor.GetComponent<Scrollbar>();
        // Prints the song time, the scrollbar and the progression bar together, so the effect of
        // play, pause and seek shows in one line.
        Action<string> state = what => Console.WriteLine(what + ": song at " + waveform.musicPlayer.time.ToString("0.00") + " s, scroll "
            + scroll.value.ToString("0.00") + ", progression bar " + waveform.progressionBar.value.ToString("0.00") + ", scroll interactable " + scroll.interactable);
        // The same call toggles the mode: this first call plays, the next one pauses and the third
        // resumes.
        waveform.switchToPlayMode();
        Host.RunFor(1.5f);
        state("Played 1.5 s");
        waveform.switchToPlayMode();
        Host.RunFor(0.5f);
        state("Paused 0.5 s");
        // Opens the size panel before seeking, so the printout can show whether the seek closed
        // it.
        ui.circleSizePanel.SetActive(true);
        waveform.progressionBar.value = 0.75f;
        // Setting the value alone is followed by an explicit call to the change handler, as a drag
        // on the bar would make.
        waveform.progressionBarChanged();
        Host.Frame();
        state("Progression bar to 0.75 (size panel closed: " + !ui.circleSizePanel.activeSelf + ")");
        waveform.switchToPlayMode();
        // From 0.75 of the 8 s tone, which is 6 s, another 2.5 s runs past the song's end.
        Host.RunFor(2.5f);
        state("Played to the song's end");

        // A GUID in "N" format gives a unique folder name of 32 hex digits with no hyphens.
        var folder = Path.Combine(Path.GetTempPath(), "editor-" + Guid.NewGuid().ToString("N"));
        var server = GameServer.Start(Build.FreePort());
        // The uploads go inside the same temp folder, so one recursive Delete removes both the
        // level files and what the server stored.
        server.UploadFolder = Path.Combine(folder, "uploads");
        Console.WriteLine("Uploading level.seq and level.seb to " + server.Url);
        UploadLevel(folder, server.Url);
        // Sorted for a stable print order. Newlines are replaced so each stored file prints on one
        // line.
        foreach (var file in Directory.GetFiles(server.UploadFolder).OrderBy(f => f))
            Console.WriteLine("Server stored " + Path.GetFileName(file) + ": " + File.ReadAllText(file).Trim().Replace("\n", " | "));
        // The server is stopped before its folder is deleted.
        server.Stop();
        Directory.Delete(folder, true);
    }

    /// <summary>The editor scene on a tone of the given seconds, in game-design mode; returns the waveform's object.</summary>
    public static GameObject Editor(float seconds)
    {
        const int rate = 8000;
        var clip = AudioClip.Create("Tone", (int)(seconds * rate), 1, rate, false);
        var samples = new float[clip.samples];
        // A 440 Hz sine whose amplitude falls linearly from 0.8 toward 0. Halfway through, at i =
        // n/2, the amplitude is 0.4.
        for (int i = 0; i < samples.Length; i++)
            samples[i] = 0.8f * (1f - (float)i / samples.Length) * (float)Math.Sin(2 * Math.PI * 440 * i / rate);
        clip.SetData(samples, 0);
        var music = new GameObject("Music").AddComponent<AudioSource>();
        music.clip = clip;

        // The canvas is 1920 × 1080, centred at (960, 540).
        var canvas = Rect("Canvas", null, new Vector2(1920, 1080), new Vector2(960, 540));
        // The fill runs while the object is inactive, so these fields are set before the
        // waveform's Awake.
        var waveform = Build.Make<SoundWaveform>("Waveform", canvas, w =>
        {
            w.rectCanvas = canvas;
            // The strip starts 0 wide and 400 high. Run prints its width after initialize.
            w.data = Rect("Strip", w.transform, new Vector2(0, 400), new Vector2(0, 540));
            w.musicPlayer = music;
            // The generator reads the same AudioSource as the waveform, so its peaks come from the
            // tone above.
            w.waveformGenerator = Build.Make<WaveformGenerator>("Waveform generator", null, g => g.musicPlayer = music);
            w.progressionBar = Build.Make<Scrollbar>("Progression bar", canvas);
        });
        // The UI is assigned after the waveform object is already active. Initialize below is the
        // first waveform call made after this assignment.
        waveform.ui = Build.Make<CreatorUI>("Creator UI", canvas, u =>
        {
            // Placed obstacles become children of this zone, which is how Click finds them.
            u.SEQZone = Rect("SEQ zone", waveform.data, Vector2.zero, new Vector2(0, 540)).gameObject;
            u.skate = Rect("Skate", canvas, Vector2.zero, new Vector2(450, 540)).gameObject;
            u.squareSizePanel = new GameObject("Square size panel");
            u.circleSizePanel = new GameObject("Circle size panel");
            u.prefabsSeqSquares = new[] { Prefab("Square"), Prefab("Square 2") };
            u.prefabsSeqCircles = new[] { Prefab("Circle"), Prefab("Circle 2"), Prefab("Circle 5") };
            u.prefabTriangleUp = Prefab("Triangle up");
            u.prefabTriangleDown = Prefab("Triangle down");
            u.gdMode = true;
            u.eventType = EventType.OBSTACLE;
        });
        // Called last, once every field on the waveform and its UI has been filled.
        waveform.initialize();
        return waveform.gameObject;
    }

    /// <summary>
    /// Presses at the points (the mouse for one, touches for several) for `hold` seconds, as the strip's pointer events
    /// call the editor; prints what was placed and returns the last placed object (destroyed after a long press).
    /// </summary>
    public static GameObject Click(GameObject editor, float hold, params Vector2[] at)
    {
        var waveform = editor.GetComponent<SoundWaveform>();
        var zone = waveform.ui.SEQZone.transform;
        // The mouse always takes the first point.
        Input.mousePosition = at[0];
        // Touches are set only for a multi-point press. A single press gets an empty touch array,
        // so it goes through the mouse alone.
        Host.SetTouches(at.Length > 1 ? at : new Vector2[0]);
        // Children added after this count are the ones this press placed. Child index minus before
        // picks the matching point.
        int before = zone.childCount;
        waveform.OnClick();
        for (int i = before; i < zone.childCount; i++)
        {
            var o = zone.GetChild(i).GetComponent<DraggableObject>();
            Console.WriteLine("Click at " + at[i - before] + ": " + o.obstacleType + " size " + o.eventObj.size + " (" + o.name + ") at "
                + o.transform.position + ", zone " + waveform.nbZone(o.transform.localPosition.y) + ", " + waveform.getTimeByPosition(o.transform.localPosition.x).ToString("0.00") + " s");
        }
        // Taken before the hold, because the release may remove the object.
        var placed = zone.GetChild(zone.childCount - 1).gameObject;
        Host.RunFor(hold);
        waveform.pointerUp();
        // Clears the touches so the next press starts without them.
        Host.SetTouches();
        // Unity's bool conversion reports false for a destroyed object, which tells "kept" from
        // "removed".
        Console.WriteLine("  released after " + hold.ToString("0.0") + " s: " + (placed ? "kept" : "removed"));
        return placed;
    }

    /// <summary>Writes a small level.seq and level.seb into folder and runs SeqUpload.UploadLevel to the server.</summary>
    public static void UploadLevel(string folder, string server)
    {
        Directory.CreateDirectory(folder);
        var seq = Path.Combine(folder, "level.seq");
        var seb = Path.Combine(folder, "level.seb");
        File.WriteAllText(seq, "2.00 OBSTACLE SQUARE 1\n3.00 OBSTACLE CIRCLE 2\n");
        File.WriteAllText(seb, "4.00 OBSTACLE TRIANGLE_UP\n");
        // The coroutine runs on a fresh SeqUpload component. The two frames below advance it.
        Build.Make<SeqUpload>("Upload").StartCoroutine(SeqUpload.UploadLevel(seq, seb, server));
        Host.Frame();
        Host.Frame();
    }


    static RectTransform Rect(string name, Transform parent, Vector2 size, Vector2 position)
    {
        // The object is created with a RectTransform, so the cast holds.
        var rect = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
        rect.SetParent(parent, false);
        rect.sizeDelta = size;
        // The position is set after parenting, in world space.
        rect.position = position;
        return rect;
    }

    static DraggableObject Prefab(string name) => Host.Prefab(name).AddComponent<DraggableObject>();
}
