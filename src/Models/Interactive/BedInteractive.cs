/*
 * A bed that can be damaged, carried and used. Use opens the sleep panel loaded from Resources.
 * Start fixes strength at 250, replacing any inspector value, and records it as the maximum. Grab
 * parents the bed to the player's drop spot with a kinematic body, and Place restores the saved
 * parent. Hit subtracts item damage and, at zero or below, asks WorldObjectsCreator to remove the
 * bed.
 */
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
    public class BedInteractive : MonoBehaviour, IDestructibleThing, IBaseInteractive, IMoveable
    {
        public bool OneTimeUse { get; set; }
        public float StrengthPoints;

        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }

        private float _maxHp;
        private GameManager _gameManager;
        private GameObject _panelPrefab;
        private Transform _oldParentTransform;

        /// <summary>
        /// True only between Grab and Place; IsUsing reports it.
        /// </summary>
        private bool _isUsing;

        private void Awake()
        {
            MainGameObject = gameObject;
        }

        private void Start()
        {
            _gameManager = FindObjectOfType<GameManager>();

            // Overrides whatever StrengthPoints was set to before Start.
            StrengthPoints = 250f;

            _maxHp = StrengthPoints;
        }

        private void Update()
        {
           
        }

        public bool Use(PlayerViewController pvc = null)
        {
            // The panel prefab is loaded on the first Use and cached for later ones.
            if (_panelPrefab == null)
            {
                _panelPrefab = Resources.Load<GameObject>("Prefabs/UI/SleepInBedPanel");
            }

            // Needs Start to have run, since _gameManager is set there; Use always returns true.
            var panel = _gameManager.DisplayManager.ShowView(_panelPrefab);
            panel.Init(_gameManager);

            return true;
        }

        public bool IsUsing()
        {
            return _isUsing;
        }

        public void Hit(ItemHolder item)
        {
            StrengthPoints -= item.Item.DamagePoints;

            // Uses <= 0, so a hit that brings strength to exactly zero also removes the bed.
            if (StrengthPoints <= 0)
            {
                SelfDestroy();
            }
        }

        public float GetHp()
        {
            return StrengthPoints;
        }

        public float GetMaxHp()
        {
            return _maxHp;
        }

        public bool Grab(PlayerViewController player)
        {
            _isUsing = true;
            // Place puts back this saved parent; a Place with no earlier Grab sets the parent to
            // the field's default, null.
            _oldParentTransform = transform.parent;
            transform.parent = player.DropObjectSpawnPlace.transform;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            // Kinematic so physics does not push the bed while it is carried.
            GetComponent<Rigidbody>().isKinematic = true;
            return true;
        }

        public bool Place()
        {
            _isUsing = false;
            transform.parent = _oldParentTransform;
            GetComponent<Rigidbody>().isKinematic = false;
            return true;
        }

        private void SelfDestroy()
        {
            _gameManager.WorldObjectsCreator.RemoveGroundPlacementObject(this);
        }
    }
}
