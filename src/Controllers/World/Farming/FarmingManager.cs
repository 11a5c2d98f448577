/*
 * Keeps track of the scene's garden beds: it maps plant and garden bed names to prefab resource
 * paths, loads each prefab on first request and caches it, rebuilds saved beds with their plants
 * from the current scene's progress, registers newly placed beds, and turns live beds back into
 * models for saving. Init must run first because it creates every table and list the other methods
 * use. Plant names saved by GetItemsToSerialize come back through RefreshFarmingData into
 * GardenBedController.AddPlantByName, which resolves them here with GetPlantByName.
 */
using System.Collections.Generic;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Items.Farming;
using Assets.Scripts.Models.MultiplayerWorld;
using Assets.Scripts.UI;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Farming
{
	public class FarmingManager : MonoBehaviour
	{

		#region Private variables
		private GameManager _gameManager;

		/// <summary>
		/// Name to resource path; filled once in Init.
		/// </summary>
		private Dictionary<string, string> _pathToPlant;
		/// <summary>
		/// Prefabs already loaded, keyed by the same names.
		/// </summary>
		private Dictionary<string, GameObject> _plantPrefabs;

		private Dictionary<string, string> _pathToGardenBeds;
		private Dictionary<string, GameObject> _gardenBedPrefabs;

		/// <summary>
		/// Beds to serialize; an entry becomes null once its bed object is destroyed.
		/// </summary>
		private List<GardenBedController> _gardenBeds;
		#endregion

		#region Public and internal methods
		public void Init(GameManager gameManager)
		{
			_gameManager = gameManager;
			_pathToPlant = new Dictionary<string, string>();
			_plantPrefabs = new Dictionary<string, GameObject>();

			_pathToGardenBeds = new Dictionary<string, string>();
			_gardenBedPrefabs = new Dictionary<string, GameObject>();

			_gardenBeds = new List<GardenBedController>();

			FillPlantPaths();
			FillGardenBedPaths();
		}

		public void RefreshFarmingData()
		{
			// Does nothing when the progress holds no data for its current scene.
			if (_gameManager.SaveLoadManager.CurrentProgress.ScenesData.ContainsKey(_gameManager.SaveLoadManager.CurrentProgress.CurrentScene))
			{
				var sceneData = _gameManager.SaveLoadManager.CurrentProgress.ScenesData[_gameManager.SaveLoadManager.CurrentProgress.CurrentScene];
				foreach (var gardenBed in sceneData.GardenBeds)
				{
					var position = new Vector3(gardenBed.PosX, gardenBed.PosY, gardenBed.PosZ);
					var gardenBedController = PlaceGardenBed(position, gardenBed.GardenBedName);
					// Init must come before AddPlantByName, which uses the manager and the plant
					// list that Init sets.
					gardenBedController.Init(_gameManager);
					if (!string.IsNullOrEmpty(gardenBed.CurrentPlant))
					{
						// An empty plant name means an empty bed; the saved start time keeps
						// growth measured from when the plant was first planted.
						gardenBedController.AddPlantByName(gardenBed.CurrentPlant, gardenBed.StartTime);
					}
					gardenBedController.GardenBedName = gardenBed.GardenBedName;
					_gardenBeds.Add(gardenBedController);
				}
			}
		}

		public void ItemPlaced(Models.Items.ItemBase item, GameObject go)
		{
			var gardenBedController = go.GetComponent<GardenBedController>();
			gardenBedController.Init(_gameManager);
			// The placed item's name becomes the bed name, so it must be a key of the garden bed
			// path table for the bed to load again.
			gardenBedController.GardenBedName = item.Name;
			_gardenBeds.Add(gardenBedController);
			var iBase = go.GetComponent<IBaseInteractive>();
			if (iBase != null)
			{
				WorldObjectsPool.AddGroundPlacedItem(iBase);
			}
		}

		/// <summary>
		/// gardenBedPrefabName must be registered in FillGardenBedPaths; an unknown name yields no
		/// prefab.
		/// </summary>
		public GardenBedController PlaceGardenBed(Vector3 position, string gardenBedPrefabName)
		{
			var prefab = GetGardenBedByName(gardenBedPrefabName);
			var go = Instantiate(prefab);
			go.transform.position = position;
			return go.GetComponent<GardenBedController>();
		}

		/// <summary>
		/// Looks in the cache, then loads from the registered path and caches the result; returns
		/// null for an unregistered name.
		/// </summary>
		public GameObject GetPlantByName(string plantName)
		{
			if (_plantPrefabs.ContainsKey(plantName))
			{
				return _plantPrefabs[plantName];
			}

			if (_pathToPlant.ContainsKey(plantName))
			{
				var prefab = _gameManager.ResourcesManager.LoadPrefab(_pathToPlant[plantName]);
				_plantPrefabs[plantName] = prefab;
				return prefab;
			}
			return null;
		}

		public GameObject GetGardenBedByName(string gardenBedName)
		{
			if (_gardenBedPrefabs.ContainsKey(gardenBedName))
			{
				return _gardenBedPrefabs[gardenBedName];
			}

			if (_pathToGardenBeds.ContainsKey(gardenBedName))
			{
				var prefab = _gameManager.ResourcesManager.LoadPrefab(_pathToGardenBeds[gardenBedName]);
				_gardenBedPrefabs[gardenBedName] = prefab;
				return prefab;
			}
			return null;
		}

		public List<GardenBedModel> GetItemsToSerialize()
		{
			var gardenBeds = new List<GardenBedModel>();
			foreach (var gardenBedController in _gardenBeds)
			{
				// Skips beds destroyed since they were added.
				if (gardenBedController == null)
				{
					continue;
				}

				var trans = gardenBedController.transform;
				// An empty bed is written with an empty plant name, which RefreshFarmingData reads
				// as no plant; the position stored is the world position.
				var gardenBedModel = new GardenBedModel()
				{
					CurrentPlant = gardenBedController.CurrentPlant != null ? gardenBedController.CurrentPlant.PlantName : string.Empty,
					StartTime = gardenBedController.PlantTime,
					GardenBedName = gardenBedController.GardenBedName,
					PosX = trans.position.x,
					PosY = trans.position.y,
					PosZ = trans.position.z,
				};
				gardenBeds.Add(gardenBedModel);
			}
			

			return gardenBeds;
		}
		#endregion

		#region Private and protected methods

		private void FillPlantPaths()
		{
			// Keys must equal the PlantName values written on save, since loading looks plants up
			// by that name.
			_pathToPlant["Aubergine"] = "Prefabs/Garden/Plants/Aubergine";
			_pathToPlant["Carrot"] = "Prefabs/Garden/Plants/Carrot";
			_pathToPlant["Chilli"] = "Prefabs/Garden/Plants/Chilli";
			_pathToPlant["Corn"] = "Prefabs/Garden/Plants/Corn";
			_pathToPlant["Cucumber"] = "Prefabs/Garden/Plants/Cucumber";
			_pathToPlant["Lettuce"] = "Prefabs/Garden/Plants/Lettuce";
			_pathToPlant["Onion"] = "Prefabs/Garden/Plants/Onion";
		}

		private void FillGardenBedPaths()
		{
			_pathToGardenBeds["GardenBedNormal"] = "Prefabs/Garden/GardenBedNormal";
			_pathToGardenBeds["GardenBedBrickWalled"] = "Prefabs/Garden/GardenBedBrickWalled";
			_pathToGardenBeds["GardenBedWoodWalled"] = "Prefabs/Garden/GardenBedWoodWalled";
		}
		#endregion


	}
}
