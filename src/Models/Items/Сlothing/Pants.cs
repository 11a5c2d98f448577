/*
 * Defines stackable cloth pants with a 15-point damage-resistance effect, tied with the vest as
 * the highest among the clothing items, crafted from eight cloth.
 */
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.ItemEffects;
using Assets.Scripts.Models.Items.Resource;
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Сlothing
{
    public class Pants : ItemBase
    {
        public Pants()
        {
            Category = ItemCategory.Сlothing;
            ClothingCategory = ClothingCategory.Pants;

            IsStackable = true;
            
            Name = "Pants";
            LocalizedName = "item-clothy_pants";
            LocalizedType = "item_type-clothes";
            Description = "item_type-clothes_descr";
            IconSprite = "ClothyPants";
            Prefab = "Prefabs/Items/PantsBlack";

            CraftTime = 15;
            // A learning cost of 0.25 matches the vest and is above the 0.1 for the boots and the
            // cap.
            CraftPointsToLearn = 0.25f;

            ItemEffect = new ItemEffectDamageResistance();
            ItemEffect.EffectType = "Damage Res.";
            ItemEffect.EffectPoints = 15;

            Recipe = new Dictionary<ItemBase, int>();

            Recipe[new Cloth()] = 8;
        }
    }
}
