using System.Collections;
using System.Text;
using UnityEngine;

public static class Extensions
{
    /// <summary>
    /// Moves alpha to 1 (fadeIn) or 0 over duration, in unscaled time when unscaled is set.
    /// </summary>
    public static IEnumerator Fade(this CanvasGroup group, float duration, bool fadeIn, bool unscaled)
    {
        float start = group.alpha;
        float end = fadeIn ? 1f : 0f;
        for (float t = 0; t < duration; t += unscaled ? Time.unscaledDeltaTime : Time.deltaTime)
        {
            group.alpha = Mathf.Lerp(start, end, t / duration);
            yield return null;
        }
        group.alpha = end;
    }

    /// <summary>
    /// A random element, or null for an empty array.
    /// </summary>
    public static T RandomElement<T>(this T[] array) where T : class
    {
        return array.Length == 0 ? null : array[Random.Range(0, array.Length)];
    }

    /// <summary>
    /// A random vector between min and max: one random factor for all axes when uniform, one per
    /// axis otherwise.
    /// </summary>
    public static Vector3 RandomizeWith(this Vector3 min, Vector3 max, bool uniform)
    {
        float x = Random.Range(0f, 1f);
        float y = uniform ? x : Random.Range(0f, 1f);
        float z = uniform ? x : Random.Range(0f, 1f);
        return new Vector3(Mathf.Lerp(min.x, max.x, x), Mathf.Lerp(min.y, max.y, y), Mathf.Lerp(min.z, max.z, z));
    }

    /// <summary>
    /// The text's UTF-8 bytes xor the key's bytes repeated, as lowercase hex.
    /// </summary>
    public static string XorWith(this string text, string key)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(text);
        byte[] keyBytes = Encoding.UTF8.GetBytes(key);
        StringBuilder hex = new StringBuilder();
        for (int i = 0; i < bytes.Length; i++)
            hex.Append((bytes[i] ^ keyBytes[i % keyBytes.Length]).ToString("x2"));
        return hex.ToString();
    }
}
