using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.UI;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The host's scene list, in build order, and what each scene holds: only the objects that the
    /// game's code says a scene must contain. Serialized fields left null get blank objects when
    /// the scene is built, as a loaded scene would hold them.
    /// </summary>
    public static class Scenes
    {
        public static void Register()
        {
            Engine.AddScene("Boot", BuildBoot);
            Engine.AddScene("MainMenuSceneNew", BuildMainMenu);
        }

        /// <summary>
        /// The GameManager with its loader and title text, the NGUI root with its camera, and the
        /// audio sources; all kept across scene loads.
        /// </summary>
        public static void BuildBoot()
        {
            var gameManagerObject = new GameObject("GameManager");
            var gameManager = gameManagerObject.AddComponent<GameManager>();
            gameManagerObject.AddComponent<DontDestroyObject>();
            gameManager.LoaderScreen = Child(gameManagerObject, "LoaderScreen").AddComponent<LoaderScreen>();
            gameManager.LoaderScreen.BackgroundTextures = new List<Texture>();
            gameManager.FullScreenText = Child(gameManagerObject, "FullScreenText").AddComponent<FullScreenTextController>();

            var uiRoot = new GameObject("UI Root");
            uiRoot.AddComponent<UIRoot>();
            uiRoot.AddComponent<DontDestroyObject>();
            Child(uiRoot, "Camera").AddComponent<UICamera>();

            var audioSources = new GameObject("AudioSourcesManager");
            audioSources.AddComponent<AudioSourcesManager>();
            audioSources.AddComponent<DontDestroyObject>();
        }

        /// <summary>
        /// "ViewCameras", whose BackgroundCameraSelector picks one of its cameras.
        /// </summary>
        public static void BuildMainMenu()
        {
            var viewCameras = new GameObject("ViewCameras");
            var selector = viewCameras.AddComponent<BackgroundCameraSelector>();
            selector.Cameras = new List<GameObject> { Child(viewCameras, "ViewCamera") };
            selector.Cameras[0].AddComponent<Camera>();
        }

        private static GameObject Child(GameObject parent, string name)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            return child;
        }
    }
}
