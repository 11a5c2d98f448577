/*
 * Opens NGUI views under the interface camera, records every opened view and keeps the player's
 * movement lock in line with them. ShowView instantiates and records a view. Update re-evaluates
 * the lock each frame and calls the player only when it changes. CanShow and
 * IsOpenedLockMovementViews let callers query the recorded views. Init must run first, since it
 * sets the camera and the list the others use.
 */
using System.Collections.Generic;
using Assets.Scripts.Models;
using Assets.Scripts.UI;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class DisplayManager : MonoBehaviour
    {
        private GameManager _gameManager;

        /// <summary>
        /// Views are added on show and never removed here; destroyed ones compare equal to null and
        /// every loop skips them.
        /// </summary>
        private List<UIView> _openedViews;
        private bool _playerViewLocked;

        public UIRoot UIRoot { get; private set; }
        public UICamera InterfaceCamera { get; private set; }

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;

            UIRoot = UIRoot.list[0];
            InterfaceCamera = UIRoot.gameObject.GetComponentInChildren<UICamera>();

            _openedViews = new List<UIView>();
            _playerViewLocked = false;
        }

        public UIView ShowView(GameObject viewPrefab, GameObject placer = null)
        {
            var newViewObject = NGUITools.AddChild(placer == null ? InterfaceCamera.gameObject : placer, viewPrefab).GetComponent<UIView>();
            _openedViews.Add(newViewObject);
            return newViewObject;
        }

        public UIView ShowView(string viewPrefab, GameObject placer = null)
        {

            var viewPrefabLoaded = _gameManager.ResourcesManager.LoadPrefab(viewPrefab);
            var newViewObject = NGUITools.AddChild(placer == null ? InterfaceCamera.gameObject : placer, viewPrefabLoaded).GetComponent<UIView>();
            _openedViews.Add(newViewObject);
            return newViewObject;
        }

        private void Update()
        {
            var needLock = NeedToLockPlayerView();

            if (needLock != _playerViewLocked)
            {
                _playerViewLocked = needLock;
                LockPlayerView(needLock);
            }
        }

        private bool NeedToLockPlayerView()
        {
            foreach (var view in _openedViews)
            {
                if (view != null && view.LockMovement)
                {
                    // A non-hideable view with LockMovement holds the lock even while not showing;
                    // a hideable one holds it only while showing.
                    if (!view.Hideable || view.IsShowing)
                        return true;
                }
            }

            return false;
        }

        public bool CanShow(UIView view)
        {
            foreach (var v in _openedViews)
            {
                if (v != null && v.IsShowing)
                {
                    // A view is refused if any showing view claims the same single-occupancy side,
                    // so two LeftSideSingle views cannot be shown together.
                    if (v.LeftSideSingle && view.LeftSideSingle) return false;
                    if (v.RightSideSingle && view.RightSideSingle) return false;
                    if (v.CenterSideSingle && view.CenterSideSingle) return false;
                }
            }
            return true;
        }

        public bool IsOpenedLockMovementViews()
        {
            foreach (var v in _openedViews)
            {
                if (v != null && v.IsShowing && v.LockMovement)
                    return true;
            }
            return false;
        }

        private void LockPlayerView(bool needLock)
        {
            _gameManager.Player.LockMovement(needLock);
        }
    }
}
