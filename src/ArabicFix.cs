/*
 * Mirrors left-anchored UI text to the matching right anchor when the current localization reads
 * right to left. This is done once, in Start.
 */
using UnityEngine;
using I2.Loc;
using UnityEngine.UI;

public class ArabicFix : MonoBehaviour
{
        public Text[] targets;

        void Start()
        {

                foreach (Text t in targets)
                {
                        // Only the upper, middle and lower left anchors are checked. Centered or
                        // right-aligned text is left untouched. For left-to-right languages, each
                        // assignment keeps the anchor it already had.
                        if (t.alignment == TextAnchor.UpperLeft)
                        {
                                t.alignment = LocalizationManager.IsRight2Left ? TextAnchor.UpperRight : TextAnchor.UpperLeft;
                        }
                        else if (t.alignment == TextAnchor.MiddleLeft)
                        {
                                t.alignment = LocalizationManager.IsRight2Left ? TextAnchor.MiddleRight : TextAnchor.MiddleLeft;
                        }
                        else if (t.alignment == TextAnchor.LowerLeft)
                        {
                                t.alignment = LocalizationManager.IsRight2Left ? TextAnchor.LowerRight : TextAnchor.LowerLeft;
                        }

                }
        }
}
