/*
 * Shared data record for every item kind: localization keys, sprite and prefab paths, crafting and
 * cooking tables, combat and burning values, shop price, flags and durability. Subclasses fill it
 * in from their own constructors through the protected setters. The base constructor runs first
 * and sets the defaults below, so any value a subclass assigns replaces them.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items
{
    public class ItemBase
    {

        /// <summary>
        /// Only these members get explicit defaults. Every other number, flag, enum and string
        /// keeps its type default (0, false, the zero enum value, null) unless a subclass sets it.
        /// </summary>
        public ItemBase()
        {
            ItemConverterType = ItemConverterType.None;
            WeaponCategory = WeaponCategory.None;
            DefaultPrefab = "Prefabs/Items/DefaultSpawnPrefab";
            // Both durability values are -1 for any item whose constructor leaves them alone.
            Durability = -1;
            CurrentDurability = -1;
            GetResourceFactor = 1f;
            NeedWorkbench = false;
        }

        /// <summary>
        /// Ingredient table mapping an item instance to a count, null unless a subclass creates it.
        /// ItemBase does not override Equals, so keys compare by reference unless a subclass
        /// overrides it.
        /// </summary>
        public Dictionary<ItemBase, int> Recipe { get; protected set; }
        /// <summary>
        /// Conversion output; for example, Clay maps one new Brick to 3. It is null for items that
        /// set none.
        /// </summary>
        public Dictionary<ItemBase, int> CookingResult { get; protected set; }

        public string Name { get; protected set; }
        public string LocalizedName { get; protected set; }
        public string LocalizedType { get; protected set; }
        public string Description { get; protected set; }
        public string IconSprite { get; protected set; }
        public string CategorySprite { get; protected set; }
        /// <summary>
        /// Private setter, so only this constructor assigns it and every item carries the same
        /// path.
        /// </summary>
        public string DefaultPrefab { get; private set; }
        public string Prefab { get; protected set; }
        public string InHandPrefab { get; protected set; }
        public string GroundPlacementPrefab { get; protected set; }
        public string GroundPlacementTemplatePrefab { get; protected set; }
        public string GroundPlacementFarmingPrefab { get; protected set; }
        public string GroundPlacementFarmingTemplatePrefab { get; protected set; }
        public int CraftTime { get; protected set; }
        public float CraftPointsToLearn { get; protected set; }
        public float FarmingPointsToLearn { get; protected set; }
        public float DamagePoints { get; protected set; }
        public float AttackTime { get; protected set; }
        public float EnergyToCook { get; protected set; }
        public float EnergyOfBurning { get; protected set; }
        public float TimeOfBurning { get; protected set; }
        public int ShopPrice { get; protected set; }
        public bool IsStackable { get; protected set; }
        public bool IsFullPacking { get; protected set; }
        public string FullPackingItem { get; protected set; }
        public bool IsEmptyPacking { get; protected set; }
        public string PackingItem { get; protected set; }

        public bool ClothItem { get; protected set; }
        public bool Consumable { get; protected set; }
        public bool Usable { get; protected set; }

        public bool MiningItem { get; protected set; }
        public bool CanUseUnderwater { get; protected set; }
        public BaseItemEffect ItemEffect { get; protected set; }

        public ClothingCategory ClothingCategory { get; protected set; }
        public WeaponCategory WeaponCategory { get; protected set; }
        public ItemCategory Category { get; protected set; }
        public ItemConverterType ItemConverterType { get; protected set; }
        public bool IsCrafting { get; protected set; }

        public int Durability { get; protected set; }
        /// <summary>
        /// The only property with a public setter, so other code can change it after construction.
        /// </summary>
        public int CurrentDurability { get; set; }
        public float GetResourceFactor { get; protected set; }

        public bool NeedWorkbench { get; protected set; }
    }
}
