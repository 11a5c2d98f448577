using System.Collections;
using Assets.Scripts.Controllers.ScriptedScenes;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The host's part of the intro scene: its animation clip, whose events call
    /// CameraFadeControl's methods in their order and at their times.
    /// </summary>
    public class IntroAnimation : MonoBehaviour
    {
        private IEnumerator Start()
        {
            var fade = GetComponent<CameraFadeControl>();
            fade.StartFadeIn();
            yield return new WaitForSeconds(4f);
            fade.StartEngineFailureSounds();
            yield return new WaitForSeconds(1f);
            fade.StartEngineFire();
            yield return new WaitForSeconds(1f);
            fade.StartFadeOut();
            yield return new WaitForSeconds(9f);
            fade.StartNewGame();
        }
    }
}
