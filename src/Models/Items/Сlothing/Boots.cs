/*
 * Defines stackable cloth boots whose ItemEffect is a damage-resistance effect worth 5 points,
 * crafted from three cloth.
 */
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.ItemEffects;
using Assets.Scripts.Models.Items.Resource;
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Сlothing
{
    public class Boots : ItemBase
    {
        public Boots()
        {
            Category = ItemCategory.Сlothing;
            ClothingCategory = ClothingCategory.Boots;

            IsStackable = true;
            
            Name = "Boots";
            LocalizedName = "item-clothy_boots";
            LocalizedType = "item_type-clothes";
            Description = "item_type-clothes_descr";
            IconSprite = "ClothyBoots";
            Prefab = "Prefabs/Items/SneakersBlack";

            CraftTime = 5;
            CraftPointsToLearn = 0.1f;

            // The effect object is created before its type label and points are set, so each Boots
            // instance owns a separate effect.
            ItemEffect = new ItemEffectDamageResistance();
            ItemEffect.EffectType = "Damage Res.";
            ItemEffect.EffectPoints = 5;


             Recipe = new Dictionary<ItemBase, int>();

            Recipe[new Cloth()] = 3;
           
        }

    }
}
