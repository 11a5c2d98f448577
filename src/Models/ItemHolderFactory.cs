/*
 * Turns a text item id into a new item wrapped in an ItemHolder with the given stack amount. The
 * id is checked against one long chain of exact string comparisons. The first matching branch
 * builds a fresh item object, so no two holders share an item instance. A handful of tool branches
 * also pass a durability value into the item. An id that matches no branch is logged as an error
 * and comes back as null, so every caller must handle a null holder.
 */
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Common;
using Assets.Scripts.Models.Items.Сlothing;
using Assets.Scripts.Models.Items.Construction;
using Assets.Scripts.Models.Items.Food;
using Assets.Scripts.Models.Items.Resource;
using Assets.Scripts.Models.Items.Weapon;
using Assets.Scripts.Models.Items.Recipes.Weapons;
using Assets.Scripts.Models.Items.Recipes.Furniture;
using Assets.Scripts.Models.Items.Interior.Rugs;
using Assets.Scripts.Models.Items.Recipes.Rugs;
using Assets.Scripts.Models.Items.Interior;
using Assets.Scripts.Models.Items.Interior.Furniture;
using Assets.Scripts.Models.Items.Recipes.Items;
using Assets.Scripts.Models.Items.Farming.Seeds;
using Assets.Scripts.Models.Items.Farming.Vegetables;
using Assets.Scripts.Models.Items.Farming.GardenBeds;
using Assets.Scripts.Models.Items.Mechanics;
using Assets.Scripts.Models.Items.Liquids;

namespace Assets.Scripts.Models {
	/// <summary>
	/// Has no fields, so every call to GetItem stands alone and one instance can be reused freely.
	/// </summary>
	public class ItemHolderFactory {
		/// <summary>
		/// Returns a new holder for a known id, or null after logging for an unknown one. The
		/// amount is passed into the holder unchanged, and nothing here checks it against the
		/// item's stacking flag. For example, GetItem("Bandage", 5) gives a holder of a new Bandage
		/// with amount 5. GetItem("bandage") matches nothing, because string == is ordinal and
		/// case-sensitive, so it logs and returns null.
		/// </summary>
		public ItemHolder GetItem(string itemId, int amount = 1, int currentDurability = -1) {
			// Stays null unless some branch matches, and the check after the chain relies on that
			// to detect unknown ids.
			ItemHolder itemHolder = null;
			// Branches run top to bottom and only the first match is taken. A new id that
			// duplicates an existing key would never be reached, and ids near the end cost the
			// most comparisons.
			if (itemId == "Metal Hatchet") {
				// Only the cutting and striking tools get currentDurability: the metal, stone and
				// small stone hatchets, the hammer, the sledgehammer, the machete and the crowbar.
				// Every other branch drops the argument, so its default of -1 only reaches these
				// constructors.
				itemHolder = new ItemHolder(new MetalHatchetItem(currentDurability), amount);
			}
			else if (itemId == "Stone Hatchet") {
				itemHolder = new ItemHolder(new StoneHatchetItem(currentDurability), amount);
			}
			else if (itemId == "Hammer") {
				itemHolder = new ItemHolder(new HammerItem(currentDurability), amount);
			}
			else if (itemId == "Sledgehammer") {
				itemHolder = new ItemHolder(new SledgehammerItem(currentDurability), amount);
			}
			else if (itemId == "Bow") {
				// Bow takes no durability, unlike the tools around it, so any durability given for
				// a bow is ignored.
				itemHolder = new ItemHolder(new Bow(), amount);
			}
			else if (itemId == "Arrow") {
				itemHolder = new ItemHolder(new Arrow(), amount);
			}
			else if (itemId == "Machete") {
				itemHolder = new ItemHolder(new Machete(currentDurability), amount);
			}
			else if (itemId == "Crowbar") {
				itemHolder = new ItemHolder(new Crowbar(currentDurability), amount);
			}
			else if (itemId == "Small Stone Hatchet") {
				itemHolder = new ItemHolder(new SmallStoneHatchet(currentDurability), amount);
			}
			else if (itemId == "Bayonet") {
				// Bayonet is also built without currentDurability, even though it sits among the
				// tools.
				itemHolder = new ItemHolder(new Bayonet(), amount);
			}
			else if (itemId == "Colt") {
				itemHolder = new ItemHolder(new Colt(), amount);
			}
			else if (itemId == "ColtAmmo") {
				// The key need not match the class: "ColtAmmo" builds an Ammo45ACP, so saved ids
				// must keep the key text rather than the class name.
				itemHolder = new ItemHolder(new Ammo45ACP(), amount);
			}
			else if (itemId == "M4Rifle") {
				itemHolder = new ItemHolder(new M4Rifle(), amount);
			}
			else if (itemId == "AK47Rifle") {
				itemHolder = new ItemHolder(new AK47Rifle(), amount);
			}
			else if (itemId == "M4Ammo") {
				itemHolder = new ItemHolder(new M4Ammo(), amount);
			}
			else if (itemId == "Ak47Ammo") {
				// Key casing is not uniform ("Ak47Ammo" here, "AK47Rifle" above), and ids must
				// match each one exactly as written.
				itemHolder = new ItemHolder(new Ak47Ammo(), amount);
			}
			else if (itemId == "FishingRod") {
				itemHolder = new ItemHolder(new FishingRod(), amount);
			}
			else if (itemId == "Cap") {
				itemHolder = new ItemHolder(new Cap(), amount);
			}
			else if (itemId == "Vest") {
				itemHolder = new ItemHolder(new Vest(), amount);
			}
			else if (itemId == "Pants") {
				itemHolder = new ItemHolder(new Pants(), amount);
			}
			else if (itemId == "Boots") {
				itemHolder = new ItemHolder(new Boots(), amount);
			}
			else if (itemId == "Stone") {
				// The resource keys are short names ("Stone", "Wood") that map to classes with a
				// Resource suffix.
				itemHolder = new ItemHolder(new StoneResource(), amount);
			}
			else if (itemId == "Wood") {
				itemHolder = new ItemHolder(new WoodResource(), amount);
			}
			else if (itemId == "AnimalFat") {
				itemHolder = new ItemHolder(new AnimalFat(), amount);
			}
			else if (itemId == "MetalOre") {
				itemHolder = new ItemHolder(new MetalOre(), amount);
			}
			else if (itemId == "MetalFragment") {
				itemHolder = new ItemHolder(new MetalFragment(), amount);
			}
			else if (itemId == "SulfurOre") {
				itemHolder = new ItemHolder(new SulfurOre(), amount);
			}
			else if (itemId == "Sulfur") {
				itemHolder = new ItemHolder(new Sulfur(), amount);
			}
			else if (itemId == "Wood Plank") {
				// Some keys contain spaces and others do not. The space is part of the key, so
				// "WoodPlank" would not match.
				itemHolder = new ItemHolder(new WoodPlankItem(), amount);
			}
			else if (itemId == "Cloth") {
				itemHolder = new ItemHolder(new Cloth(), amount);
			}
			else if (itemId == "GlassFragment") {
				itemHolder = new ItemHolder(new GlassFragment(), amount);
			}
			else if (itemId == "GunPowder") {
				itemHolder = new ItemHolder(new GunPowder(), amount);
			}
			else if (itemId == "SilicaSand") {
				itemHolder = new ItemHolder(new SilicaSand(), amount);
			}
			else if (itemId == "BlackEarth") {
				itemHolder = new ItemHolder(new BlackEarth(), amount);
			}
			else if (itemId == "Clay") {
				itemHolder = new ItemHolder(new Clay(), amount);
			}
			else if (itemId == "Brick") {
				itemHolder = new ItemHolder(new Brick(), amount);
			}
			else if (itemId == "Paper") {
				itemHolder = new ItemHolder(new Paper(), amount);
			}
			else if (itemId == "Bed Recipe") {
				// Recipe items have keys separate from the items they produce. For example, "Bed
				// Recipe" builds a BedRecipe, while "Bed" further down builds a BedItem.
				itemHolder = new ItemHolder(new BedRecipe(), amount);
			}
			else if (itemId == "Room Devider Recipe") {
				// The key is matched exactly as spelled here, which differs from the class name
				// RoomDividerCupboardRecipe.
				itemHolder = new ItemHolder(new RoomDividerCupboardRecipe(), amount);
			}
			else if (itemId == "Closed Cupboard Recipe") {
				itemHolder = new ItemHolder(new ClosedCupboardRecipe(), amount);
			}
			else if (itemId == "Office Desk Recipe") {
				itemHolder = new ItemHolder(new OfficeDeskRecipe(), amount);
			}
			else if (itemId == "Dinner Desk Recipe") {
				itemHolder = new ItemHolder(new DinnerDeskRecipe(), amount);
			}
			else if (itemId == "Wilson Recipe") {
				itemHolder = new ItemHolder(new WilsonRecipe(), amount);
			}
			else if (itemId == "MetalHatchetRecipe") {
				itemHolder = new ItemHolder(new MetalHatchetRecipe(), amount);
			}
			else if (itemId == "Hammer Recipe") {
				itemHolder = new ItemHolder(new HammerRecipe(), amount);
			}
			else if (itemId == "Sledgehammer Recipe") {
				itemHolder = new ItemHolder(new SledgehammerRecipe(), amount);
			}
			else if (itemId == "OldRugRecipe") {
				itemHolder = new ItemHolder(new OldRugRecipe(), amount);
			}
			else if (itemId == "BearRugRecipe") {
				itemHolder = new ItemHolder(new BearRugRecipe(), amount);
			}
			else if (itemId == "ZebraRugRecipe") {
				itemHolder = new ItemHolder(new ZebraRugRecipe(), amount);
			}
			else if (itemId == "Sheep Rug Recipe") {
				itemHolder = new ItemHolder(new SheepRugRecipe(), amount);
			}
			else if (itemId == "Coffee Rug Recipe") {
				itemHolder = new ItemHolder(new CoffeeRugRecipe(), amount);
			}
			else if (itemId == "Square Rug Recipe") {
				itemHolder = new ItemHolder(new SquareRugRecipe(), amount);
			}
			else if (itemId == "Cyrcle Rug Recipe") {
				itemHolder = new ItemHolder(new CyrcleRugRecipe(), amount);
			}
			else if (itemId == "Childhood Rug Recipe") {
				itemHolder = new ItemHolder(new ChildhoodRugRecipe(), amount);
			}
			else if (itemId == "Traditional Rug Recipe") {
				itemHolder = new ItemHolder(new TraditionalRugRecipe(), amount);
			}
			else if (itemId == "Modern Rug Recipe") {
				itemHolder = new ItemHolder(new ModernRugRecipe(), amount);
			}
			else if (itemId == "AK47Recipe") {
				// The weapon and ammo recipe keys use no spaces, unlike the furniture recipe keys
				// above.
				itemHolder = new ItemHolder(new AK47Recipe(), amount);
			}
			else if (itemId == "AK47AmmoRecipe") {
				itemHolder = new ItemHolder(new AK47AmmoRecipe(), amount);
			}
			else if (itemId == "M4Recipe") {
				itemHolder = new ItemHolder(new M4Recipe(), amount);
			}
			else if (itemId == "M4AmmoRecipe") {
				itemHolder = new ItemHolder(new M4AmmoRecipe(), amount);
			}
			else if (itemId == "WhiteWoodBedRecipe") {
				// Each of the five WhiteWood recipe keys has a matching item key without the
				// "Recipe" suffix further down.
				itemHolder = new ItemHolder(new WhiteWoodBedRecipe(), amount);
			}
			else if (itemId == "WhiteWoodCouchRecipe") {
				itemHolder = new ItemHolder(new WhiteWoodCouchRecipe(), amount);
			}
			else if (itemId == "WhiteWoodCupboardRecipe") {
				itemHolder = new ItemHolder(new WhiteWoodCupboardRecipe(), amount);
			}
			else if (itemId == "WhiteWoodNightstandRecipe") {
				itemHolder = new ItemHolder(new WhiteWoodNightstandRecipe(), amount);
			}
			else if (itemId == "WhiteWoodTableRecipe") {
				itemHolder = new ItemHolder(new WhiteWoodTableRecipe(), amount);
			}
			else if (itemId == "Wilson") {
				// "Wilson" and "Wilson Recipe" are separate keys, building the item and its recipe
				// respectively.
				itemHolder = new ItemHolder(new Wilson(), amount);
			}
			else if (itemId == "Bed") {
				itemHolder = new ItemHolder(new BedItem(), amount);
			}
			else if (itemId == "CupboardRoomDivider") {
				// The placed cupboard keys put "Cupboard" first, while their classes put it last
				// (RoomDividerCupboardItem, ClosedCupboardItem).
				itemHolder = new ItemHolder(new RoomDividerCupboardItem(), amount);
			}
			else if (itemId == "CupboardClosed") {
				itemHolder = new ItemHolder(new ClosedCupboardItem(), amount);
			}
			else if (itemId == "OfficeDesk") {
				itemHolder = new ItemHolder(new OfficeDeskItem(), amount);
			}
			else if (itemId == "DinnerDesk") {
				itemHolder = new ItemHolder(new DinnerDeskItem(), amount);
			}
			else if (itemId == "Workbench") {
				// Workbench and Oil Lamp have no recipe key in this chain.
				itemHolder = new ItemHolder(new WorkbenchItem(), amount);
			}
			else if (itemId == "Oil Lamp") {
				itemHolder = new ItemHolder(new OilLamp(), amount);
			}
			else if (itemId == "WhiteWoodBed") {
				itemHolder = new ItemHolder(new WhiteWoodBedItem(), amount);
			}
			else if (itemId == "WhiteWoodCouch") {
				itemHolder = new ItemHolder(new WhiteWoodCouchItem(), amount);
			}
			else if (itemId == "WhiteWoodCupboard") {
				itemHolder = new ItemHolder(new WhiteWoodCupboardItem(), amount);
			}
			else if (itemId == "WhiteWoodNightstand") {
				itemHolder = new ItemHolder(new WhiteWoodNightstandItem(), amount);
			}
			else if (itemId == "WhiteWoodTable") {
				itemHolder = new ItemHolder(new WhiteWoodTableItem(), amount);
			}
			else if (itemId == "Old Rug") {
				// Each rug key here is its recipe key with the word "Recipe" taken off, spacing
				// kept, such as "Old Rug" and "Old Rug Recipe". The one exception is
				// "OldRugRecipe", whose recipe key has no spaces.
				itemHolder = new ItemHolder(new OldRug(), amount);
			}
			else if (itemId == "Bear Rug") {
				itemHolder = new ItemHolder(new BearRug(), amount);
			}
			else if (itemId == "Zebra Rug") {
				itemHolder = new ItemHolder(new ZebraRug(), amount);
			}
			else if (itemId == "Sheep Rug") {
				itemHolder = new ItemHolder(new SheepRug(), amount);
			}
			else if (itemId == "Coffee Rug") {
				itemHolder = new ItemHolder(new CoffeeRug(), amount);
			}
			else if (itemId == "Square Rug") {
				itemHolder = new ItemHolder(new SquareRug(), amount);
			}
			else if (itemId == "Cyrcle Rug") {
				itemHolder = new ItemHolder(new CyrcleRug(), amount);
			}
			else if (itemId == "Childhood Rug") {
				itemHolder = new ItemHolder(new ChildhoodRug(), amount);
			}
			else if (itemId == "Traditional Rug") {
				itemHolder = new ItemHolder(new TraditionalRug(), amount);
			}
			else if (itemId == "Modern Rug") {
				itemHolder = new ItemHolder(new ModernRug(), amount);
			}
			else if (itemId == "Bottled Water") {
				itemHolder = new ItemHolder(new BottledWater(), amount);
			}
			else if (itemId == "Empty Bottled Water") {
				// The key "Empty Bottled Water" builds the class EmptyBottleWater, whose name
				// differs slightly.
				itemHolder = new ItemHolder(new EmptyBottleWater(), amount);
			}
			else if (itemId == "Fish Canned Food") {
				// The key "Fish Canned Food" builds the class CannedFood, which has a shorter
				// name.
				itemHolder = new ItemHolder(new CannedFood(), amount);
			}
			else if (itemId == "Meat") {
				itemHolder = new ItemHolder(new Meat(), amount);
			}
			else if (itemId == "Meat Grilled") {
				// Raw and grilled food are separate keys and separate classes (Meat and
				// MeatGrilled, SeaBream and SeaBreamGrilled).
				itemHolder = new ItemHolder(new MeatGrilled(), amount);
			}
			else if (itemId == "CoffeePack") {
				itemHolder = new ItemHolder(new CoffeePack(), amount);
			}
			else if (itemId == "SeaBream") {
				itemHolder = new ItemHolder(new SeaBream(), amount);
			}
			else if (itemId == "SeaBreamGrilled") {
				itemHolder = new ItemHolder(new SeaBreamGrilled(), amount);
			}
			else if (itemId == "Wood Foundation") {
				// The construction parts follow, built without durability or any other argument.
				itemHolder = new ItemHolder(new WoodFoundation(), amount);
			}
			else if (itemId == "Wood Wall") {
				itemHolder = new ItemHolder(new WoodWall(), amount);
			}
			else if (itemId == "Wood Wall Window") {
				itemHolder = new ItemHolder(new WoodWallWindow(), amount);
			}
			else if (itemId == "Wood Wall Door") {
				itemHolder = new ItemHolder(new WoodWallDoor(), amount);
			}
			else if (itemId == "Wood Ceiling") {
				itemHolder = new ItemHolder(new WoodCeiling(), amount);
			}
			else if (itemId == "Wooden Stairs") {
				itemHolder = new ItemHolder(new WoodenStairs(), amount);
			}
			else if (itemId == "Glass Window Wall") {
				itemHolder = new ItemHolder(new GlassWindowWall(), amount);
			}
			else if (itemId == "Stone Wall") {
				itemHolder = new ItemHolder(new StoneWall(), amount);
			}
			else if (itemId == "Stone Foundation") {
				itemHolder = new ItemHolder(new StoneFoundation(), amount);
			}
			else if (itemId == "Stone Wall Door") {
				itemHolder = new ItemHolder(new StoneWallDoor(), amount);
			}
			else if (itemId == "BrickWall") {
				itemHolder = new ItemHolder(new BrickWall(), amount);
			}
			else if (itemId == "BrickWallDoor") {
				itemHolder = new ItemHolder(new BrickWallDoor(), amount);
			}
			else if (itemId == "BrickWallWindow") {
				itemHolder = new ItemHolder(new BrickWallWindow(), amount);
			}
			else if (itemId == "BrickFoundation") {
				itemHolder = new ItemHolder(new BrickFoundation(), amount);
			}
			else if (itemId == "Wallpaper1Wall") {
				// Each wallpaper variant has three keys: a plain wall, a wall with a door and a
				// wall with a window.
				itemHolder = new ItemHolder(new Wallpaper1Wall(), amount);
			}
			else if (itemId == "Wallpaper1WallDoor") {
				itemHolder = new ItemHolder(new Wallpaper1WallDoor(), amount);
			}
			else if (itemId == "Wallpaper1WallWindow") {
				itemHolder = new ItemHolder(new Wallpaper1WallWindow(), amount);
			}
			else if (itemId == "Wallpaper2Wall") {
				itemHolder = new ItemHolder(new Wallpaper2Wall(), amount);
			}
			else if (itemId == "Wallpaper2WallDoor") {
				itemHolder = new ItemHolder(new Wallpaper2WallDoor(), amount);
			}
			else if (itemId == "Wallpaper2WallWindow") {
				itemHolder = new ItemHolder(new Wallpaper2WallWindow(), amount);
			}
			else if (itemId == "Bandage") {
				itemHolder = new ItemHolder(new Bandage(), amount);
			}
			else if (itemId == "Camp Fire") {
				// For the Common items whose classes are shown, the key equals the Name each
				// constructor sets, such as "Camp Fire", "Furnace", "Fence", "Bandage",
				// "AirDropBox" and "ElectricLampMedium". For those items, the Name string leads
				// back to this branch.
				itemHolder = new ItemHolder(new CampFireItem(), amount);
			}
			else if (itemId == "Furnace") {
				itemHolder = new ItemHolder(new FurnaceItem(), amount);
			}
			else if (itemId == "Fence") {
				itemHolder = new ItemHolder(new FenceItem(), amount);
			}
			else if (itemId == "Inventory Box") {
				itemHolder = new ItemHolder(new InventoryBoxItem(), amount);
			}
			else if (itemId == "MedKit Small") {
				// The three medkit sizes are three separate keys and classes.
				itemHolder = new ItemHolder(new MedKitSmall(), amount);
			}
			else if (itemId == "MedKit Medium") {
				itemHolder = new ItemHolder(new MedKitMedium(), amount);
			}
			else if (itemId == "MedKit Large") {
				itemHolder = new ItemHolder(new MedKitLarge(), amount);
			}
			else if (itemId == "Well") {
				itemHolder = new ItemHolder(new Well(), amount);
			}
			else if (itemId == "Meds") {
				itemHolder = new ItemHolder(new Meds(), amount);
			}
			else if (itemId == "Torch") {
				itemHolder = new ItemHolder(new TorchItem(), amount);
			}
			else if (itemId == "AirDropBox") {
				// "AirDropBox" matches the Name set in AirDropBoxItem's constructor.
				itemHolder = new ItemHolder(new AirDropBoxItem(), amount);
			}
			else if (itemId == "GardenBedNormal") {
				// The garden bed keys equal their class names.
				itemHolder = new ItemHolder(new GardenBedNormal(), amount);
			}
			else if (itemId == "GardenBedWoodWalled") {
				itemHolder = new ItemHolder(new GardenBedWoodWalled(), amount);
			}
			else if (itemId == "GardenBedBrickWalled") {
				itemHolder = new ItemHolder(new GardenBedBrickWalled(), amount);
			}
			else if (itemId == "AubergineSeed") {
				// Seed keys carry a "Seed" suffix, and the vegetable keys further down are the
				// same words without it.
				itemHolder = new ItemHolder(new AubergineSeed(), amount);
			}
			else if (itemId == "CarrotSeed") {
				itemHolder = new ItemHolder(new CarrotSeed(), amount);
			}
			else if (itemId == "ChilliSeed") {
				itemHolder = new ItemHolder(new ChilliSeed(), amount);
			}
			else if (itemId == "CornSeed") {
				itemHolder = new ItemHolder(new CornSeed(), amount);
			}
			else if (itemId == "CucumberSeed") {
				itemHolder = new ItemHolder(new CucumberSeed(), amount);
			}
			else if (itemId == "LettuceSeed") {
				itemHolder = new ItemHolder(new LettuceSeed(), amount);
			}
			else if (itemId == "OnionSeed") {
				itemHolder = new ItemHolder(new OnionSeed(), amount);
			}
			else if (itemId == "Aubergine") {
				itemHolder = new ItemHolder(new Aubergine(), amount);
			}
			else if (itemId == "Carrot") {
				itemHolder = new ItemHolder(new Carrot(), amount);
			}
			else if (itemId == "Chilli") {
				itemHolder = new ItemHolder(new Chilli(), amount);
			}
			else if (itemId == "Corn") {
				itemHolder = new ItemHolder(new Corn(), amount);
			}
			else if (itemId == "Cucumber") {
				itemHolder = new ItemHolder(new Cucumber(), amount);
			}
			else if (itemId == "Lettuce") {
				itemHolder = new ItemHolder(new Lettuce(), amount);
			}
			else if (itemId == "Onion") {
				itemHolder = new ItemHolder(new Onion(), amount);
			}
			else if (itemId == "GasolineCanMedium") {
				// The mechanics and fuel items follow. Of these, only the generator and the lamp
				// map to classes with an "Item" suffix.
				itemHolder = new ItemHolder(new GasolineCanMedium(), amount);
			}
			else if (itemId == "GasGeneratorSmall") {
				itemHolder = new ItemHolder(new GasGeneratorSmallItem(), amount);
			}
			else if (itemId == "ElectricLampMedium") {
				itemHolder = new ItemHolder(new ElectricLampMediumItem(), amount);
			}
			else if (itemId == "CarOil") {
				itemHolder = new ItemHolder(new CarOil(), amount);
			}
			else if (itemId == "CarBelts") {
				itemHolder = new ItemHolder(new CarBelts(), amount);
			}
			else if (itemId == "CarSparkPlugs") {
				itemHolder = new ItemHolder(new CarSparkPlugs(), amount);
			}
			else if (itemId == "CarWheel") {
				itemHolder = new ItemHolder(new CarWheel(), amount);
			}
			else if (itemId == "Gasoline") {
				// This is the last branch. A new id added past it still has to come before the
				// null check below.
				itemHolder = new ItemHolder(new Gasoline(), amount);
			}

			// Reached for any unmatched id, including a null itemId, since null == a literal is
			// false in every branch. The error is logged and nothing is thrown.
			if (itemHolder == null) {
				UnityEngine.Debug.LogError("Item not found : " + itemId);
			}

			// Returns null when nothing matched, so callers must check the result before using the
			// holder.
			return itemHolder;
		}
	}
}
