using UnityEngine;

public class PlaneTransform : MonoBehaviour
{
    public float[] derivative = new float[10];

    /// <summary>
    /// Heights of the side's eleven points across it, the first at 0; ProcessValues writes them.
    /// </summary>
    public float[] heights = new float[11];

    /// <summary>
    /// Eleven values are first reduced to the ten slopes between them; the slopes are then summed
    /// into the heights.
    /// </summary>
    public void ProcessValues()
    {
        if (derivative.Length == 11)
        {
            float[] slopes = new float[10];
            for (int i = 0; i < 10; i++)
                slopes[i] = derivative[i + 1] - derivative[i];
            derivative = slopes;
        }
        for (int i = 0; i < 10; i++)
            heights[i + 1] = heights[i] + derivative[i];
    }
}
