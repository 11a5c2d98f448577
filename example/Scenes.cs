using System.Collections.Generic;
using System.Collections;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.ScriptedScenes;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Models;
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
        /// <summary>
        /// Registers the build list. islandExtras, when given, runs after each island is built
        /// (tests add optional scene objects with it).
        /// </summary>
        public static void Register(System.Action islandExtras = null)
        {
            Engine.AddScene("Boot", BuildBoot);
            Engine.AddScene("MainMenuSceneNew", BuildMainMenu);
            Engine.AddScene("GameIntroScene", BuildIntro);
            foreach (string island in new[] { "HarborIsland", "SmallIsland", "LootIsland", "SkyWayIsland" })
            {
                Engine.AddScene(island, islandExtras == null ? (System.Action)BuildIsland : () => { BuildIsland(); islandExtras(); });
            }
        }

        /// <summary>
        /// The GameManager with its loader and title text, the NGUI root with its camera, the audio
        /// sources and the analytics object; all kept across scene loads.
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

            new GameObject("GAv3", typeof(GoogleAnalyticsV3), typeof(DontDestroyObject));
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

        /// <summary>
        /// The intro's CameraFadeControl, and its animation, whose events the host plays.
        /// </summary>
        public static void BuildIntro()
        {
            var intro = new GameObject("Intro");
            intro.AddComponent<CameraFadeControl>();
            intro.AddComponent<IntroAnimation>();
        }

        /// <summary>
        /// The player, the water, the fish spawner, the terrain and the sky that every island holds.
        /// </summary>
        public static void BuildIsland()
        {
            new GameObject("Terrain").AddComponent<Terrain>();
            Child(new GameObject("Sky", typeof(TOD_Sky)), "SkyCamera", typeof(Camera));
            var water = new GameObject("Water").AddComponent<WaterVolumeController>();
            water.WaterMeshHiQuality = Child(water.gameObject, "WaterMeshHiQuality", typeof(MeshRenderer), typeof(RenderQueueWaterEditor)).GetComponent<MeshRenderer>();
            new GameObject("FishSpawnController").AddComponent<FishSpawnController>().FishPrefab =
                Resources.Load<GameObject>("Prefabs/World/Fish");

            var player = new GameObject("Player");
            player.AddComponent<CharacterController>();
            player.AddComponent<AudioSource>();
            var pvc = player.AddComponent<PlayerViewController>();
            pvc.BulletHitControllerPrefab = Resources.Load<GameObject>("Prefabs/Player/BulletHitController");
            pvc.OpponentPrefab = Resources.Load<GameObject>("Prefabs/Player/Opponent");
            var cameraPivot = Child(player, "CameraPivot");
            cameraPivot.tag = "MainCamera";
            cameraPivot.AddComponent<Camera>();
            var head = cameraPivot.AddComponent<PlayerHeadObject>();
            head.Player = pvc;
            var dummyHead = Child(cameraPivot, "DummyHead", typeof(BoxCollider)).AddComponent<DummyPlayerHeadObject>();
            dummyHead.PlayerRealHead = head;
            head.DummyHeadObj = dummyHead.gameObject;
            player.AddComponent<FpsControlsNew>().CameraPivot = cameraPivot.transform;
            pvc.HandWeaponContactPoint = Child(cameraPivot, "HandWeaponContactPoint", typeof(BoxCollider), typeof(WeaponInteractionPoint)).GetComponent<BoxCollider>();
            pvc.FishingRodPlacer = Child(cameraPivot, "FishingRodPlacer", typeof(FishingRodController), typeof(Animator));
            var hands = Child(cameraPivot, "Hands");
            var attack = player.AddComponent<PlayerAttackController>();
            attack.HandsWithMelee = Child(hands, "HandsWithMelee", typeof(Animator));
            attack.HandsWithRifle = Child(hands, "HandsWithRifle", typeof(Animator), typeof(AnimationEventResender));
            attack.HandsWithPistol = Child(hands, "HandsWithPistol", typeof(Animator), typeof(AnimationEventResender));
            attack.HandsWithRifle.GetComponent<AnimationEventResender>().Pvc = pvc;
            attack.HandsWithPistol.GetComponent<AnimationEventResender>().Pvc = pvc;
            pvc.HandsAnimator = attack.HandsWithMelee.GetComponent<Animator>();
            player.AddComponent<PlayerConstructionController>();
        }

        private static GameObject Child(GameObject parent, string name, params System.Type[] components)
        {
            var child = new GameObject(name, components);
            child.transform.SetParent(parent.transform, false);
            return child;
        }
    }
}
