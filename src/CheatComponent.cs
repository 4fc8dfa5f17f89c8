/*
 * Toggles a hidden unlock-all flag on a double tap, and shows or hides a set of objects to match
 * it.
 */
using UnityEngine;

public class CheatComponent : MonoBehaviour
{
        float lastCheatTap;
        public bool unlockAll;

        public GameObject[] objectToEnable;

        void Start()
        {
                RefreshObjects();
        }

        public void CheatTap()
        {

                // Two taps within half a second of unscaled time toggle the flag. Clearing the
                // stamp afterwards makes a third quick tap start a new pair.
                if (lastCheatTap > Time.unscaledTime - .5f)
                {

                        unlockAll = !unlockAll;

                        RefreshObjects();
                        lastCheatTap = 0;
                }
                else
                        lastCheatTap = Time.unscaledTime;
        }

        public void RefreshObjects()
        {
                foreach (var item in objectToEnable)
                {
                        item.SetActive(unlockAll);
                }
        }


}
