/*
 * Shop bundle: a map from item instances to counts, plus display keys and a price.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.ShopItems
{
    public class ShopItem
    {
        /// <summary>
        /// Keys are new item objects created by each package constructor.
        /// </summary>
        public Dictionary<ItemBase, int> Items = new Dictionary<ItemBase, int>();

        public int Price { get; protected set; }

        public string IconSprite { get; protected set; }

        public string Name { get; protected set; }

        public string Description { get; protected set; }

        /// <summary>
        /// Adds to Price without resetting it, so it must run once, after every item is added; a
        /// second call doubles the total.
        /// </summary>
        protected virtual void SetPrice()
        {
            foreach (var item in Items)
            {
                Price += item.Key.ShopPrice * item.Value;
            }
        }
    }
}
