using System;
using System.Collections.Generic;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// The player's inventory: 12 main slots, 5 quick slots and four clothing slots. Every search
    /// and count below looks at the main slots first and then the quick slots; the clothing slots
    /// are never searched.
    /// </summary>
    public class Inventory : InventoryBase
    {
        public const int MainSlotsAmount = 12;
        public const int QuickSlotsAmount = 5;

        public Inventory()
        {
            MaxSlotsAmount = MainSlotsAmount;
            QuickSlots = new List<ItemHolder>();
        }

        /// <summary>
        /// Slot i is shown by quick slot view i; null is empty.
        /// </summary>
        public List<ItemHolder> QuickSlots { get; private set; }

        public ItemHolder HatSlot { get; set; }
        public ItemHolder VestSlot { get; set; }
        public ItemHolder PantsSlot { get; set; }
        public ItemHolder BootsSlot { get; set; }

        /// <summary>
        /// Sizes the main and the quick slots, keeping the stacks already in them.
        /// </summary>
        public override void Init()
        {
            base.Init();
            FitList(QuickSlots, QuickSlotsAmount);
        }

        /// <summary>
        /// Total amount of the stacks whose item is exactly of this type.
        /// </summary>
        public int GetAmountResourceByType(Type type)
        {
            int amount = 0;
            foreach (var holder in GetHolders())
            {
                if (holder.Item.GetType() == type)
                {
                    amount += holder.Amount;
                }
            }
            return amount;
        }

        /// <summary>
        /// Total amount of the stacks whose item has the Name of item, so a fresh instance of the
        /// item can be passed.
        /// </summary>
        public int GetAmountResource(ItemBase item)
        {
            int amount = 0;
            foreach (var holder in GetHolders())
            {
                if (holder.Item.Name == item.Name)
                {
                    amount += holder.Amount;
                }
            }
            return amount;
        }

        /// <summary>
        /// Takes amount of the item (matched by Name) from as many stacks as needed, in search
        /// order. Emptied stacks stay at 0 until the panels clear them. Takes what there is when
        /// the stock is short.
        /// </summary>
        public void RemoveAmountResource(ItemBase item, int amount)
        {
            foreach (var holder in GetHolders())
            {
                if (amount <= 0)
                {
                    break;
                }
                if (holder.Item.Name == item.Name && holder.Amount > 0)
                {
                    int taken = Math.Min(amount, holder.Amount);
                    holder.ChangeAmount(-taken);
                    amount -= taken;
                }
            }
            Changed();
        }

        /// <summary>
        /// The first stack whose item is exactly of this type and holds at least minAmount, or null.
        /// </summary>
        public ItemHolder GetItemHolder(Type type, int minAmount)
        {
            foreach (var holder in GetHolders())
            {
                if (holder.Item.GetType() == type && holder.Amount >= minAmount)
                {
                    return holder;
                }
            }
            return null;
        }

        /// <summary>
        /// The first stack of the item with this Name holding at least minAmount, or null.
        /// </summary>
        public ItemHolder GetItemHolderByItemName(string itemName, int minAmount)
        {
            foreach (var holder in GetHolders())
            {
                if (holder.Item.Name == itemName && holder.Amount >= minAmount)
                {
                    return holder;
                }
            }
            return null;
        }

        /// <summary>
        /// Every stack of the category holding at least minAmount, in search order. Stacks of the
        /// same item are listed separately.
        /// </summary>
        public List<ItemHolder> GetItemHoldersByCategory(ItemCategory category, int minAmount)
        {
            var holders = new List<ItemHolder>();
            foreach (var holder in GetHolders())
            {
                if (holder.Item.Category == category && holder.Amount >= minAmount)
                {
                    holders.Add(holder);
                }
            }
            return holders;
        }

        /// <summary>
        /// Adds a new stack of amount items named like item, built by the item factory, so the
        /// inventory never shares the ItemBase passed in. False when the item is unknown or there
        /// is no room.
        /// </summary>
        public bool AddCraftItem(ItemBase item, int amount)
        {
            var holder = FactoryManager.ItemHolderFactory.GetItem(item.Name, amount);
            return holder != null && Add(holder);
        }

        private IEnumerable<ItemHolder> GetHolders()
        {
            foreach (var holder in Slots)
            {
                if (holder != null && holder.Item != null)
                {
                    yield return holder;
                }
            }
            foreach (var holder in QuickSlots)
            {
                if (holder != null && holder.Item != null)
                {
                    yield return holder;
                }
            }
        }
    }
}
