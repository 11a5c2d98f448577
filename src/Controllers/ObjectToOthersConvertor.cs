/*
 * Converts loosely typed save data, made of nested Dictionary<string, object> and List<object>
 * values, into the game's typed save models. Small helpers convert flat dictionaries and lists of
 * scalars, and the larger converters build on them. ObjDictToDictOfSavedScenes walks each scene
 * into construction squares, ground items, garden beds and cars, and ground items and cars both
 * pass their nested inventories to ObjToInventoryBaseList. Every converter returns a fresh empty
 * or default-filled result when its argument is null. Optional keys are checked with ContainsKey
 * and given defaults, while required keys are indexed directly, so a missing required key throws
 * KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Models;
using Assets.Scripts.Models.MapConstructions;

namespace Assets.Scripts.Controllers
{
	public static class ObjectToOthersConvertor
	{
		/// <summary>
		/// Each element goes through Convert.ToSingle, so a null element becomes 0, a numeric
		/// string such as "2.5" is parsed, and a non-numeric string throws FormatException.
		/// </summary>
		public static List<float> ListObjToFloats(this List<object> inputList)
		{
			List<float> floats = new List<float>();
			if (inputList == null) return floats;
			foreach (var input in inputList)
			{
				floats.Add(Convert.ToSingle(input));
			}
			return floats;
		}

		/// <summary>
		/// Keeps every key unchanged and converts each value with Convert.ToSingle, so a null value
		/// maps to 0f.
		/// </summary>
		public static Dictionary<string, float> DictObjToFloats(this Dictionary<string, object> inputDict)
		{
			Dictionary<string, float> floats = new Dictionary<string, float>();
			if (inputDict == null) return floats;
			foreach (var item in inputDict)
			{
				floats[item.Key] = Convert.ToSingle(item.Value);
			}
			return floats;
		}

		/// <summary>
		/// Convert.ToInt32 rounds fractional values to the nearest even integer, so 2.5 becomes 2
		/// and 3.5 becomes 4. A null value becomes 0, and a value outside the int range throws
		/// OverflowException.
		/// </summary>
		public static Dictionary<string, int> DictObjToInt(this Dictionary<string, object> inputDict)
		{
			Dictionary<string, int> values = new Dictionary<string, int>();
			if (inputDict == null) return values;
			foreach (var item in inputDict)
			{
				values[item.Key] = Convert.ToInt32(item.Value);
			}
			return values;
		}

		/// <summary>
		/// Unlike the other helpers this uses an as-cast rather than Convert, so only values that
		/// already are strings survive; a stored number such as 5 becomes null, not "5". It is also
		/// a plain static method rather than an extension method.
		/// </summary>
		public static Dictionary<string, string> DictObjToString(Dictionary<string, object> inputDict)
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			if (inputDict == null) return values;
			foreach (var item in inputDict)
			{
				values[item.Key] = item.Value as string;
			}
			return values;
		}

		/// <summary>
		/// Convert.ToBoolean accepts bools, numbers (non-zero is true) and the strings "True" or
		/// "False" in any case; null gives false and any other string throws FormatException.
		/// </summary>
		public static Dictionary<string, bool> DictObjToBool(this Dictionary<string, object> inputDict)
		{
			Dictionary<string, bool> values = new Dictionary<string, bool>();
			if (inputDict == null) return values;
			foreach (var item in inputDict)
			{
				values[item.Key] = Convert.ToBoolean(item.Value);
			}
			return values;
		}

		/// <summary>
		/// Exactly six keys are indexed directly and must exist: the item and amount maps for
		/// regular, quick and equip slots. Every durability, ammo, fluid and condition map is
		/// looked up with ContainsKey first. Any map that is missing or not a dictionary is
		/// replaced by an empty one before conversion, so none of the map fields set here is ever
		/// null.
		/// </summary>
		public static InventorySaveModel ObjToPlayerInventory(this object inventoryObj)
		{
			var inventory = new InventorySaveModel();

			if (inventoryObj == null) return inventory;

			// A non-null argument must be a Dictionary<string, object>; any other type leaves this
			// null and the first lookup below fails.
			var inventoryDict = inventoryObj as Dictionary<string, object>;

			var itemsInSlots = inventoryDict["ItemsInSlots"] as Dictionary<string, object>;
			if (itemsInSlots == null) itemsInSlots = new Dictionary<string, object>();
			inventory.ItemsInSlots = DictObjToString(itemsInSlots);

			var itemsAmountInSlots = inventoryDict["ItemsAmountInSlots"] as Dictionary<string, object>;
			if (itemsAmountInSlots == null) itemsAmountInSlots = new Dictionary<string, object>();
			inventory.ItemsAmountInSlots = DictObjToInt(itemsAmountInSlots);

			var itemsCurrentDurabilityInSlots = inventoryDict.ContainsKey("ItemsCurrentDurabilityInSlots") ? inventoryDict["ItemsCurrentDurabilityInSlots"] as Dictionary<string, object> : null;
			if (itemsCurrentDurabilityInSlots == null) itemsCurrentDurabilityInSlots = new Dictionary<string, object>();
			inventory.ItemsCurrentDurabilityInSlots = DictObjToInt(itemsCurrentDurabilityInSlots);

			var ammoInSlots = inventoryDict.ContainsKey("AmmoInSlots") ? inventoryDict["AmmoInSlots"] as Dictionary<string, object> : null;
			if (ammoInSlots == null) ammoInSlots = new Dictionary<string, object>();
			inventory.AmmoInSlots = DictObjToInt(ammoInSlots);

			var itemsCurrentFluidAmountInSlots = inventoryDict.ContainsKey("ItemsCurrentFluidAmountInSlots") ? inventoryDict["ItemsCurrentFluidAmountInSlots"] as Dictionary<string, object> : null;
			if (itemsCurrentFluidAmountInSlots == null) itemsCurrentFluidAmountInSlots = new Dictionary<string, object>();
			// Fluid amounts and conditions are fractional and go through DictObjToFloats, while
			// durability, ammo and item amounts are rounded to int by DictObjToInt.
			inventory.ItemsCurrentFluidAmountInSlots = DictObjToFloats(itemsCurrentFluidAmountInSlots);

			var itemsCurrentConditionsInSlots = inventoryDict.ContainsKey("ItemsCurrentConditionsInSlots") ? inventoryDict["ItemsCurrentConditionsInSlots"] as Dictionary<string, object> : null;
			if (itemsCurrentConditionsInSlots == null) itemsCurrentConditionsInSlots = new Dictionary<string, object>();
			inventory.ItemsCurrentConditionsInSlots = DictObjToFloats(itemsCurrentConditionsInSlots);

			var itemsInQuickSlots = inventoryDict["ItemsInQuickSlots"] as Dictionary<string, object>;
			if (itemsInQuickSlots == null) itemsInQuickSlots = new Dictionary<string, object>();
			inventory.ItemsInQuickSlots = DictObjToString(itemsInQuickSlots);

			var itemsAmountInQuickSlots = inventoryDict["ItemsAmountInQuickSlots"] as Dictionary<string, object>;
			if (itemsAmountInQuickSlots == null) itemsAmountInQuickSlots = new Dictionary<string, object>();
			inventory.ItemsAmountInQuickSlots = DictObjToInt(itemsAmountInQuickSlots);

			var itemsCurrentDurabilityInQuickSlots = inventoryDict.ContainsKey("ItemsCurrentDurabilityInQuickSlots") ? inventoryDict["ItemsCurrentDurabilityInQuickSlots"] as Dictionary<string, object> : null;
			if (itemsCurrentDurabilityInQuickSlots == null) itemsCurrentDurabilityInQuickSlots = new Dictionary<string, object>();
			inventory.ItemsCurrentDurabilityInQuickSlots = DictObjToInt(itemsCurrentDurabilityInQuickSlots);

			var ammoInQuickSlots = inventoryDict.ContainsKey("AmmoInQuickSlots") ? inventoryDict["AmmoInQuickSlots"] as Dictionary<string, object> : null;
			if (ammoInQuickSlots == null) ammoInQuickSlots = new Dictionary<string, object>();
			inventory.AmmoInQuickSlots = DictObjToInt(ammoInQuickSlots);

			var itemsCurrentFluidAmountInQuickSlots = inventoryDict.ContainsKey("ItemsCurrentFluidAmountInQuickSlots") ? inventoryDict["ItemsCurrentFluidAmountInQuickSlots"] as Dictionary<string, object> : null;
			if (itemsCurrentFluidAmountInQuickSlots == null) itemsCurrentFluidAmountInQuickSlots = new Dictionary<string, object>();
			inventory.ItemsCurrentFluidAmountInQuickSlots = DictObjToFloats(itemsCurrentFluidAmountInQuickSlots);

			var itemsCurrentConditionsInQuickSlots = inventoryDict.ContainsKey("ItemsCurrentConditionsInQuickSlots") ? inventoryDict["ItemsCurrentConditionsInQuickSlots"] as Dictionary<string, object> : null;
			if (itemsCurrentConditionsInQuickSlots == null) itemsCurrentConditionsInQuickSlots = new Dictionary<string, object>();
			inventory.ItemsCurrentConditionsInQuickSlots = DictObjToFloats(itemsCurrentConditionsInQuickSlots);

			var itemsInEquipSlots = inventoryDict["ItemsInEquipSlots"] as Dictionary<string, object>;
			if (itemsInEquipSlots == null) itemsInEquipSlots = new Dictionary<string, object>();
			inventory.ItemsInEquipSlots = DictObjToString(itemsInEquipSlots);

			var itemsAmountInEquipSlots = inventoryDict["ItemsAmountInEquipSlots"] as Dictionary<string, object>;
			if (itemsAmountInEquipSlots == null) itemsAmountInEquipSlots = new Dictionary<string, object>();
			inventory.ItemsAmountInEquipSlots = DictObjToInt(itemsAmountInEquipSlots);

			var itemsCurrentDurabilityInEquipSlots = inventoryDict.ContainsKey("ItemsCurrentDurabilityInEquipSlots") ? inventoryDict["ItemsCurrentDurabilityInEquipSlots"] as Dictionary<string, object> : null;
			if (itemsCurrentDurabilityInEquipSlots == null) itemsCurrentDurabilityInEquipSlots = new Dictionary<string, object>();
			inventory.ItemsCurrentDurabilityInEquipSlots = DictObjToInt(itemsCurrentDurabilityInEquipSlots);

			// Equip-slot fluid amounts are not read from the input; the model always gets a fresh
			// empty map here.
			inventory.ItemsCurrentFluidAmountInEquipSlots = new Dictionary<string, float>();


			return inventory;
		}

		/// <summary>
		/// Each element must be a dictionary with PosX, PosZ, Height and StagesList keys.
		/// FoundationItemId is optional and defaults to "Wood Foundation" when its key is absent.
		/// </summary>
		public static List<ConstructionSquare> ListObjToConstructionSquares(this List<object> inputList)
		{
			var squares = new List<ConstructionSquare>();

			if (inputList == null) return squares;

			foreach (var input in inputList)
			{
				var squareObj = input as Dictionary<string, object>;
				var square = new ConstructionSquare();

				square.FoundationItemId = "Wood Foundation";
				if (squareObj.ContainsKey("FoundationItemId"))
				{
					// If the key is present but its value is not a string, the id becomes null
					// rather than keeping the default.
					square.FoundationItemId = squareObj["FoundationItemId"] as string;
				}
			
				// Positions go through Convert.ToInt32, so a stored 3.5 becomes 4 and a stored 2.5
				// becomes 2 before SetPosition.
				square.SetPosition(Convert.ToInt32(squareObj["PosX"]), Convert.ToInt32(squareObj["PosZ"]));
				square.Height = Convert.ToSingle(squareObj["Height"]);
				square.StagesList = new List<Dictionary<string, string>>();
				var stagesListObjList = squareObj["StagesList"] as List<object>;
				// When StagesList is null or not a list, the loop moves on before squares.Add, so
				// that square does not appear in the result at all.
				if (stagesListObjList == null)
				{
					continue;
				}

				foreach (var stage in stagesListObjList)
				{
					var stageObj = stage as Dictionary<string, object>;
					// An element that is not a dictionary becomes an empty stage map, because
					// DictObjToString returns an empty map for null.
					square.StagesList.Add(DictObjToString(stageObj));
				}
				squares.Add(square);
			}
			return squares;
		}

		/// <summary>
		/// Name, hit points, position and the three rotation angles are required keys. PowerLineId,
		/// FuelAmount and IsWorking default to 0, 0f and false when absent. InventoryList is
		/// assigned only when present and non-null, and otherwise keeps the model's initial value.
		/// </summary>
		public static List<GroundItemSaveModel> ObjToGroundItems(this List<object> groundItemsObjList)
		{
			var groundItems = new List<GroundItemSaveModel>();
			if (groundItemsObjList == null) return groundItems;

			foreach (var groundItemObj in groundItemsObjList)
			{
				var groundItemsDict = groundItemObj as Dictionary<string, object>;
				var groundItem = new GroundItemSaveModel();
				groundItem.ItemName = Convert.ToString(groundItemsDict["ItemName"]);
				groundItem.CurrentHp = Convert.ToSingle(groundItemsDict["CurrentHp"]);
				groundItem.PosX = Convert.ToSingle(groundItemsDict["PosX"]);
				groundItem.PosY = Convert.ToSingle(groundItemsDict["PosY"]);
				groundItem.PosZ = Convert.ToSingle(groundItemsDict["PosZ"]);
				groundItem.Pitch = Convert.ToSingle(groundItemsDict["Pitch"]);
				groundItem.Roll = Convert.ToSingle(groundItemsDict["Roll"]);
				groundItem.Yaw = Convert.ToSingle(groundItemsDict["Yaw"]);

				groundItem.PowerLineId = groundItemsDict.ContainsKey("PowerLineId") ? Convert.ToInt32(groundItemsDict["PowerLineId"]) : 0;
				groundItem.FuelAmount = groundItemsDict.ContainsKey("FuelAmount") ? Convert.ToSingle(groundItemsDict["FuelAmount"]) : 0f;
				groundItem.IsWorking = groundItemsDict.ContainsKey("IsWorking") && Convert.ToBoolean(groundItemsDict["IsWorking"]);

				if (groundItemsDict.ContainsKey("InventoryList") && groundItemsDict["InventoryList"] != null)
				{
					groundItem.InventoryList = ObjToInventoryBaseList(groundItemsDict["InventoryList"]);
				}
				
				groundItems.Add(groundItem);
			}
			return groundItems;
		}

		/// <summary>
		/// Every field here is a required key: the part and wheel conditions, gas level, position
		/// and rotation. Only InventoryList is optional, and it goes through the same
		/// ObjToInventoryBaseList path as ground items.
		/// </summary>
		public static List<CarSaveModel> ObjToCarList(List<object> carsObjList)
		{
			var cars = new List<CarSaveModel>();
			if (carsObjList == null) return cars;

			foreach (var carObj in carsObjList)
			{
				var carDict = carObj as Dictionary<string, object>;
				var car = new CarSaveModel();
				car.CarName = Convert.ToString(carDict["CarName"]);
				car.BeltCondition = Convert.ToSingle(carDict["BeltCondition"]);
				car.BodyCondition = Convert.ToSingle(carDict["BodyCondition"]);
				car.GasLevel = Convert.ToSingle(carDict["GasLevel"]);
				car.OilCondition = Convert.ToSingle(carDict["OilCondition"]);
				car.SparkPlugsCondition = Convert.ToSingle(carDict["SparkPlugsCondition"]);
				car.WheelFLCondition = Convert.ToSingle(carDict["WheelFLCondition"]);
				car.WheelFRCondition = Convert.ToSingle(carDict["WheelFRCondition"]);
				car.WheelRLCondition = Convert.ToSingle(carDict["WheelRLCondition"]);
				car.WheelRRCondition = Convert.ToSingle(carDict["WheelRRCondition"]);
				car.PosX = Convert.ToSingle(carDict["PosX"]);
				car.PosY = Convert.ToSingle(carDict["PosY"]);
				car.PosZ = Convert.ToSingle(carDict["PosZ"]);
				car.RotX = Convert.ToSingle(carDict["RotX"]);
				car.RotY = Convert.ToSingle(carDict["RotY"]);
				car.RotZ = Convert.ToSingle(carDict["RotZ"]);
				if (carDict.ContainsKey("InventoryList") && carDict["InventoryList"] != null)
				{
					car.InventoryList = ObjToInventoryBaseList(carDict["InventoryList"]);
				}
				cars.Add(car);
			}
			return cars;
		}

		/// <summary>
		/// All six keys are required. StartTime uses Convert.ToDateTime, which parses a string with
		/// the current culture's date format, so a value written under one culture may fail to
		/// parse under another or be read differently.
		/// </summary>
		public static List<Assets.Scripts.Models.Items.Farming.GardenBedModel> ObjToGardenBeds(List<object> gardenBedsObjList)
		{
			var gardenBeds = new List<Assets.Scripts.Models.Items.Farming.GardenBedModel>();
			if (gardenBedsObjList == null) return gardenBeds;

			foreach (var gardenBedObj in gardenBedsObjList)
			{
				var gardenBedDict = gardenBedObj as Dictionary<string, object>;
				var gardenBed = new Assets.Scripts.Models.Items.Farming.GardenBedModel();
				gardenBed.CurrentPlant = Convert.ToString(gardenBedDict["CurrentPlant"]);
				gardenBed.GardenBedName = Convert.ToString(gardenBedDict["GardenBedName"]);
				gardenBed.StartTime = Convert.ToDateTime(gardenBedDict["StartTime"]);
				gardenBed.PosX = Convert.ToSingle(gardenBedDict["PosX"]);
				gardenBed.PosY = Convert.ToSingle(gardenBedDict["PosY"]);
				gardenBed.PosZ = Convert.ToSingle(gardenBedDict["PosZ"]);
				gardenBeds.Add(gardenBed);
			}
			return gardenBeds;
		}

		/// <summary>
		/// The outer key becomes SceneName and is reused as the output key, so output keys match
		/// input keys one to one. ConstructionSquares is required. GroundItems, GardenBeds and Cars
		/// are optional; when they are absent or not lists, their converters receive null and
		/// return empty lists.
		/// </summary>
		public static Dictionary<string, SceneSaveModel> ObjDictToDictOfSavedScenes(this Dictionary<string, object> objDictionary)
		{
			var savedScenes = new Dictionary<string, SceneSaveModel>();
			if (objDictionary == null) return savedScenes;

			foreach (var savedSceneObj in objDictionary)
			{
				var savedScene = new SceneSaveModel();
				savedScene.SceneName = savedSceneObj.Key;
				var savedSceneDict = savedSceneObj.Value as Dictionary<string, object>;
				savedScene.ConstructionSquares = ListObjToConstructionSquares(savedSceneDict["ConstructionSquares"] as List<object>);
				savedScene.GroundItems = ObjToGroundItems(savedSceneDict.ContainsKey("GroundItems") ? savedSceneDict["GroundItems"] as List<object> : null);
				savedScene.GardenBeds = ObjToGardenBeds(savedSceneDict.ContainsKey("GardenBeds") ? savedSceneDict["GardenBeds"] as List<object> : null);
				savedScene.Cars = ObjToCarList(savedSceneDict.ContainsKey("Cars") ? savedSceneDict["Cars"] as List<object> : null);

				savedScenes[savedScene.SceneName] = savedScene;
			}
			return savedScenes;
		}

		/// <summary>
		/// Expects a dictionary whose InventoryList key holds a list of inventories. Each inventory
		/// may carry SlotAmount and Items, and Items is left unassigned when its key is absent.
		/// Inside each item, ItemName and Amount are required. A missing CurrentDurability becomes
		/// -1, and a missing AmmoAmount, FluidAmount or Condition becomes 0.
		/// </summary>
		public static InventoryBaseListSaveModel ObjToInventoryBaseList(object inventoryListObj)
		{
			var inventoryBaseList = new InventoryBaseListSaveModel();
			inventoryBaseList.InventoryList = new List<InventoryBaseSaveModel>();
			if (inventoryListObj == null) return inventoryBaseList;

			var inventoryObjList = (inventoryListObj as Dictionary<string, object>)["InventoryList"] as List<object>;

			foreach (var inventoryObj in inventoryObjList)
			{
				var inventoryBase = new InventoryBaseSaveModel();
				var inventoryBaseDict = inventoryObj as Dictionary<string, object>;
				if (inventoryBaseDict.ContainsKey("SlotAmount"))
				{
					inventoryBase.SlotAmount = Convert.ToInt32(inventoryBaseDict["SlotAmount"]);
				}

				if (inventoryBaseDict.ContainsKey("Items"))
				{
					inventoryBase.Items = new List<ItemHolderSaveModel>();
					var itemsList = inventoryBaseDict["Items"] as List<object>;
					foreach (var item in itemsList)
					{
						var itemHolder = new ItemHolderSaveModel();
						var itemDict = item as Dictionary<string, object>;
						itemHolder.ItemName = Convert.ToString(itemDict["ItemName"]);
						itemHolder.Amount = Convert.ToInt32(itemDict["Amount"]);
						if (itemDict.ContainsKey("CurrentDurability"))
						{
							itemHolder.CurrentDurability = Convert.ToInt32(itemDict["CurrentDurability"]);
						}
						else
						{
							// Uses -1 rather than 0 for an absent durability, so it can be told
							// apart from a stored durability of 0.
							itemHolder.CurrentDurability = -1;
						}

						if (itemDict.ContainsKey("AmmoAmount"))
						{
							itemHolder.AmmoAmount = Convert.ToInt32(itemDict["AmmoAmount"]);
						}
						else
						{
							itemHolder.AmmoAmount = 0;
						}
						if (itemDict.ContainsKey("FluidAmount"))
						{
							itemHolder.FluidAmount = Convert.ToSingle(itemDict["FluidAmount"]);
						}
						else
						{
							itemHolder.FluidAmount = 0f;
						}
						if (itemDict.ContainsKey("Condition"))
						{
							itemHolder.Condition = Convert.ToSingle(itemDict["Condition"]);
						}
						else
						{
							itemHolder.Condition = 0f;
						}
						inventoryBase.Items.Add(itemHolder);
					}
				}

				inventoryBaseList.InventoryList.Add(inventoryBase);
			}
			return inventoryBaseList;
		}

		/// <summary>
		/// Only ItemName is read from each element and other keys are ignored. A null ItemName
		/// becomes an empty string through Convert.ToString.
		/// </summary>
		public static List<ItemBaseSaveModel> ListObjToListItemBase(this List<object> inputList)
		{
			var list = new List<ItemBaseSaveModel>();
			if (inputList == null) return list;
			foreach (var input in inputList)
			{
				var itemSaveModel = new ItemBaseSaveModel();
				var dictObj = input as Dictionary<string, object>;
				itemSaveModel.ItemName = Convert.ToString(dictObj["ItemName"]);
				list.Add(itemSaveModel);
			}
			return list;
		}

		/// <summary>
		/// Fills the model only when all three keys exist, ItemName and StartCraftTime are
		/// non-empty strings, and ItemAmount is above zero; otherwise every field keeps its
		/// default. For example, an ItemAmount of 0, or a numeric StartCraftTime that the as-cast
		/// turns into null, leaves the result blank.
		/// </summary>
		public static SavedCraftSaveModel DictStringObjToSavedCraft(this Dictionary<string, object> inputDict)
		{
			SavedCraftSaveModel savedCraft = new SavedCraftSaveModel();

			if (inputDict == null) return savedCraft;

			if (inputDict.ContainsKey("ItemName") && inputDict.ContainsKey("ItemAmount") && inputDict.ContainsKey("StartCraftTime"))
			{
		
				string itemName = inputDict["ItemName"] as string;
				string startCraftTime = inputDict["StartCraftTime"] as string;
				// ItemAmount is converted before the check below, so a non-numeric string throws
				// FormatException here instead of being rejected.
				int itemAmount = Convert.ToInt32(inputDict["ItemAmount"]);

				if (!string.IsNullOrEmpty(itemName) && !string.IsNullOrEmpty(startCraftTime) && itemAmount > 0)
				{
					savedCraft.ItemName = itemName;
					savedCraft.ItemAmount = itemAmount;
					savedCraft.StartCraftTime = startCraftTime;
				}
			}
			return savedCraft;
		}
	}
}
