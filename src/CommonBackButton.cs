/*
 * Registers a close handler with the shared back-button list while this object is enabled, and
 * removes it on disable.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommonBackButton : MonoBehaviour
{
        public Button baseButton;

        public void OnEnable()
        {
                GlobalScript.Instance.backButton.Add(Close);
        }

        /// <summary>
        /// Reports whether the back press was handled. An active object clicks its linked button,
        /// or hides itself if there is none. An inactive object returns false.
        /// </summary>
        public bool Close()
        {
                if (gameObject.activeInHierarchy)
                {
                        if (baseButton != null)
                                baseButton.onClick.Invoke();
                        else
                                gameObject.SetActive(false);

                        return true;
                }

                return false;
        }

        public void OnDisable()
        {
                GlobalScript.Instance.backButton.Remove(Close);

        }


}
