using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.MultiplayerWorld;
using Assets.Scripts.UI.InventoryControllers;
using UnityEngine;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// A container in the world: an animal's remains, a car trunk, an air drop, a loot crate or a
    /// placed box. Using it opens the player's box panel on its inventory; the next use click
    /// closes the panel again.
    /// </summary>
    public class InventoryBox : MonoBehaviour, IBaseInteractive, IInventoryThing, IDestructibleThing, IMoveable
    {
        /// <summary>
        /// Slot count of the inventory built by Init.
        /// </summary>
        public int MaxSlots = 8;
        /// <summary>
        /// Item name to amount, put into the inventory by Init. Fill it before Init; null means an
        /// empty box.
        /// </summary>
        public Dictionary<string, int> InitialItems;
        /// <summary>
        /// Shown when the player looks at the box.
        /// </summary>
        public string Name;
        /// <summary>
        /// Hits do no damage.
        /// </summary>
        public bool Undestroyable;
        /// <summary>
        /// The player cannot pick the box up.
        /// </summary>
        public bool Unmoveable;
        /// <summary>
        /// Luck points given to the player on the first opening only.
        /// </summary>
        public float OpeningLuckPointsReward;
        public float StrengthPoints;

        protected GameManager _gameManager;
        protected InventoryBase _inventory;

        private float _maxHp;
        private Transform _oldParentTransform;

        public bool OneTimeUse { get; set; }
        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }

        private void Awake()
        {
            MainGameObject = gameObject;
            // The player keeps no hold on an open box: its next use click closes the box panel.
            OneTimeUse = true;
        }

        /// <summary>
        /// A box that nobody initialized (one placed from an item prefab) finds the GameManager
        /// and builds its inventory here.
        /// </summary>
        private void Start()
        {
            if (_gameManager == null)
            {
                _gameManager = FindObjectOfType<GameManager>();
                SpawnInventory(false);
                _maxHp = StrengthPoints;
            }
        }

        /// <summary>
        /// Builds the inventory from MaxSlots and InitialItems. An inventory that is already there
        /// (restored through SetInventoryList) is kept.
        /// </summary>
        public virtual void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            SpawnInventory(false);
            _maxHp = StrengthPoints;
        }

        /// <summary>
        /// With rebuild false an existing inventory is kept. Otherwise a new inventory of MaxSlots
        /// slots is made and filled from InitialItems through the item factory; unknown names and
        /// amounts below 1 are skipped, and items that do not fit are dropped.
        /// </summary>
        protected void SpawnInventory(bool rebuild)
        {
            if (_inventory != null && !rebuild)
            {
                return;
            }

            _inventory = new InventoryBase();
            _inventory.MaxSlotsAmount = MaxSlots;
            _inventory.Init();

            if (InitialItems == null)
            {
                return;
            }

            foreach (var initialItem in InitialItems)
            {
                if (initialItem.Value <= 0)
                {
                    continue;
                }
                var holder = FactoryManager.ItemHolderFactory.GetItem(initialItem.Key, initialItem.Value);
                if (holder != null)
                {
                    _inventory.Add(holder);
                }
            }
        }

        public List<InventoryBase> GetInventoryList()
        {
            var inventoryList = new List<InventoryBase>();
            if (_inventory != null)
            {
                inventoryList.Add(_inventory);
            }
            return inventoryList;
        }

        /// <summary>
        /// The first inventory of the list becomes the box's inventory.
        /// </summary>
        public void SetInventoryList(List<InventoryBase> inventoryList)
        {
            if (inventoryList != null && inventoryList.Count > 0 && inventoryList[0] != null)
            {
                _inventory = inventoryList[0];
                _inventory.NeedsRefresh = true;
            }
        }

        /// <summary>
        /// Opens the player's box panel on this inventory, or closes it when it already shows this
        /// box. The first opening gives OpeningLuckPointsReward to the Luck stat.
        /// </summary>
        public bool Use(PlayerViewController pvc = null)
        {
            var player = pvc != null ? pvc : _gameManager.Player;
            var panel = player.Interface.InventoryBoxPanel;

            if (IsShownBy(panel))
            {
                panel.Hide();
                return true;
            }

            if (_inventory == null)
            {
                return false;
            }

            panel.SetInventory(_inventory);
            panel.Show();
            panel.Refresh();

            if (OpeningLuckPointsReward > 0f)
            {
                player.PlayerStatsManager.UpgradableStats["Luck"].AddPoints(OpeningLuckPointsReward);
                OpeningLuckPointsReward = 0f;
            }

            return true;
        }

        /// <summary>
        /// True while the player's box panel is open on this box.
        /// </summary>
        public bool IsUsing()
        {
            return _gameManager != null && IsShownBy(_gameManager.Player.Interface.InventoryBoxPanel);
        }

        private bool IsShownBy(InventoryPanel panel)
        {
            return _inventory != null && panel.IsShowing && panel.Slots.Count > 0 && panel.Slots[0].Inventory == _inventory;
        }

        public void Hit(ItemHolder item)
        {
            if (Undestroyable)
            {
                return;
            }

            StrengthPoints -= item.Item.DamagePoints;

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

        /// <summary>
        /// While carried, the box is parented to the player's drop spot and its body, if any, made
        /// kinematic. Place restores the old parent.
        /// </summary>
        public bool Grab(PlayerViewController player)
        {
            if (Unmoveable)
            {
                return false;
            }

            _oldParentTransform = transform.parent;
            transform.parent = player.DropObjectSpawnPlace.transform;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            var body = GetComponent<Rigidbody>();
            if (body != null)
            {
                body.isKinematic = true;
            }
            return true;
        }

        public bool Place()
        {
            transform.parent = _oldParentTransform;
            var body = GetComponent<Rigidbody>();
            if (body != null)
            {
                body.isKinematic = false;
            }
            return true;
        }

        /// <summary>
        /// A box placed from an item leaves through the world pools, so other players lose it
        /// too; any other box is simply destroyed. Its contents are lost.
        /// </summary>
        private void SelfDestroy()
        {
            IBaseInteractive pooled;
            if (WorldObjectsPool.InteractiveObjectsPool != null &&
                WorldObjectsPool.InteractiveObjectsPool.TryGetValue(GlobalId, out pooled) && ReferenceEquals(pooled, this))
            {
                _gameManager.WorldObjectsCreator.RemoveGroundPlacementObject(this);
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
