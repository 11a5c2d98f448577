/*
 * Runs a scripted scene around a full-screen quad. Awake stops the music, makes the quad fully
 * opaque and hides the engine fire. Other scene code then calls the public methods in story order:
 * fade in with the engine loop, engine failure sound, fire, fade out with a caption, and finally a
 * new game. Nothing here enforces that order. Both fades run through one alpha coroutine on the
 * quad's material.
 */
using UnityEngine;
using System.Collections;

namespace Assets.Scripts.Controllers.ScriptedScenes
{
    public class CameraFadeControl : MonoBehaviour
    {
        public Renderer FadeQuadRenderer;

        public GameObject EngineFire;

        private GameManager _gameManager;

        private void Awake()
        {
            // A GameManager must already exist in the scene, because every public method reaches
            // it through this field.
            _gameManager = UnityEngine.Object.FindObjectOfType<GameManager>();
            _gameManager.SoundManager.StopMusic();
            // Only the alpha is forced to 1, so the quad keeps its tint while it covers the view
            // from the first frame.
            Material quadMaterial = FadeQuadRenderer.material;
            quadMaterial.color = new Color(
                                    quadMaterial.color.r,
                                    quadMaterial.color.g,
                                    quadMaterial.color.b,
                                    1);
            EngineFire.SetActive(false);
        }

        public void StartFadeIn()
        {
            // The quad clears from opaque over 3.5 s while the engine loop rises from silence to
            // full volume over its own 0.5 s fade.
            StartCoroutine(ChangeAlpha(3.5f, 1, 0));
            _gameManager.SoundManager.PlayAtmosphere("airplane_engine_work", 0.5f, 1, true);
        }

        public void StartFadeOut()
        {
            StartCoroutine(ChangeAlpha(4f, 0, 1));
            // The quad turns opaque after 4 s. The caption fades in over 3 s, holds for 4 s and
            // fades out over 2 s, so it is gone about 9 s after this call.
            _gameManager.FullScreenText.ShowText("OCEAN IS HOME", 3f, 4f, 2f);
        }

        private IEnumerator ChangeAlpha(float time, float from, float to)
        {
            Material mat = FadeQuadRenderer.material;
            float timeChange = 0;
            // The loop exits as soon as elapsed time reaches `time`, and the target alpha is then
            // written.
            while (timeChange < time)
            {
                // The alpha is rebuilt from the current RGB each frame. For example, a fade in
                // (time 3.5, from 1 to 0) at 1.75 s elapsed gives Lerp(1, 0, 0.5) = 0.5. A time of
                // 0 skips the loop entirely.
                mat.color = new Color(
                        mat.color.r,
                        mat.color.g,
                        mat.color.b,
                        Mathf.Lerp(from, to, timeChange/time));
                timeChange += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
            mat.color = new Color(mat.color.r, mat.color.g, mat.color.b, to);
            yield break;
        }

        public void StartEngineFailureSounds()
        {
            // The engine loop is cut at once and replaced by the crash sound, which plays a single
            // time at volume 1 with no fade.
            _gameManager.SoundManager.StopAtmosphere(0);
            _gameManager.SoundManager.PlayAtmosphere("airplane_crash", 0, 1, false);
        }

        public void StartEngineFire()
        {
            EngineFire.SetActive(true);
        }

        public void StartNewGame()
        {
            // The loader screen is shown before the load starts, so it covers the load.
            _gameManager.LoaderScreen.Show();
            _gameManager.SaveLoadManager.SetCurrentSaveSlot(-1);
            _gameManager.SaveLoadManager.LoadProgress(-1, string.Empty);
        }
    }
}
