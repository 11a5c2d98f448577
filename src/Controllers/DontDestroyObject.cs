/*
 * Keeps the GameObject alive across scene loads, marking it in Awake.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class DontDestroyObject : MonoBehaviour
    {
        private void Awake()
        {
            DontDestroyOnLoad(transform.gameObject);
        }
    }
}
