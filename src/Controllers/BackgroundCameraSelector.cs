/*
 * Turns on one randomly chosen background camera and starts the "exigence" music through the
 * GameManager's sound manager.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class BackgroundCameraSelector : MonoBehaviour
    {
        public List<GameObject> Cameras;

        public void InitCamera(GameManager gameManager)
        {
            foreach (var camera in Cameras)
            {
                camera.SetActive(false);
            }
            // Integer Random.Range excludes its upper bound, so each index from 0 to Count-1 can
            // be picked; an empty list throws here.
            var randomCamera = Cameras[Random.Range(0, Cameras.Count)];
            randomCamera.SetActive(true);
            randomCamera.AddComponent<AudioSource>();// hack for disable missing audio source
            gameManager.SoundManager.PlayMusic("exigence", true);
        }
    }
}
