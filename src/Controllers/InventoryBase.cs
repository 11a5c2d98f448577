using System;
using System.Collections.Generic;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// A row of MaxSlotsAmount item slots; a null slot is empty. Add and Remove set NeedsRefresh
    /// and raise OnChange, so panels redraw either by polling the flag or by subscribing.
    /// </summary>
    public class InventoryBase
    {
        /// <summary>
        /// Raised after Add or Remove changes a slot.
        /// </summary>
        public Action OnChange;

        public InventoryBase()
        {
            Slots = new List<ItemHolder>();
        }

        /// <summary>
        /// The slot count Init gives Slots. Set it before Init.
        /// </summary>
        public int MaxSlotsAmount { get; set; }

        /// <summary>
        /// Slot i holds the stack at index i, or null when empty. Callers read and assign entries
        /// directly.
        /// </summary>
        public List<ItemHolder> Slots { get; private set; }

        /// <summary>
        /// Set on every change; the panel showing this inventory clears it when it redraws.
        /// </summary>
        public bool NeedsRefresh { get; set; }

        /// <summary>
        /// Gives Slots exactly MaxSlotsAmount entries. Stacks already in the first MaxSlotsAmount
        /// slots are kept, so calling Init again after the slots were filled or restored loses
        /// nothing that still fits; new slots are empty.
        /// </summary>
        public virtual void Init()
        {
            FitList(Slots, MaxSlotsAmount);
            NeedsRefresh = true;
        }

        /// <summary>
        /// A stackable holder joins the first stackable stack of the same Name; anything else goes
        /// into the first empty slot (null, or a stack used up to 0). Returns false, changing
        /// nothing, when no slot can take it. A holder with no amount is accepted and takes no slot.
        /// </summary>
        public virtual bool Add(ItemHolder itemHolder)
        {
            if (itemHolder == null || itemHolder.Item == null)
            {
                return false;
            }

            if (itemHolder.Amount <= 0)
            {
                return true;
            }

            if (itemHolder.Item.IsStackable)
            {
                foreach (var holder in Slots)
                {
                    if (holder != null && holder != itemHolder && holder.Item != null &&
                        holder.Item.IsStackable && holder.Item.Name == itemHolder.Item.Name)
                    {
                        holder.ChangeAmount(itemHolder.Amount);
                        Changed();
                        return true;
                    }
                }
            }

            for (int i = 0; i < Slots.Count; i++)
            {
                if (Slots[i] == null || Slots[i].Amount <= 0)
                {
                    Slots[i] = itemHolder;
                    Changed();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Empties the slot that holds this very holder. Another stack of the same item is left
        /// alone.
        /// </summary>
        public virtual void Remove(ItemHolder itemHolder)
        {
            if (itemHolder == null)
            {
                return;
            }

            for (int i = 0; i < Slots.Count; i++)
            {
                if (ReferenceEquals(Slots[i], itemHolder))
                {
                    Slots[i] = null;
                    Changed();
                    return;
                }
            }
        }

        protected void Changed()
        {
            NeedsRefresh = true;
            if (OnChange != null)
            {
                OnChange();
            }
        }

        /// <summary>
        /// Pads the list with empty slots, or cuts it, to exactly count entries.
        /// </summary>
        protected static void FitList(List<ItemHolder> list, int count)
        {
            count = Math.Max(0, count);
            while (list.Count < count)
            {
                list.Add(null);
            }
            if (list.Count > count)
            {
                list.RemoveRange(count, list.Count - count);
            }
        }
    }
}
