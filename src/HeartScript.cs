/*
 * Shows one heart as full or empty by swapping the sprite of the Image on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeartScript : MonoBehaviour
{

    public Sprite emptyHeart;
    public Sprite fullHeart;

    private Image img;

    private Image Img
    {
        get
        {
            if (img == null)
            {
                img = GetComponent<Image>();
            }
            return img;
        }
    }

    private bool status = true;

    public bool Status
    {
        get
        {
            return status;
        }
        set
        {
            // Status starts true and the sprite only changes when the value changes, so a first
            // assignment of true keeps the sprite set in the editor.
            if (status != value)
            {
                status = value;
                Img.sprite = !value ? emptyHeart : fullHeart;
            }
        }
    }
}
