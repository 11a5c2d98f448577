/*
 * Base component for the player character: holds the inventory, equipped weapons, placement and
 * farming objects, crafting progress, play statistics and state flags, and owns a
 * PlayerStatsManager created in Init. Item use goes through UseItem, which by default tries a
 * consumable. Unity's Update forwards the frame time to the virtual OnUpdate, and ProcessDeath is
 * an empty hook for subclasses.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Mechanics;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.PlayerStats;
using System;
using UnityEngine;

namespace Assets.Scripts.Models
{
    public class Character : MonoBehaviour
    {
        public Inventory Inventory;
        public GameObject ConstructionTemplate;
        public GameObject CurrentMeleeWeapon;
        public GameObject CurrentRifleWeapon;
        public GameObject CurrentPistolWeapon;
        public GameObject CurrentGroundPlacementObject;
        public GameObject CurrentFarmingObject;
        public string CurrentCraftItem;
        public DateTime StartCraftTime;
        public int currentCraftItemAmount;

        public GameManager GameManager { get; protected set; }
        public PlayerStatsManager PlayerStatsManager { get; protected set; }
        public System.DateTime StartGameTime { get; set; }
        public TimeSpan TimeDiffSinceLastLogin { get; set; }
        public int TotalSecondsPlayed { get; set; }
        public int PlayerHunted { get; set; }
        public int PlayerMined { get; set; }
        public float PlayerWalked { get; set; }
        public int PlayerBuilded { get; set; }
        public int PlayerFarmed { get; set; }
        public float PlayerDrived { get; set; }
        public int LastAirDropDay { get; set; }
        public bool IsUnderWater { get; set; }
        public bool IsDead { get; protected set; }
        public bool InCar { get; protected set; }
        public OihCarController CarController { get; protected set; }


        /// <summary>
        /// Creates a new PlayerStatsManager bound to this character, so Init must run before items
        /// are used; GameManager is null when no argument is given.
        /// </summary>
        public virtual void Init(GameManager gameManager = null)
        {
            GameManager = gameManager;
            PlayerStatsManager = new PlayerStatsManager();
            PlayerStatsManager.Initialize(this);
        }

        public virtual void UseItem(ItemHolder itemHolder)
        {
            UseConsumableItem(itemHolder);
        }

        /// <summary>
        /// Return true if used item.
        /// </summary>
        public bool UseConsumableItem(ItemHolder itemHolder)
        {
            // Needs a usable ConsumableItem with at least one left; the stats manager applies its
            // effect and one unit is removed.
            if (itemHolder.Item.Usable && itemHolder.Amount > 0 && itemHolder.Item is ConsumableItem)
            {
                ConsumableItem ci = itemHolder.Item as ConsumableItem;
                PlayerStatsManager.ItemUsed(ci);
                itemHolder.ChangeAmount(-1);
                // A fully packed item leaves its packing behind: one PackingItem is added to
                // Inventory after use.
                if (itemHolder.Item.IsFullPacking)
                {
                    Inventory.Add(FactoryManager.ItemHolderFactory.GetItem(itemHolder.Item.PackingItem, 1));
                }
                return true;
            }else
            {
                return false;
            }
        }

        public bool UseEquipmentItem(ItemHolder itemHolder)
        {
            // Any EquipmentItem counts as used; one unit is removed from the holder.
            if(itemHolder.Item is EquipmentItem)
            {
                itemHolder.ChangeAmount(-1);
                return true;
            }else
            {
                return false;
            }
        }

        void Update()
        {
            OnUpdate(Time.deltaTime);
        }

        protected virtual void OnUpdate(float deltaTime)
        {

        }

        public virtual void ProcessDeath()
        {
        }
    }
}
