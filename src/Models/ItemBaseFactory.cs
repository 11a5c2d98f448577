/*
 * Builds a fresh item object from either a numeric id or a name string. A numeric id is first
 * looked up in an id-to-name table, which is built on first use; the name found there goes to a
 * string switch that constructs the matching item class. GetItemBaseId runs the table the other
 * way: it scans for an item's Name to recover its id, or returns -1. Both id-based methods fill
 * the table themselves, so no setup call is needed after construction. GetItem can also be called
 * directly with names that have no numeric id. Any name it cannot match is logged as an error and
 * yields null.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Weapon;
using Assets.Scripts.Models.Items.Сlothing;
using Assets.Scripts.Models.Items.Resource;
using Assets.Scripts.Models.Items.Recipes.Items;
using Assets.Scripts.Models.Items.Interior.Furniture;
using Assets.Scripts.Models.Items.Recipes.Weapons;
using Assets.Scripts.Models.Items.Interior.Rugs;
using Assets.Scripts.Models.Items.Food;
using Assets.Scripts.Models.Items.Construction;
using Assets.Scripts.Models.Items.Interior;
using Assets.Scripts.Models.Items.Common;
using Assets.Scripts.Models.Items.Liquids;
using Assets.Scripts.Models.Items.Recipes;
using Assets.Scripts.Models.Items.Recipes.Rugs;
using Assets.Scripts.Models.Items.Recipes.Furniture;
using Assets.Scripts.Models.Items.Farming.Seeds;
using Assets.Scripts.Models.Items.Farming.Vegetables;
using Assets.Scripts.Models.Items.Farming.GardenBeds;
using Assets.Scripts.Models.Items.Mechanics;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// Besides the id table, the class keeps no per-instance state, so separate factory instances
    /// build separate tables.
    /// </summary>
    public class ItemBaseFactory
    {
        /// <summary>
        /// Maps numeric id to item name and stays null until the first id lookup fills it. The
        /// values are the exact strings GetItem switches on, so an id only produces an item when
        /// its string has a matching case there.
        /// </summary>
        private Dictionary<int, string> _itemBaseIdDictionary;

        /// <summary>
        /// Leaves the table unbuilt; FillItemBaseIds runs later, from whichever id lookup is called
        /// first.
        /// </summary>
        public ItemBaseFactory()
        {
        }

        /// <summary>
        /// Rebuilds the whole table from scratch, replacing any earlier one. The ids run from 0 to
        /// 98 with no gaps, but several ids share the same name string.
        /// </summary>
        private void FillItemBaseIds()
        {
            // Entries are set through the indexer rather than Add, so a repeated key would
            // silently overwrite the earlier entry instead of throwing.
            this._itemBaseIdDictionary = new Dictionary<int, string>();
            // GetItem matches these strings exactly and case-sensitively, so spacing must stay as
            // written: 'Metal Hatchet' has a space, while the recipe at id 27 is
            // 'MetalHatchetRecipe' with none.
            this._itemBaseIdDictionary[0] = "Metal Hatchet";
            this._itemBaseIdDictionary[1] = "Stone Hatchet";
            this._itemBaseIdDictionary[2] = "Hammer";
            this._itemBaseIdDictionary[3] = "Sledgehammer";
            this._itemBaseIdDictionary[4] = "Bow";
            this._itemBaseIdDictionary[5] = "Arrow";
            this._itemBaseIdDictionary[6] = "Machete";
            this._itemBaseIdDictionary[7] = "Crowbar";
            this._itemBaseIdDictionary[8] = "Cap";
            this._itemBaseIdDictionary[9] = "Vest";
            this._itemBaseIdDictionary[10] = "Pants";
            this._itemBaseIdDictionary[11] = "Boots";
            this._itemBaseIdDictionary[12] = "MetalOre";
            this._itemBaseIdDictionary[13] = "SulfurOre";
            this._itemBaseIdDictionary[14] = "Sulfur";
            this._itemBaseIdDictionary[15] = "MetalFragment";
            this._itemBaseIdDictionary[16] = "Stone";
            this._itemBaseIdDictionary[17] = "Wood Plank";
            this._itemBaseIdDictionary[18] = "Wood";
            this._itemBaseIdDictionary[19] = "Cloth";
            this._itemBaseIdDictionary[20] = "GlassFragment";
            // Ids 21 to 39 are recipes, and each recipe string differs from its product's string,
            // e.g. id 21 'Bed Recipe' against id 41 'Bed', so the two resolve to different
            // classes.
            this._itemBaseIdDictionary[21] = "Bed Recipe";
            this._itemBaseIdDictionary[22] = "Room Devider Recipe";
            this._itemBaseIdDictionary[23] = "Closed Cupboard Recipe";
            this._itemBaseIdDictionary[24] = "Office Desk Recipe";
            this._itemBaseIdDictionary[25] = "Dinner Desk Recipe";
            this._itemBaseIdDictionary[26] = "Wilson Recipe";
            this._itemBaseIdDictionary[27] = "MetalHatchetRecipe";
            this._itemBaseIdDictionary[28] = "Hammer Recipe";
            this._itemBaseIdDictionary[29] = "Sledgehammer Recipe";
            this._itemBaseIdDictionary[30] = "OldRugRecipe";
            this._itemBaseIdDictionary[31] = "BearRugRecipe";
            this._itemBaseIdDictionary[32] = "ZebraRugRecipe";
            this._itemBaseIdDictionary[33] = "Sheep Rug Recipe";
            this._itemBaseIdDictionary[34] = "Coffee Rug Recipe";
            this._itemBaseIdDictionary[35] = "Square Rug Recipe";
            this._itemBaseIdDictionary[36] = "Cyrcle Rug Recipe";
            this._itemBaseIdDictionary[37] = "Childhood Rug Recipe";
            this._itemBaseIdDictionary[38] = "Traditional Rug Recipe";
            this._itemBaseIdDictionary[39] = "Modern Rug Recipe";
            this._itemBaseIdDictionary[40] = "Wilson";
            this._itemBaseIdDictionary[41] = "Bed";
            this._itemBaseIdDictionary[42] = "CupboardRoomDivider";
            this._itemBaseIdDictionary[43] = "CupboardClosed";
            this._itemBaseIdDictionary[44] = "OfficeDesk";
            this._itemBaseIdDictionary[45] = "DinnerDesk";
            this._itemBaseIdDictionary[46] = "Workbench";
            // Ids 47, 48 and 49 hold the same string as id 32, so all four produce a
            // ZebraRugRecipe, while GetItemBaseId can hand back only one of those ids for that
            // name.
            this._itemBaseIdDictionary[47] = "ZebraRugRecipe";
            this._itemBaseIdDictionary[48] = "ZebraRugRecipe";
            this._itemBaseIdDictionary[49] = "ZebraRugRecipe";
            // Ids 50 to 59 are the rugs themselves, in the same order as the rug recipes at ids 30
            // to 39, so each recipe id plus 20 gives its rug, e.g. 33 'Sheep Rug Recipe' and 53
            // 'Sheep Rug'.
            this._itemBaseIdDictionary[50] = "Old Rug";
            this._itemBaseIdDictionary[51] = "Bear Rug";
            this._itemBaseIdDictionary[52] = "Zebra Rug";
            this._itemBaseIdDictionary[53] = "Sheep Rug";
            this._itemBaseIdDictionary[54] = "Coffee Rug";
            this._itemBaseIdDictionary[55] = "Square Rug";
            this._itemBaseIdDictionary[56] = "Cyrcle Rug";
            this._itemBaseIdDictionary[57] = "Childhood Rug";
            this._itemBaseIdDictionary[58] = "Traditional Rug";
            this._itemBaseIdDictionary[59] = "Modern Rug";
            this._itemBaseIdDictionary[60] = "Bottled Water";
            this._itemBaseIdDictionary[61] = "Empty Bottled Water";
            this._itemBaseIdDictionary[62] = "Fish Canned Food";
            this._itemBaseIdDictionary[63] = "Meat";
            this._itemBaseIdDictionary[64] = "Meat Grilled";
            this._itemBaseIdDictionary[65] = "CoffeePack";
            // Ids 66 to 75 cover wood, glass and stone building pieces; the brick and wallpaper
            // pieces that GetItem can build have no id in this table.
            this._itemBaseIdDictionary[66] = "Wood Foundation";
            this._itemBaseIdDictionary[67] = "Wood Wall";
            this._itemBaseIdDictionary[68] = "Wood Wall Window";
            this._itemBaseIdDictionary[69] = "Wood Wall Door";
            this._itemBaseIdDictionary[70] = "Wood Ceiling";
            this._itemBaseIdDictionary[71] = "Wooden Stairs";
            this._itemBaseIdDictionary[72] = "Glass Window Wall";
            this._itemBaseIdDictionary[73] = "Stone Wall";
            this._itemBaseIdDictionary[74] = "Stone Foundation";
            this._itemBaseIdDictionary[75] = "Stone Wall Door";
            this._itemBaseIdDictionary[76] = "Bandage";
            this._itemBaseIdDictionary[77] = "Camp Fire";
            this._itemBaseIdDictionary[78] = "Furnace";
            this._itemBaseIdDictionary[79] = "Fence";
            this._itemBaseIdDictionary[80] = "Inventory Box";
            this._itemBaseIdDictionary[81] = "MedKit Small";
            this._itemBaseIdDictionary[82] = "MedKit Medium";
            this._itemBaseIdDictionary[83] = "MedKit Large";
            this._itemBaseIdDictionary[84] = "Well";
            this._itemBaseIdDictionary[85] = "Meds";
            this._itemBaseIdDictionary[86] = "Torch";
            this._itemBaseIdDictionary[87] = "Bayonet";
            this._itemBaseIdDictionary[88] = "Small Stone Hatchet";
            this._itemBaseIdDictionary[89] = "Colt";
            this._itemBaseIdDictionary[90] = "ColtAmmo";
            this._itemBaseIdDictionary[91] = "Oil Lamp";
            this._itemBaseIdDictionary[92] = "AnimalFat";
            this._itemBaseIdDictionary[93] = "GunPowder";
            this._itemBaseIdDictionary[94] = "SilicaSand";
            // New entries extend the numbering at 99, because renumbering an existing entry would
            // change what GetItemBaseId returns for items already in use.
            this._itemBaseIdDictionary[95] = "AirDropBox";
            this._itemBaseIdDictionary[96] = "GardenBedNormal";
            this._itemBaseIdDictionary[97] = "M4Rifle";
            this._itemBaseIdDictionary[98] = "AK47Rifle";
        }

        /// <summary>
        /// Turns an id into a new item in two steps: a table lookup, then GetItem on the stored
        /// name. For example, id 5 gives 'Arrow' and a new Arrow. Id 99 or -1 is absent, so null
        /// comes back without GetItem being called and without any error log.
        /// </summary>
        public ItemBase GetItemBaseByIntId(int id)
        {
            // The table is filled once per factory instance and reused by every later call.
            if (this._itemBaseIdDictionary == null)
            {
                this.FillItemBaseIds();
            }

            // This check guards the indexer below, which would throw KeyNotFoundException for an
            // unknown id.
            if (this._itemBaseIdDictionary.ContainsKey(id))
            {
               // An id whose string has no case in GetItem still ends in null, but along that path
               // GetItem logs an error.
               return this.GetItem(this._itemBaseIdDictionary[id]);
            }

            return null;
        }

        /// <summary>
        /// Reverse lookup by item.Name. The item must not be null, because its Name is read without
        /// a check. For example, an item named 'Bow' yields 4. Any name that is not stored in the
        /// table yields -1, even when GetItem can build that item.
        /// </summary>
        public int GetItemBaseId(Assets.Scripts.Models.Items.ItemBase item)
        {
            if (this._itemBaseIdDictionary == null)
            {
                this.FillItemBaseIds();
            }

            // ContainsValue is a linear scan over the values; the loop that finds the key runs
            // only when that scan finds the name.
            if (this._itemBaseIdDictionary.ContainsValue(item.Name))
            {
                // Returns the first key the enumeration yields whose value equals the name. For a
                // string stored under several ids, such as ZebraRugRecipe, only that one key comes
                // back.
                foreach (KeyValuePair<int, string> itemBaseIdPair in this._itemBaseIdDictionary)
                {
                    // String == compares ordinally and case-sensitively, so 'bow' does not match
                    // 'Bow'.
                    if (itemBaseIdPair.Value == item.Name)
                    {
                        return itemBaseIdPair.Key;
                    }
                }
            }

            // -1 marks an unknown name; passing it to GetItemBaseByIntId gives null, since no key
            // in the table is negative.
            return -1;
        }
        private static Dictionary<string, int> no; 
        /// <summary>
        /// Maps a name to a new instance of its item class, constructing a fresh object on every
        /// call, so two calls with the same name never return the same object. A null or unmatched
        /// name matches no case, leaves item null, and is logged before null is returned.
        /// </summary>
        public ItemBase GetItem(string itemId)
        {
            // Stays null unless a case assigns it; the check after the switch relies on this
            // starting value.
            ItemBase item = null;
            // A C# string switch compares ordinally, so a key matches only when the caller's
            // string is identical in case, spacing and spelling, e.g. 'Room Devider Recipe' as
            // spelled here.
            switch (itemId)
            {
                case "Metal Hatchet":
                    // Some constructors here take -1 and others take no argument, so a new case
                    // has to call whichever constructor its class actually has.
                    item = new MetalHatchetItem(-1);
                    break;
                case "Stone Hatchet":
                    item = new StoneHatchetItem(-1);
                    break;
                case "Hammer":
                    item = new HammerItem(-1);
                    break;
                case "Sledgehammer":
                    item = new SledgehammerItem(-1);
                    break;
                case "Bow":
                    item = new Bow();
                    break;
                case "Arrow":
                    item = new Arrow();
                    break;
                case "Machete":
                    item = new Machete(-1);
                    break;
                case "Crowbar":
                    item = new Crowbar(-1);
                    break;
                case "Bayonet":
                    item = new Bayonet();
                    break;
                case "Small Stone Hatchet":
                    item = new SmallStoneHatchet(-1);
                    break;
                case "Colt":
                    item = new Colt();
                    break;
                case "ColtAmmo":
                    // The key 'ColtAmmo' builds an Ammo45ACP, so a lookup string and its class
                    // name need not match; only the string matters to callers and to the id table.
                    item = new Ammo45ACP();
                    break;
                case "M4Rifle":
                    item = new M4Rifle();
                    break;
                case "AK47Rifle":
                    item = new AK47Rifle();
                    break;
                // 'Ak47Ammo', 'M4Ammo' and 'FishingRod' appear under no numeric id, so they are
                // reachable only by calling GetItem with the name.
                case "Ak47Ammo":
                    item = new Ak47Ammo();
                    break;
                case "M4Ammo":
                    item = new M4Ammo();
                    break;
                case "FishingRod":
                    item = new FishingRod();
                    break;
                case "Cap":
                    item = new Cap();
                    break;
                case "Vest":
                    item = new Vest();
                    break;
                case "Pants":
                    item = new Pants();
                    break;
                case "Boots":
                    item = new Boots();
                    break;
                case "MetalOre":
                    item = new MetalOre();
                    break;
                case "SulfurOre":
                    item = new SulfurOre();
                    break;
                case "Sulfur":
                    item = new Sulfur();
                    break;
                case "MetalFragment":
                    item = new MetalFragment();
                    break;
                case "Stone":
                    // 'Stone' builds StoneResource and 'Wood' builds WoodResource; here again the
                    // key string, not the class name, is what callers pass.
                    item = new StoneResource();
                    break;
                case "Wood Plank":
                    item = new WoodPlankItem();
                    break;
                case "Wood":
                    item = new WoodResource();
                    break;
                case "AnimalFat":
                    item = new AnimalFat();
                    break;
                case "Cloth":
                    item = new Cloth();
                    break;
                case "GlassFragment":
                    item = new GlassFragment();
                    break;
                case "GunPowder":
                    item = new GunPowder();
                    break;
                case "SilicaSand":
                    item = new SilicaSand();
                    break;
                // BlackEarth, Clay, Brick and Paper likewise have cases here but no numeric id.
                case "BlackEarth":
                    item = new BlackEarth();
                    break;
                case "Clay":
                    item = new Clay();
                    break;
                case "Brick":
                    item = new Brick();
                    break;
                case "Paper":
                    item = new Paper();
                    break;
                case "Bed Recipe":
                    // Recipe keys build recipe classes, separate from the items they are named
                    // after: 'Bed Recipe' gives BedRecipe, while 'Bed' gives BedItem.
                    item = new BedRecipe();
                    break;
                case "Room Devider Recipe":
                    item = new RoomDividerCupboardRecipe();
                    break;
                case "Closed Cupboard Recipe":
                    item = new ClosedCupboardRecipe();
                    break;
                case "Office Desk Recipe":
                    item = new OfficeDeskRecipe();
                    break;
                case "Dinner Desk Recipe":
                    item = new DinnerDeskRecipe();
                    break;
                case "Wilson Recipe":
                    item = new WilsonRecipe();
                    break;
                case "MetalHatchetRecipe":
                    item = new MetalHatchetRecipe();
                    break;
                case "Hammer Recipe":
                    item = new HammerRecipe();
                    break;
                case "Sledgehammer Recipe":
                    item = new SledgehammerRecipe();
                    break;
                case "OldRugRecipe":
                    item = new OldRugRecipe();
                    break;
                case "BearRugRecipe":
                    item = new BearRugRecipe();
                    break;
                case "ZebraRugRecipe":
                    item = new ZebraRugRecipe();
                    break;
                case "Sheep Rug Recipe":
                    item = new SheepRugRecipe();
                    break;
                case "Coffee Rug Recipe":
                    item = new CoffeeRugRecipe();
                    break;
                case "Square Rug Recipe":
                    item = new SquareRugRecipe();
                    break;
                case "Cyrcle Rug Recipe":
                    item = new CyrcleRugRecipe();
                    break;
                case "Childhood Rug Recipe":
                    item = new ChildhoodRugRecipe();
                    break;
                case "Traditional Rug Recipe":
                    item = new TraditionalRugRecipe();
                    break;
                case "Modern Rug Recipe":
                    item = new ModernRugRecipe();
                    break;
                // The weapon, ammo and white-wood furniture recipes from here on are name-only
                // entries that appear nowhere in the id table.
                case "AK47Recipe":
                    item = new AK47Recipe();
                    break;
                case "M4Recipe":
                    item = new M4Recipe();
                    break;
                case "AK47AmmoRecipe":
                    item = new AK47AmmoRecipe();
                    break;
                case "M4AmmoRecipe":
                    item = new M4AmmoRecipe();
                    break;
                case "WhiteWoodBedRecipe":
                    item = new WhiteWoodBedRecipe();
                    break;
                case "WhiteWoodCouchRecipe":
                    item = new WhiteWoodCouchRecipe();
                    break;
                case "WhiteWoodCupboardRecipe":
                    item = new WhiteWoodCupboardRecipe();
                    break;
                case "WhiteWoodNightstandRecipe":
                    item = new WhiteWoodNightstandRecipe();
                    break;
                case "WhiteWoodTableRecipe":
                    item = new WhiteWoodTableRecipe();
                    break;
                case "Wilson":
                    item = new Wilson();
                    break;
                case "Bed":
                    item = new BedItem();
                    break;
                case "CupboardRoomDivider":
                    item = new RoomDividerCupboardItem();
                    break;
                case "CupboardClosed":
                    item = new ClosedCupboardItem();
                    break;
                case "OfficeDesk":
                    item = new OfficeDeskItem();
                    break;
                case "DinnerDesk":
                    item = new DinnerDeskItem();
                    break;
                case "Workbench":
                    item = new WorkbenchItem();
                    break;
                case "Oil Lamp":
                    item = new OilLamp();
                    break;
                // The white-wood furniture items have no numeric id, unlike 'Oil Lamp' above,
                // which is id 91.
                case "WhiteWoodBed":
                    item = new WhiteWoodBedItem();
                    break;
                case "WhiteWoodCouch":
                    item = new WhiteWoodCouchItem();
                    break;
                case "WhiteWoodCupboard":
                    item = new WhiteWoodCupboardItem();
                    break;
                case "WhiteWoodNightstand":
                    item = new WhiteWoodNightstandItem();
                    break;
                case "WhiteWoodTable":
                    item = new WhiteWoodTableItem();
                    break;
                case "Old Rug":
                    item = new OldRug();
                    break;
                case "Bear Rug":
                    item = new BearRug();
                    break;
                case "Zebra Rug":
                    item = new ZebraRug();
                    break;
                case "Sheep Rug":
                    item = new SheepRug();
                    break;
                case "Coffee Rug":
                    item = new CoffeeRug();
                    break;
                case "Square Rug":
                    item = new SquareRug();
                    break;
                case "Cyrcle Rug":
                    item = new CyrcleRug();
                    break;
                case "Childhood Rug":
                    item = new ChildhoodRug();
                    break;
                case "Traditional Rug":
                    item = new TraditionalRug();
                    break;
                case "Modern Rug":
                    item = new ModernRug();
                    break;
                case "Bottled Water":
                    item = new BottledWater();
                    break;
                case "Empty Bottled Water":
                    item = new EmptyBottleWater();
                    break;
                case "Fish Canned Food":
                    // 'Fish Canned Food' is the key for CannedFood and must stay identical to the
                    // table string at id 62.
                    item = new CannedFood();
                    break;
                case "Meat":
                    item = new Meat();
                    break;
                case "Meat Grilled":
                    item = new MeatGrilled();
                    break;
                case "CoffeePack":
                    item = new CoffeePack();
                    break;
                // SeaBream and SeaBreamGrilled are built by name only; of the food cases, only the
                // strings at ids 60 to 65 have ids.
                case "SeaBream":
                    item = new SeaBream();
                    break;
                case "SeaBreamGrilled":
                    item = new SeaBreamGrilled();
                    break;
                case "Wood Foundation":
                    item = new WoodFoundation();
                    break;
                case "Wood Wall":
                    item = new WoodWall();
                    break;
                case "Wood Wall Window":
                    item = new WoodWallWindow();
                    break;
                case "Wood Wall Door":
                    item = new WoodWallDoor();
                    break;
                case "Wood Ceiling":
                    item = new WoodCeiling();
                    break;
                case "Wooden Stairs":
                    item = new WoodenStairs();
                    break;
                case "Glass Window Wall":
                    item = new GlassWindowWall();
                    break;
                case "Stone Wall":
                    item = new StoneWall();
                    break;
                case "Stone Foundation":
                    item = new StoneFoundation();
                    break;
                case "Stone Wall Door":
                    item = new StoneWallDoor();
                    break;
                // Brick and wallpaper wall pieces are built by name only; the table's building ids
                // stop at the stone pieces.
                case "BrickWall":
                    item = new BrickWall();
                    break;
                case "BrickWallDoor":
                    item = new BrickWallDoor();
                    break;
                case "BrickWallWindow":
                    item = new BrickWallWindow();
                    break;
                case "BrickFoundation":
                    item = new BrickFoundation();
                    break;
                case "Wallpaper1Wall":
                    item = new Wallpaper1Wall();
                    break;
                case "Wallpaper1WallDoor":
                    item = new Wallpaper1WallDoor();
                    break;
                case "Wallpaper1WallWindow":
                    item = new Wallpaper1WallWindow();
                    break;
                case "Wallpaper2Wall":
                    item = new Wallpaper2Wall();
                    break;
                case "Wallpaper2WallDoor":
                    item = new Wallpaper2WallDoor();
                    break;
                case "Wallpaper2WallWindow":
                    item = new Wallpaper2WallWindow();
                    break;
                case "Bandage":
                    item = new Bandage();
                    break;
                case "Camp Fire":
                    item = new CampFireItem();
                    break;
                case "Furnace":
                    item = new FurnaceItem();
                    break;
                case "Fence":
                    item = new FenceItem();
                    break;
                case "Inventory Box":
                    item = new InventoryBoxItem();
                    break;
                case "MedKit Small":
                    item = new MedKitSmall();
                    break;
                case "MedKit Medium":
                    item = new MedKitMedium();
                    break;
                case "MedKit Large":
                    item = new MedKitLarge();
                    break;
                case "Well":
                    item = new Well();
                    break;
                case "Meds":
                    item = new Meds();
                    break;
                case "Torch":
                    item = new TorchItem();
                    break;
                case "AirDropBox":
                    item = new AirDropBoxItem();
                    break;
                case "GardenBedNormal":
                    item = new GardenBedNormal();
                    break;
                // Only 'GardenBedNormal' has an id (96); the walled beds, seeds and vegetables
                // below can be built only by name.
                case "GardenBedWoodWalled":
                    item = new GardenBedWoodWalled();
                    break;
                case "GardenBedBrickWalled":
                    item = new GardenBedBrickWalled();
                    break;
                case "AubergineSeed":
                    item = new AubergineSeed();
                    break;
                case "CarrotSeed":
                    item = new CarrotSeed();
                    break;
                case "ChilliSeed":
                    item = new ChilliSeed();
                    break;
                case "CornSeed":
                    item = new CornSeed();
                    break;
                case "CucumberSeed":
                    item = new CucumberSeed();
                    break;
                case "LettuceSeed":
                    item = new LettuceSeed();
                    break;
                case "OnionSeed":
                    item = new OnionSeed();
                    break;
                case "Aubergine":
                    item = new Aubergine();
                    break;
                case "Carrot":
                    item = new Carrot();
                    break;
                case "Chilli":
                    item = new Chilli();
                    break;
                case "Corn":
                    item = new Corn();
                    break;
                case "Cucumber":
                    item = new Cucumber();
                    break;
                case "Lettuce":
                    item = new Lettuce();
                    break;
                case "Onion":
                    item = new Onion();
                    break;
                // The gasoline, generator, lamp, mechanics and liquid cases have no numeric id.
                case "GasolineCanMedium":
                    item = new GasolineCanMedium();
                    break;
                case "GasGeneratorSmall":
                    item = new GasGeneratorSmallItem();
                    break;
                case "ElectricLampMedium":
                    item = new ElectricLampMediumItem();
                    break;
                // MECHANICS
                case "CarBelts":
                    item = new CarBelts();
                    break;
                case "CarSparkPlugs":
                    item = new CarSparkPlugs();
                    break;
                case "CarWheel":
                    item = new CarWheel();
                    break;
                case "CarOil":
                    item = new CarOil();
                    break;
                // LIQUIDS
                case "Gasoline":
                    item = new Gasoline();
                    break;
            }

            // Only a string that matched no case gets here with item null, because every case
            // assigns a newly constructed object.
            if (item == null)
            {
                // A null name concatenates as an empty string, so the logged message then ends
                // right after the colon.
                UnityEngine.Debug.LogError("Item not found : " + itemId);
            } 

            // Callers must handle null, which comes from an unknown name here and, through
            // GetItemBaseByIntId, from an id whose string has no case.
            return item;    
        }
    }
}
