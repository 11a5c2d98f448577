/*
 * Defines a stackable cloth hat with a 3-point damage-resistance effect, the lowest among the
 * clothing items, crafted from five cloth.
 */
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.ItemEffects;
using Assets.Scripts.Models.Items.Resource;
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Сlothing
{
    public class Cap : ItemBase
    {
        public Cap()
        {
            Category = ItemCategory.Сlothing;
            // ClothingCategory.Hat is the value that separates it from the boots, pants and vest.
            ClothingCategory = ClothingCategory.Hat;

            IsStackable = true;

            Name = "Cap";
            LocalizedName = "item-clothy_hat";
            LocalizedType = "item_type-clothes";
            Description = "item_type-clothes_descr";
            IconSprite = "ClothyHat";
            Prefab = "Prefabs/Items/CapBlack";

            // A craft time of 12 is longer than the boots' 5, even though the cap gives less
            // resistance.
            CraftTime = 12;
            CraftPointsToLearn = 0.1f;

            ItemEffect = new ItemEffectDamageResistance();
            ItemEffect.EffectType = "Damage Res.";
            ItemEffect.EffectPoints = 3;


            Recipe = new Dictionary<ItemBase, int>();

            Recipe[new Cloth()] = 5;
        }
    }
}
