/*
 * A powered device that lights up only while it is switched on and has power. Start builds its
 * hidden panel, wires the start/stop button, registers with ElectricityManager, and then sets
 * _isInitialized so Update begins calling UpdateWorkState every frame. IsTurnedOn is flipped by
 * the button, while IsHavePower is set from outside through its public setter. The manager is
 * asked to recount consumption only when the working state changes. PlusPowerLine steps the line
 * id around 0 to 1000 and notifies OnLineChangeAction.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Items;
using Assets.Scripts.UI.Electricity;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
    public class ElectricConsumerInteractive : MonoBehaviour, IDestructibleThing, IBaseInteractive, IMoveable
    {
        public GameObject LightGameObject;
        public GameObject ElectricConsumerPanelPrefab;
        /// <summary>
        /// A value of 0 here is replaced with 100 in Awake.
        /// </summary>
        public int PowerConsInWatts;
        public float StrengthPoints;

        private float _maxHp;
        public bool OneTimeUse { get; set; }
        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }

        /// <summary>
        /// Ranges over 0 to 1000 inclusive and wraps at both ends; Start sets it to 0, replacing
        /// any value given earlier.
        /// </summary>
        public int CurrentLineId { get; set; }
        public bool IsWorking { get; set; }
        public bool IsTurnedOn { get; set; }
        public bool IsHavePower { get; set; }

        /// <summary>
        /// Called with this consumer after every line change; when null, nobody is notified.
        /// </summary>
        public System.Action<ElectricConsumerInteractive> OnLineChangeAction;

        private GameManager _gameManager;
        private ElectricConsumerPanel _panel;
        private Transform _oldParentTransform;

        private bool _isUsing;
        /// <summary>
        /// Keeps Update idle until Start has built the panel and registered the device.
        /// </summary>
        private bool _isInitialized;

        private void Awake()
        {
            MainGameObject = gameObject;

            if (PowerConsInWatts == 0)
            {
                PowerConsInWatts = 100;
            }
        }

        private void Start()
        {
            _gameManager = FindObjectOfType<GameManager>();
            _panel = _gameManager.DisplayManager.ShowView(ElectricConsumerPanelPrefab) as ElectricConsumerPanel;
            _panel.Init(_gameManager);
            _panel.InitConsumer(this);
            _panel.Hide();
            UIEventListener.Get(_panel.StartStopButton).onClick += StartStopConsumer;

            LightGameObject.SetActive(false);
            _maxHp = StrengthPoints;
            CurrentLineId = 0;
            // Registered before _isInitialized is set, so the first UpdateWorkState already runs
            // against a manager that knows this device.
            _gameManager.ElectricityManager.AddConsumer(this);
            _isInitialized = true;
        }

        private void Update()
        {
            if (!_isInitialized)
            {
                return;
            }
            
            UpdateWorkState();
        }

        public void StartStopConsumer(GameObject go = null)
        {
            // Only the intent changes here; the next Update applies it through UpdateWorkState.
            IsTurnedOn = !IsTurnedOn;
            UpdateStartStopButton();
        }

        public void UpdateWorkState()
        {
            // For example, a device turned on without power stays dark; on the first frame where
            // IsHavePower is true it starts working and the manager recounts.
            if (IsTurnedOn && IsHavePower)
            {
                if (!IsWorking)
                {
                    IsWorking = true;
                    LightGameObject.SetActive(true);
                    _gameManager.ElectricityManager.RefreshConsumption();
                }
            }
            else
            {
                if (IsWorking)
                {
                    IsWorking = false;
                    LightGameObject.SetActive(false);
                    _gameManager.ElectricityManager.RefreshConsumption();
                }
            }
        }

        private void UpdateStartStopButton()
        {
            // While the device is on, the button shows StopColor and the label-off text, so it
            // always names the action a click would take.
            _panel.StartStopButton.GetComponentInChildren<UISprite>().color = IsTurnedOn ? _panel.StopColor : _panel.StartColor;
            _panel.StartStopButton.GetComponentInChildren<UILabel>().text = Localization.Get(IsTurnedOn ? "label-off" : "label-on");
        }

        public void PlusPowerLine(bool plus = true)
        {
            if (plus)
            {
                CurrentLineId++;

                // For example, 1000 plus one wraps to 0, and 0 minus one wraps to 1000.
                if (CurrentLineId > 1000)
                {
                    CurrentLineId = 0;
                }
            }
            else
            {
                CurrentLineId--;

                if (CurrentLineId < 0)
                {
                    CurrentLineId = 1000;
                }
            }

            if (OnLineChangeAction != null)
            {
                OnLineChangeAction(this);
            }
        }

        public bool Use(PlayerViewController pvc = null)
        {
            if (!_panel.IsShowing)
            {
                _panel.Show();
                // Refreshed on show so the button matches IsTurnedOn as the panel opens.
                UpdateStartStopButton();
            }
            else
            {
                _panel.Hide();
            }

            return true;
        }

        public bool IsUsing()
        {
            // Derived from panel visibility on every call, not from Grab or Place.
            _isUsing = false;

            if (_panel.IsShowing)
            {
                _isUsing = true;
            }

            return _isUsing;
        }

        public void Hit(ItemHolder item)
        {
            StrengthPoints -= item.Item.DamagePoints;

            // At zero or below the device is removed; OnDestroy then takes it out of the manager.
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

        private void SelfDestroy()
        {
            _gameManager.WorldObjectsCreator.RemoveGroundPlacementObject(this);
        }

        /// <summary>
        /// The panel made in Start lives under the interface, so it goes with this device, and
        /// its watts leave the line.
        /// </summary>
        private void OnDestroy()
        {
            if (_panel != null)
            {
                Destroy(_panel.gameObject);
                // This sits inside the panel check, so an object destroyed before Start, which
                // never registered, makes no RemoveConsumer call.
                _gameManager.ElectricityManager.RemoveConsumer(this);
            }
        }

        public bool Grab(PlayerViewController player)
        {
            _oldParentTransform = transform.parent;
            transform.parent = player.DropObjectSpawnPlace.transform;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            // Kinematic while carried; Place restores the saved parent and turns physics back on.
            GetComponent<Rigidbody>().isKinematic = true;
            return true;
        }

        public bool Place()
        {
            transform.parent = _oldParentTransform;
            GetComponent<Rigidbody>().isKinematic = false;
            return true;
        }
    }
}
