/*
 * Shows a score-grade image at a star's position and destroys it after two seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class StarText : MonoBehaviour
{
    public RectTransform rect;

    public void Init(ScoreGrade grade, StarScript star)
    {
        transform.SetParent(star.transform, false);
        // Parenting to the star first places the image there, and reparenting with the world
        // position kept leaves it in place inside starsContainer.
        transform.SetParent(GameUtilities.starsContainer.transform, true);
        GetComponent<Image>().sprite = GameUtilities.engine.scoreGrade[(int)grade];
        StartCoroutine(Destroy());
    }

    private IEnumerator Destroy()
    {
        yield return new WaitForSeconds(2.0f);
        Destroy(this.gameObject);
        yield return null;
    }
}
