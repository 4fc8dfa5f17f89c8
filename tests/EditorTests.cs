/*
 * Drives the level editor scene through EditorScene helpers and Host frames. It covers four
 * things: placing and removing obstacles by click, converting between song time, x position and
 * vertical zones, play mode moving the scrollbar, and uploading a level to a local GameServer.
 * Each test begins with Host.Reset because scene state is shared statically across tests.
 */
using System;
using System.IO;
using System.Linq;
using Servers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EditorTests
{
    [Fact]
    public void ClickPlacesTheSelectedObstacleAndALongPressRemovesIt()
    {
        Host.Reset();
        // The editor is built for an 8 s song; the later numbers follow from that length, such as
        // 2 s of play giving 0.25 on the scrollbar.
        var editor = EditorScene.Editor(8f);
        var ui = editor.GetComponent<SoundWaveform>().ui;
        ui.obstacleType = ObstacleType.CIRCLE;
        ui.circleSize = 2;
        // A 0.1 s press counts as a click and returns the placed obstacle.
        var circle = EditorScene.Click(editor, 0.1f, new Vector2(550, 620)).GetComponent<DraggableObject>();
        // The name is the prefab's plus the "(Clone)" suffix that Unity's Instantiate adds, so the
        // type and size picked in the UI chose the prefab.
        Assert.Equal("Circle 2(Clone)", circle.name);
        Assert.Equal((EventType.OBSTACLE, ObstacleType.CIRCLE, 2), (circle.eventObj.type, circle.eventObj.obstacleType, circle.eventObj.size));
        // At x 550 the circle is 100 from the skate's x 450, outside the 25 snap range, so it
        // keeps the clicked position.
        Assert.Equal(new Vector3(550, 620, 0), circle.transform.position);
        Assert.True(circle.gameObject.activeSelf);

        // Within 25 of the skate (x 450) it snaps to it.
        ui.obstacleType = ObstacleType.SQUARE;
        Assert.Equal(450, EditorScene.Click(editor, 0.1f, new Vector2(430, 540)).transform.position.x);

        // Two touches place one each; a triangle just below the centre line (y 540) stays up, one above turns down.
        ui.obstacleType = ObstacleType.TRIANGLE_UP;
        // Click returns the object from the last touch, so this is the triangle at y 700, above
        // the centre line.
        var down = EditorScene.Click(editor, 0.1f, new Vector2(650, 537), new Vector2(750, 700)).GetComponent<DraggableObject>();
        var zone = ui.SEQZone.transform;
        // The zone's children come in placement order: circle 0, square 1, the triangle at y 537
        // is child 2, and the one at y 700 is child 3.
        Assert.Equal(ObstacleType.TRIANGLE_UP, zone.GetChild(2).GetComponent<DraggableObject>().eventObj.obstacleType);
        Assert.Equal(ObstacleType.TRIANGLE_DOWN, down.eventObj.obstacleType);

        // A half-second press returns null, and the zone still holds the four obstacles placed
        // above.
        Assert.True(EditorScene.Click(editor, 0.5f, new Vector2(850, 540)) == null);
        Assert.Equal(4, zone.childCount);
    }

    [Fact]
    public void TimePositionAndZoneConversions()
    {
        Host.Reset();
        var waveform = EditorScene.Editor(8f).GetComponent<SoundWaveform>();
        // The waveform strip is 1800 wide, and time 0 sits at x 250.
        Assert.Equal(1800, waveform.data.sizeDelta.x);
        Assert.Equal(250, waveform.getXPositionByTime(0), 3);
        // Converting a time to a position and back returns the same 3.7 s.
        Assert.Equal(3.7f, waveform.getTimeByPosition(waveform.getXPositionByTime(3.7f)), 3);
        // Bands of a tenth of the 400 high strip around its centre.
        Assert.Equal(new[] { -1, 1, 2, 3, 4, 5, -1 }, new[] { -210f, -150, -80, 0, 80, 150, 210 }.Select(waveform.nbZone));
        // Zone 2.5 at time 0 maps to 540, the centre line that the triangle placement relies on.
        Assert.Equal(540, waveform.zonePositionF(2.5f, 0), 3);
        // ratioPosition undoes zonePositionF at the same time, so zone 4 comes back.
        Assert.Equal(4, waveform.ratioPosition(waveform.zonePositionF(4, 10), 10), 3);

        // A loud part at 6.0 to 6.5 s lands in the columns its times give (100 a second), and the song's end in the last.
        var generator = waveform.waveformGenerator;
        // The clip holds 8000 samples a second, so indices 48000 to 51999 cover 6.0 to 6.5 s.
        var samples = new float[waveform.musicPlayer.clip.samples];
        Array.Fill(samples, 1f, 48000, 4000);
        samples[^1] = 0.5f;
        waveform.musicPlayer.clip.SetData(samples, 0);
        generator.GenerateWaveform();
        // At 100 columns a second, those samples fill columns 600 to 649 and no others.
        Assert.Equal(Enumerable.Range(600, 50), Enumerable.Range(0, generator.peaks.Length).Where(c => generator.peaks[c] == 1));
        Assert.Equal(0.5f, generator.peaks[^1]);
    }

    [Fact]
    public void PlayModeMovesTheScrollAndLeavingItLetsTheScrollSeek()
    {
        Host.Reset();
        var editor = EditorScene.Editor(8f);
        var waveform = editor.GetComponent<SoundWaveform>();
        // The first call enters play mode; the second call below leaves it.
        waveform.switchToPlayMode();
        Host.RunFor(2f);
        Assert.Equal(0.25f, editor.GetComponent<Scrollbar>().value, 2);
        Assert.False(editor.GetComponent<Scrollbar>().interactable);

        waveform.switchToPlayMode();
        waveform.ui.squareSizePanel.SetActive(true);
        // Half of the 8 s song is 4 s. The time still reads 4 after another second, so the player
        // is not advancing after leaving play mode.
        waveform.progressionBar.value = 0.5f;
        waveform.progressionBarChanged();
        Host.RunFor(1f);
        Assert.Equal(4f, waveform.musicPlayer.time, 3);
        Assert.False(waveform.ui.squareSizePanel.activeSelf);
    }

    [Fact]
    public void UploadLevelSendsBothFilesUnderOnePrefixAndLogsFailures()
    {
        Host.Reset();
        // A unique temp folder keeps the run's files apart, and it is deleted at the end.
        var folder = Path.Combine(Path.GetTempPath(), "editor-tests-" + Guid.NewGuid().ToString("N"));
        var server = GameServer.Start(Build.FreePort());
        server.UploadFolder = Path.Combine(folder, "uploads");
        EditorScene.UploadLevel(folder, server.Url);
        server.Stop();
        var names = Directory.GetFiles(server.UploadFolder).Select(Path.GetFileName).OrderBy(n => n).ToArray();
        // The upload names carry a four-character lowercase prefix before the level's file name.
        Assert.Matches("^[a-z0-9]{4}_level[.]seb$", names[0]);
        // After sorting there are exactly two files, the .seb and the .seq, sharing one prefix.
        Assert.Equal(new[] { names[0], names[0].Replace(".seb", ".seq") }, names);
        Assert.Equal(File.ReadAllText(Path.Combine(folder, "level.seq")), File.ReadAllText(Path.Combine(server.UploadFolder, names[1])));
        Assert.Equal(new[] { "Upload OK!", "Upload OK!" }, Debug.logs);

        Debug.logs.Clear();
        // The server is stopped by now, so this upload fails and logs one line starting with
        // "Error: ".
        Build.Make<SeqUpload>("Upload").StartCoroutine(SeqUpload.UploadFile(Path.Combine(folder, "level.seq"), "level.seq", server.Url));
        Host.Frame();
        Assert.StartsWith("Error: ", Debug.logs.Single());
        Directory.Delete(folder, true);
    }
}
