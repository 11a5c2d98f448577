// Replacement for the Forge networking library (BeardedManStudios.Network.Unity): MainThreadManager,
// the behaviour that runs queued actions on the Unity main thread, in its Update, in the order they
// were queued. Run may be called from any thread; the network threads hand every callback over here.
using System;
using System.Collections.Concurrent;
using UnityEngine;

namespace BeardedManStudios.Network.Unity
{
    public class MainThreadManager : MonoBehaviour
    {
        private static readonly ConcurrentQueue<Action> _actions = new ConcurrentQueue<Action>();
        private static MainThreadManager _instance;

        /// <summary>Queues the action for the next Update of the main-thread pump.</summary>
        public static void Run(Action action)
        {
            if (action != null)
            {
                _actions.Enqueue(action);
            }
        }

        /// <summary>
        /// Makes sure a pump is live (kept through scene loads); called on the main thread by
        /// Networking.Host and Networking.Connect. Actions queued for a pump that was ended (the
        /// engine shut down) belong to the old run and are dropped.
        /// </summary>
        internal static void Create()
        {
            if (_instance != null)
            {
                return;
            }
            while (_actions.TryDequeue(out Action _))
            {
            }
            var go = new GameObject("MainThreadManager");
            _instance = go.AddComponent<MainThreadManager>();
            DontDestroyOnLoad(go);
        }

        private void Update()
        {
            // Only what is queued now: actions queued by these ones run next frame.
            int count = _actions.Count;
            for (int i = 0; i < count && _actions.TryDequeue(out Action action); i++)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, this);
                }
            }
        }

        private void OnDestroy()
        {
            if (ReferenceEquals(_instance, this))
            {
                _instance = null;
            }
        }
    }
}
