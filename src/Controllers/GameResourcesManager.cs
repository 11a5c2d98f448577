/*
 * Loads prefabs from Resources by path. It logs an error and returns null when a path does not
 * resolve. The three methods differ in what they return: the loaded prefab itself, a new instance,
 * or an NGUI child under a given parent. Init only stores the GameManager.
 */
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class GameResourcesManager : MonoBehaviour
    {
        private GameManager _gameManager;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        public GameObject Instantiate(string pathToPrefab)
        {
            var prefab = Resources.Load<GameObject>(pathToPrefab);
            if (prefab == null)
            {
                Debug.LogError(pathToPrefab +" not exist");
                return null;
            }

            // Calls the generic Object.Instantiate overload, not this string-based method, so
            // there is no recursion.
            return Instantiate<GameObject>(prefab);
        }

        public GameObject LoadPrefab(string pathToPrefab)
        {
            var prefab = Resources.Load<GameObject>(pathToPrefab);
            if (prefab == null)
            {
                Debug.LogError(pathToPrefab + " not exist");
                return null;
            }
            return prefab;
        }

        public GameObject AddChild(GameObject parent, string pathToPrefab)
        {
            var prefab = Resources.Load<GameObject>(pathToPrefab);
            if (prefab == null)
            {
                Debug.LogError(pathToPrefab + " not exist");
                return null;
            }

            return NGUITools.AddChild(parent, prefab);
        }
    }
}
