/*
 * Defines a stackable cloth vest with a 15-point damage-resistance effect and the largest clothing
 * recipe, at ten cloth, using the TShirtBlue prefab path.
 */
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.ItemEffects;
using Assets.Scripts.Models.Items.Resource;
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Сlothing
{
    public class Vest : ItemBase
    {
        public Vest()
        {
            Category = ItemCategory.Сlothing;
            ClothingCategory = ClothingCategory.Vest;

            IsStackable = true;
            
            Name = "Vest";
            LocalizedName = "item-clothy_vest";
            LocalizedType = "item_type-clothes";
            Description = "item_type-clothes_descr";
            IconSprite = "ClothyVest";
            Prefab = "Prefabs/Items/TShirtBlue";

            // This is the longest clothing craft time at 20, against 15 for the pants, 12 for the
            // cap and 5 for the boots.
            CraftTime = 20;
            CraftPointsToLearn = 0.25f;

            ItemEffect = new ItemEffectDamageResistance();
            ItemEffect.EffectType = "Damage Res.";
            ItemEffect.EffectPoints = 15;

            Recipe = new Dictionary<ItemBase, int>();

            Recipe[new Cloth()] = 10;
        }

    }
}
