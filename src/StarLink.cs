/*
 * Draws a link between two cells of a 7 by 3 star grid as a filled UI image. SetPosition anchors
 * the image at the first cell's center, then rotates and stretches it toward the second using the
 * cached container rect. StartLink starts Animate at most once per instance: the image fills in,
 * drains over minTime, and the object is then destroyed. SetMulti instead shows a fully filled
 * double link.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class StarLink : MonoBehaviour
{

        public CanvasGroup group;

        public Animator anim;

        public float minTime = .4f;

        public RectTransform rect;

        public Image image;

        public Color baseColor, comboColor, multiColor;

        public bool isMulti;

        public float goalTime;

        bool started;

        public static Rect R
        {
                get
                {
                        // A zero width means the container was not yet read or not yet laid out,
                        // so the read is retried on the next access.
                        if (r.width == 0)
                        {
                                r = GameUtilities.starsContainer.GetComponent<RectTransform>().rect;
                        }

                        return r;
                }
                set
                {
                }
        }

        static float yFactor = 0;
        /// <summary>
        /// Cell width over cell height, halved, on a 7 by 3 grid: 700 by 300 gives 100 / 100 / 2 =
        /// 0.5. Zero, or NaN from a container not yet sized, means not yet computed.
        /// </summary>
        public static float YFactor
        {
                get
                {
                        if (yFactor == 0 || float.IsNaN(yFactor))
                        {
                                r = GameUtilities.starsContainer.GetComponent<RectTransform>().rect;
                                yFactor = (r.width / 7) / (r.height / 3) / 2;

                        }

                        return yFactor;
                }
        }

        public IEnumerator SetMulti()
        {
                group.alpha = 0;

                SetMultiColor();

                // Speed is inversely proportional to starOffset: an offset of 1 plays at double
                // speed.
                anim.speed = 2.0f / GameUtilities.starOffset;
                anim.Play("LinkDouble");

                rect.sizeDelta = new Vector2(rect.sizeDelta.x, 30);
                image.fillAmount = 1;
                yield return null;

                group.alpha = 1;


        }

        public void StartLink(float time)
        {
                if (started) return;
                started = true;

                // A negative sum is clamped to zero, and both waits are then zero. For example,
                // goalTime 0.2 with time -0.5 skips the fill loop and jumps straight to full fill.
                float goal = goalTime + time;

                StartCoroutine(Animate(goal < 0 ? 0 : goal, 0));
        }

        public void Kill()
        {
                try
                {
                        if (gameObject != null) Destroy(gameObject);
                }
                catch
                {

                }
        }


        static Rect r;

        public void SetPosition(Vector2 star, Vector2 nextStar)
        {
                // Rows are flipped so that data row 0 lands on the top row, since y 0 becomes 2.
                SetPosition((int)star.x, 2 - (int)star.y, (int)nextStar.x, 2 - (int)nextStar.y);
        }

        public void SetPosition(int x, int y, int x2, int y2)
        {

                // Normalized cell center: cell (3,1) gives (0.5, 0.5).
                Vector2 v = new Vector2((x + .5f) / 7, ((y) / 3f + .5f / 3f));

                rect.anchorMin = v;
                rect.anchorMax = v;


                // Offset in container units: in a 700 by 300 container, going from (0,0) to (1,1)
                // gives (100,100), an angle of 45 degrees and a length of about 141.
                Vector2 v2 = new Vector2((x2 - x) * R.width / 7, (y2 - y) * R.height / 3);

                float angle = Mathf.Atan2(v2.y, v2.x) * Mathf.Rad2Deg;
                float size = v2.magnitude;

                rect.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
                rect.sizeDelta = new Vector2(size, 15);
        }

        private bool destroying;
        public IEnumerator Animate(float time = 1, float waitTime = .5f)
        {
                yield return new WaitForSeconds(waitTime);


                for (float f = 0; f < time; f += Time.deltaTime)
                {
                        float t = f / time;
                        // Smootherstep eases the fill in and out; halfway through, t is still 0.5.
                        t = t * t * t * (t * (6f * t - 15f) + 10);

                        image.fillAmount = t;
                        yield return null;
                }
                image.fillAmount = 1;
                // Flipping fillOrigin makes the second pass drain from the end opposite to where
                // the fill started.
                image.fillOrigin = 1;

                time = minTime;


                for (float f = 0; f < time; f += Time.deltaTime)
                {
                        float t = f / time;
                        t = t * t * t * (t * (6f * t - 15f) + 10);

                        image.fillAmount = 1.0f - t;
                        yield return null;
                }


                image.fillAmount = 0;

                if (gameObject != null) Destroy(gameObject);
        }

        public void SetColorCombo()
        {
                image.color = comboColor;
        }
        public void SetColorNormal()
        {
                image.color = isMulti ? multiColor : baseColor;
        }
        public void SetMultiColor()
        {
                isMulti = true;
                image.color = multiColor;
        }

        public void ComboMessage(bool comboActive)
        {
                if (comboActive)
                        SetColorCombo();
                else
                        SetColorNormal();
        }
}
