/*
 * Represents a pickup lying in the world. Get rebuilds an ItemHolder from the stored type, amount,
 * ammo, durability and fluid level. FixedUpdate periodically measures the distance to the player
 * and reports the item when close. The GameManager comes from Init or, if Init was not called, is
 * looked up by name on the first check.
 */
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items.Common;
using UnityEngine;

namespace Assets.Scripts.Controllers.CraftResources
{
    public class WorldItem : MonoBehaviour
    {
        public string ItemType;
        public int Amount;
        public string LocalizationName;
        [HideInInspector]
        public int GlobalId = -1;
        [HideInInspector]
        public int AmmoAmount;
        [HideInInspector]
        public float SqrDistToPlayer;
        [HideInInspector]
        public int CurrentDurability;
        [HideInInspector]
        public float FluidAmount;

        protected GameManager _gameManager;
        /// <summary>
        /// Counts fixed steps; the distance check runs once every 60 of them, starting with the
        /// first.
        /// </summary>
        private int _updateTimer;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        public ItemHolder Get()
        {
            var holder = FactoryManager.ItemHolderFactory.GetItem(ItemType, Amount);
            holder.AmmoAmount = AmmoAmount;
            holder.Item.CurrentDurability = CurrentDurability;
            if (holder.Item is FluidCanItem)
                (holder.Item as FluidCanItem).FluidAmount = FluidAmount;

            return holder;
        }

        public void DestroyItem()
        {
            Destroy(gameObject);
        }

        private void FixedUpdate()
        {
            if (_updateTimer <= 0)
            {
                if (_gameManager == null)
                    _gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();

                SqrDistToPlayer = (_gameManager.Player.transform.localPosition - transform.localPosition).sqrMagnitude;
                // Under 20 squared means roughly 4.5 units; the distance uses local positions, not
                // world ones.
                if (SqrDistToPlayer < 20)
                {
                    _gameManager.Player.UpdateNearWorldItem(SqrDistToPlayer, this);
                }

                _updateTimer = 60;
            }

            _updateTimer--;
        }
    }
}
