using UnityEngine;

public class WaveformGenerator : MonoBehaviour
{
    public AudioSource musicPlayer;

    /// <summary>
    /// Seconds of the song shown across the visible strip, whose 1000 units hold one column each
    /// (SoundWaveform's paddingLength).
    /// </summary>
    public float displayedDuration = 10f;

    /// <summary>
    /// The loudest sample (0 to 1) of each column, left to right.
    /// </summary>
    public float[] peaks;

    public void GenerateWaveform()
    {
        var clip = musicPlayer.clip;
        var samples = new float[clip.samples * clip.channels];
        clip.GetData(samples, 0);

        peaks = new float[(int)Mathf.Max(1, 1000 / displayedDuration * clip.length)];
        for (int i = 0; i < samples.Length; i++)
        {
            var column = (int)((long)i * peaks.Length / samples.Length);
            peaks[column] = Mathf.Max(peaks[column], Mathf.Abs(samples[i]));
        }
    }
}
