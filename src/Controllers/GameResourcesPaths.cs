/*
 * Static table of Resources-relative prefab paths: named fields for the HUD and inventory panels,
 * and a dictionary of further prefabs keyed by id. Help keys follow a "help_topic-item" pattern
 * and point to prefabs under Prefabs/UI/Help. The fields are public static and not readonly, so
 * any code can reassign them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class GameResourcesPaths
    {
        public static string MainHudPrefab = "Prefabs/UI/PlayerMainHUD";

        public static string InventoryPanelPrefab = "Prefabs/UI/InventoryPanel";
        public static string InventoryBoxPanelPrefab = "Prefabs/UI/InventoryBoxPanel";
        public static string EquipmentPanelPrefab = "Prefabs/UI/EquipmentPanel";

        /// <summary>
        /// Looking up a missing key with the indexer throws KeyNotFoundException; TryGetValue
        /// avoids that. A duplicate key in this initializer throws when the class is first used.
        /// </summary>
        public static Dictionary<string, string> Paths = new Dictionary<string, string>
        {
            {"ResourceWoods", "Prefabs/MineResources/ResourceWoods"},
            {"ResourceRock", "Prefabs/MineResources/ResourceRock"},
            {"CharacterStatsPanel", "Prefabs/UI/CharacterStatsPanel"},
            {"GardenBedPanel", "Prefabs/UI/GardenBedPanel"},
            {"CarConditionPanel", "Prefabs/UI/CarConditionPanel"},

            {"help_resource_mining-stone", "Prefabs/UI/Help/HelpStone"},
            {"help_resource_mining-wood", "Prefabs/UI/Help/HelpWood"},
            {"help_resource_mining-meat", "Prefabs/UI/Help/HelpMeat"},
            {"help_resource_mining-cloth", "Prefabs/UI/Help/HelpCloth"},
            {"help_resource_mining-ore", "Prefabs/UI/Help/HelpOre"},
            {"help_resource_mining-water", "Prefabs/UI/Help/HelpWater"},
            {"help_resource_mining-other_resources", "Prefabs/UI/Help/HelpOtherResources"},

            {"help_hunt-common", "Prefabs/UI/Help/HelpHuntCommon"},
            {"help_hunt-paw_button", "Prefabs/UI/Help/HelpHuntPawButton"},

            {"help_resource_conversion-campfire", "Prefabs/UI/Help/HelpConversionCampfire"},
            {"help_resource_conversion-furnace", "Prefabs/UI/Help/HelpConversionFurnace"},
            {"help_resource_conversion-well", "Prefabs/UI/Help/HelpConversionWell"},

            {"help_building-foundation", "Prefabs/UI/Help/HelpFoundation"},
            {"help_building-walls", "Prefabs/UI/Help/HelpWall"},
            {"help_building-floor", "Prefabs/UI/Help/HelpFloor"},
            {"help_building-destroy_elements", "Prefabs/UI/Help/HelpBuildingDestroy"},

            {"help_interaction-common", "Prefabs/UI/Help/HelpInteractionCommon"},
            {"help_interaction-interior", "Prefabs/UI/Help/HelpInteractionInterior"},

            {"help_car-common", "Prefabs/UI/Help/HelpCarCommon"},
            {"help_car-gasoline", "Prefabs/UI/Help/HelpCarGasoline"},
            {"help_car-parts", "Prefabs/UI/Help/HelpCarParts"},

            {"help_weapons-knife", "Prefabs/UI/Help/HelpWeaponsKnife"},
            {"help_weapons-ax", "Prefabs/UI/Help/HelpWeaponsAx"},
            {"help_weapons-crowbar", "Prefabs/UI/Help/HelpWeaponsCrowbar"},
            {"help_weapons-bow", "Prefabs/UI/Help/HelpWeaponsBow"},
            {"help_weapons-pistol", "Prefabs/UI/Help/HelpWeaponsPistol"},
            {"help_weapons-rifle", "Prefabs/UI/Help/HelpWeaponsRifle"},
        };
    }
}
