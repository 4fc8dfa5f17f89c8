/*
 * Base popup that turns its GameObject on and off, fading a CanvasGroup over 0.75 when one is
 * assigned and switching instantly when it is not.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupScript : MonoBehaviour 
{
	public Text titleText;
	public Text mainText;

	public CanvasGroup group;

    public void Show()
    {
	    gameObject.SetActive(true);
	    if (group != null)
	    {
		    // Starting from zero alpha keeps the popup from flashing fully visible before the fade
		    // begins.
		    group.alpha = 0;
		    FadeIn();
	    }
    }

    public void Hide()
    {
        if (group != null)
        {
            StartCoroutine(FadeOut());
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void InitText(string title, string text)
    {
        if (titleText != null)
        {
            titleText.text = title;
        }
        if (text != null)
        {
            mainText.text = text;
        }
    }

    public void Destroy()
    {
        Destroy (gameObject);
    }

    public void FadeIn()
    {
        if (group != null)
        {
            StartCoroutine(group.Fade(0.75f, true, true));
        }
    }

    /// <summary>
    /// The object is deactivated only after the fade-out finishes and one more frame has passed.
    /// </summary>
    public IEnumerator FadeOut()
    {
        if (group != null)
        {
            yield return StartCoroutine(group.Fade(0.75f, false, true));
        }
        yield return  null;
        gameObject.SetActive(false);
    }
}
