/*
 * Holds one player's saved state and builds it from a JSON string parsed with fastJSON.
 * ParseJsonStringToSaveItemModel reads the current layout, fills missing optional keys with
 * defaults, and hands nested sections to conversion extensions such as ListObjToFloats and
 * DictObjToFloats. ParseJsonStringToSaveItemModelOld reads an older layout in which construction
 * squares and ground items sit at the top level. It wraps them in one SceneSaveModel stored under
 * "SmallIsland", and starts the craft, play time and air drop fields fresh. Keys read without a
 * ContainsKey check must be present, or the dictionary indexer throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using fastJSON;

namespace Assets.Scripts.Models
{
    public class PlayerSaveItemModel
    {
        /// <summary>
        /// Read with DateTime.Parse, so the stored text is interpreted under the current culture's
        /// formatting rules.
        /// </summary>
        public DateTime LogoutTs;
        public float CurrentCycleTime;
        public List<float> Position;
        public List<float> Rotation;
        public Dictionary<string, float> Stats;
        public Dictionary<string, float> UpgradableStats;
        public Dictionary<string, int> RatingsValues;
        public SavedCraftSaveModel SavedCraft;
        public InventorySaveModel PlayerInventory;
        public List<ItemBaseSaveModel> LearnedRecipes;
        public Dictionary<string, bool> Conditions;
        /// <summary>
        /// Keyed by scene name; the old-layout parser always stores exactly one entry,
        /// "SmallIsland".
        /// </summary>
        public Dictionary<string, SceneSaveModel> ScenesData;
        public int TotalSecondsPlayed;
        public int LastAirDropDay;
        /// <summary>
        /// Saves written without this key are read as version 1.
        /// </summary>
        public int SaveVersion;
        public bool OnBed;
        public string CurrentScene;


        public static PlayerSaveItemModel ParseJsonStringToSaveItemModel(string jsString)
        {
            var res = new PlayerSaveItemModel();
            var spCommonSave = JSON.Instance.Parse(jsString) as Dictionary<string, object>;
            // Convert.ToInt32 accepts whichever numeric type the JSON parser produced for the
            // value.
            res.SaveVersion = spCommonSave.ContainsKey("SaveVersion") ? Convert.ToInt32(spCommonSave["SaveVersion"]) : 1;
            // The (bool) cast requires a JSON boolean whenever the key is present; a missing key
            // means false.
            res.OnBed = spCommonSave.ContainsKey("OnBed") && (bool)spCommonSave["OnBed"];
            // The as-cast yields null when the key exists but does not hold a string;
            // "SmallIsland" is used only when the key is missing.
            res.CurrentScene = spCommonSave.ContainsKey("CurrentScene")
                ? spCommonSave["CurrentScene"] as string
                : "SmallIsland";
            res.CurrentCycleTime = spCommonSave.ContainsKey("CurrentCycleTime") ? Convert.ToSingle(spCommonSave["CurrentCycleTime"]) : 450;
            // LogoutTs, Position and Rotation are required keys in both layouts.
            res.LogoutTs = DateTime.Parse(spCommonSave["LogoutTs"] as string);
            res.TotalSecondsPlayed = spCommonSave.ContainsKey("TotalSecondsPlayed") ? Convert.ToInt32(spCommonSave["TotalSecondsPlayed"]) : 0;
            res.LastAirDropDay = spCommonSave.ContainsKey("LastAirDropDay") ? Convert.ToInt32(spCommonSave["LastAirDropDay"]) : -1;
            res.Position = (spCommonSave["Position"] as List<object>).ListObjToFloats();
            res.Rotation = (spCommonSave["Rotation"] as List<object>).ListObjToFloats();
            // A missing optional section passes null to its converter, which then decides what an
            // absent section becomes.
            res.SavedCraft = (spCommonSave.ContainsKey("SavedCraft") ? spCommonSave["SavedCraft"] as Dictionary<string, object> : null).DictStringObjToSavedCraft();
            res.Stats = (spCommonSave.ContainsKey("Stats") ? spCommonSave["Stats"] as Dictionary<string, object> : null).DictObjToFloats();
            res.UpgradableStats = (spCommonSave.ContainsKey("UpgradableStats") ? spCommonSave["UpgradableStats"] as Dictionary<string, object> : null).DictObjToFloats();
            res.RatingsValues = (spCommonSave.ContainsKey("RatingsValues") ? spCommonSave["RatingsValues"] as Dictionary<string, object> : null).DictObjToInt();
            // Unlike the other sections, the inventory is passed to its converter as a plain
            // object, without a cast.
            res.PlayerInventory = (spCommonSave.ContainsKey("PlayerInventory") ? spCommonSave["PlayerInventory"] : null).ObjToPlayerInventory();
            res.LearnedRecipes = (spCommonSave.ContainsKey("LearnedRecipes") ? spCommonSave["LearnedRecipes"] as List<object> : null).ListObjToListItemBase();
            res.Conditions = (spCommonSave.ContainsKey("Conditions") ? spCommonSave["Conditions"] as Dictionary<string, object> : null).DictObjToBool();
            res.ScenesData = (spCommonSave.ContainsKey("ScenesData") ? spCommonSave["ScenesData"] as Dictionary<string, object> : null).ObjDictToDictOfSavedScenes();
            return res;
        }

        public static PlayerSaveItemModel ParseJsonStringToSaveItemModelOld(string jsString)
        {
            var res = new PlayerSaveItemModel();
            var spCommonSave = JSON.Instance.Parse(jsString) as Dictionary<string, object>;
            res.SaveVersion = spCommonSave.ContainsKey("SaveVersion") ? Convert.ToInt32(spCommonSave["SaveVersion"]) : 1;
            res.OnBed = spCommonSave.ContainsKey("OnBed") && (bool)spCommonSave["OnBed"];
            res.CurrentScene = spCommonSave.ContainsKey("CurrentScene") ? spCommonSave["CurrentScene"] as string : "SmallIsland";
            res.CurrentCycleTime = spCommonSave.ContainsKey("CurrentCycleTime") ? Convert.ToSingle(spCommonSave["CurrentCycleTime"]) : 450f;
            res.LogoutTs = DateTime.Parse(spCommonSave["LogoutTs"] as string);
            res.Position = (spCommonSave["Position"] as List<object>).ListObjToFloats();
            res.Rotation = (spCommonSave["Rotation"] as List<object>).ListObjToFloats();
            // Unlike the current parser, this one requires both Stats and PlayerInventory.
            res.Stats = (spCommonSave["Stats"] as Dictionary<string, object>).DictObjToFloats();
            res.UpgradableStats =
                (spCommonSave.ContainsKey("UpgradableStats")
                    ? spCommonSave["UpgradableStats"] as Dictionary<string, object>
                    : null).DictObjToFloats();
            res.RatingsValues =
                (spCommonSave.ContainsKey("RatingsValues")
                    ? spCommonSave["RatingsValues"] as Dictionary<string, object>
                    : null).DictObjToInt();
            res.PlayerInventory = spCommonSave["PlayerInventory"].ObjToPlayerInventory();
            res.LearnedRecipes = (spCommonSave.ContainsKey("LearnedRecipes") ? spCommonSave["LearnedRecipes"] as List<object> : null).ListObjToListItemBase();
            res.Conditions = (spCommonSave.ContainsKey("Conditions") ? spCommonSave["Conditions"] as Dictionary<string, object> : null).DictObjToBool();

            // The old layout has no craft, play time, air drop or per-scene data, so these fields
            // are set to fresh values rather than read.
            res.SavedCraft = new SavedCraftSaveModel();
            res.TotalSecondsPlayed = 0;
            res.LastAirDropDay = -1;
            res.ScenesData = new Dictionary<string, SceneSaveModel>();
            var sceneSave = new SceneSaveModel();
            sceneSave.SceneName = "SmallIsland";
            // ConstructionSquares is required in the old layout, while GroundItems is optional.
            sceneSave.ConstructionSquares = (spCommonSave["ConstructionSquares"] as List<object>).ListObjToConstructionSquares();
            sceneSave.GroundItems =
                (spCommonSave.ContainsKey("GroundItems") ? spCommonSave["GroundItems"] as List<object> : null)
                    .ObjToGroundItems();
            // All scene data from the old layout goes under SmallIsland, even when CurrentScene
            // names a different scene.
            res.ScenesData.Add("SmallIsland", sceneSave);
            return res;
        }
    }
}
