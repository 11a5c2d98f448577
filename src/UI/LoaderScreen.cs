/*
 * Full-screen loading overlay. Show picks a random background texture and enables it, along with
 * the collider that catches input and the loading content. After a new level loads, the content
 * hides at once and the background fades out over about three seconds, after which IsEnabled turns
 * false. Initialize sets the hidden state at startup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class LoaderScreen : MonoBehaviour
    {
        public UITexture LoaderBackground;
        public BoxCollider LoaderBackgroundCollider;
        public GameObject LoaderContent;
        public List<Texture> BackgroundTextures;
         
        public bool IsEnabled { get; private set; }

        public void Initialize()
        {
            LoaderBackground.enabled = false;
            LoaderContent.SetActive(false);
            IsEnabled = false;
        }

        public void Show()
        {
            // With an empty list, the previous texture stays.
            if (BackgroundTextures.Count > 0)
            {
                // Random.Range with int arguments excludes the maximum, so any index from 0 to
                // Count-1 can come up.
                LoaderBackground.mainTexture = BackgroundTextures[Random.Range(0, BackgroundTextures.Count)];
            }

            LoaderBackground.enabled = true;
            LoaderBackgroundCollider.enabled = true;
            LoaderContent.SetActive(true);
            IsEnabled = true;
        }

        /// <summary>
        /// Unity sends this message after a scene finishes loading.
        /// </summary>
        private void OnLevelWasLoaded(int level)
        {
            StartCoroutine(FadeBackground());
            LoaderContent.SetActive(false);
        }

        private IEnumerator FadeBackground()
        {
            // The background stays opaque for one second, then alpha falls linearly from 1 to 0
            // over 2 seconds. Example: 0.5 s into the fade, alpha is 1.5/2 = 0.75.
            yield return new WaitForSeconds(1f);
            float fadeTimeMax = 2f;
            float fadeTime = fadeTimeMax;

            while (fadeTime > 0f)
            {
                LoaderBackground.color = new Color(LoaderBackground.color.r, LoaderBackground.color.g, LoaderBackground.color.b, fadeTime/fadeTimeMax);
                yield return new WaitForEndOfFrame();
                fadeTime -= Time.deltaTime;
            }

            LoaderBackground.enabled = false;
            LoaderBackgroundCollider.enabled = false;
            // Alpha goes back to 1 so the next Show starts fully opaque.
            LoaderBackground.color = new Color(LoaderBackground.color.r, LoaderBackground.color.g, LoaderBackground.color.b, 1f);
            IsEnabled = false;
        }
    }
}
