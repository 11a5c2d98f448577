using System;
using System.Collections.Generic;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Farming
{
	/// <summary>
	/// A bed holds one plant type at a time. Growth is measured against DateTime.Now, so it
	/// continues while the game is closed.
	/// </summary>
	public class GardenBedController : MonoBehaviour, IBaseInteractive
	{
		#region Public variables
		public PlantBase CurrentPlant;
		public System.DateTime PlantTime;
		public System.DateTime FinishGrowTime;
		public List<GameObject> PlantPlaces;
		public GameObject PlantPlaceCentral;
		public bool IsGrowUpFinished;
		#endregion

		#region Private variables
		private GameManager _gameManager;

		private List<PlantBase> _plants;

		private UI.Farming.GardenBedPanel _gardenBedPanel;
		private float _updateTimer;
		#endregion


		#region Interactive implementation
		/// <summary>
		/// Plain auto-properties; only MainGameObject is set, in Init.
		/// </summary>
		public bool OneTimeUse
		{
			get;
			set;
		}

		public GameObject MainGameObject
		{
			get;
			set;
		}

		public int GlobalId
		{
			get;
			set;
		}
		#endregion

		public string GardenBedName
		{
			get;
			set;
		}

		#region Public and internal methods
		/// <summary>
		/// When GardenBed is created via Instantiate method we need to set some of its members by ourselves. Init method is used for it.
		/// </summary>
		/// <param name="gameManager"></param>
		public void Init(GameManager gameManager)
		{
			_gameManager = gameManager;
			_plants = new List<PlantBase>();

			MainGameObject = gameObject;
			_gardenBedPanel = _gameManager.Player.Interface.GardenBedPanel;
		}

		/// <summary>
		/// Adds plant to current garden bed. If gardenBed already contains plant this function will replace it by new one.
		/// </summary>
		/// <param name="plantName">Name of plant to plant.</param>
		/// <param name="plantTime">Time when plant was planted.</param>
		public void AddPlantByName(string plantName, DateTime plantTime)
		{
			PlantTime = plantTime;

			var plantGameObject = _gameManager.FarmingManager.GetPlantByName(plantName);
			var plantController = plantGameObject.GetComponent<PlantBase>();

			// set finish grow time
			FinishGrowTime = PlantTime.AddHours(plantController.HoursToGrow);

			// This is the prefab's component, read only for its settings; the spawned copies go
			// into _plants.
			CurrentPlant = plantController;

			// A single plant gets one copy at the central place; otherwise one copy is placed at
			// each PlantPlaces entry.
			if (plantController.IsSingle)
			{
				// create plant game object right in center
				var plant = Instantiate(plantGameObject);
				plant.transform.parent = PlantPlaceCentral.transform;
				plant.transform.localPosition = Vector3.zero;
				plant.transform.localScale = Vector3.one;
				_plants.Add(plant.GetComponent<PlantBase>());
			}
			else
			{
				foreach (var plantPlace in PlantPlaces)
				{
					var plant = Instantiate(plantGameObject);
					plant.transform.parent = plantPlace.transform;
					plant.transform.localPosition = Vector3.zero;
					plant.transform.localScale = Vector3.one;
					_plants.Add(plant.GetComponent<PlantBase>());
				}
			}
			RefreshGrowTime();
		}

		/// <summary>
		/// If plant is not ready yet get nothing. If plant already grow then get result and show next part of reward.
		/// </summary>
		/// <returns>Result of growing.</returns>
		public ItemHolder GetResult()
		{
			if (CurrentPlant == null)
			{
				return null;
			}

			var timeDiff = DateTime.Now.Subtract(PlantTime);
			// Example: after 90 minutes with HoursToGrow 3, the result is 90 / 180 = 0.5, so
			// nothing is returned yet.
			var plantingPercent = (float)(timeDiff.TotalMinutes / (CurrentPlant.HoursToGrow * 60));
			if (plantingPercent >= 1)
			{
				// On harvest, the farmed count and farming points are added and the plant objects
				// are destroyed. CurrentPlant is cleared so further calls return null.
				_gameManager.Player.PlayerFarmed += 1;
				var itemHolder = FactoryManager.ItemHolderFactory.GetItem(CurrentPlant.FinalItemName, CurrentPlant.FinalItemAmount);
				if (itemHolder.Item.FarmingPointsToLearn > 0)
				{
					_gameManager.Player.PlayerStatsManager.UpgradableStats["Farming"].AddPoints(itemHolder.Item.FarmingPointsToLearn);
				}

				foreach (var plant in _plants)
				{
					Destroy(plant.gameObject);
				}
				_plants.Clear();
				CurrentPlant = null;
				return itemHolder;
			}

			return null;
		}

		/// <summary>
		/// Update grow time for each grows on current GardenBed.
		/// </summary>
		public void RefreshGrowTime()
		{
			var timeDiff = DateTime.Now.Subtract(PlantTime);
			foreach (var plant in _plants)
			{
				// Scale grows linearly from StartSize to EndSize. Example: at 0.25 with sizes 0.2
				// and 1, the scale is 0.4. Past 1, the last scale is kept and the bed is marked
				// finished.
				var plantingPercent = (float)(timeDiff.TotalMinutes / (plant.HoursToGrow * 60));
				if (plantingPercent <= 1)
				{
					var newSize = plant.StartSize + (plant.EndSize - plant.StartSize) * plantingPercent;
					plant.transform.localScale = newSize;
					if (IsGrowUpFinished)
					{
						IsGrowUpFinished = false;
					}
				}
				else
				{
					if (!IsGrowUpFinished)
					{
						IsGrowUpFinished = true;
					}
				}
			}
		}

	    /// <summary>
	    /// Handles player's action: show gardenBedPanel.
	    /// Player can plant something and get result here.
	    /// </summary>
	    /// <param name="pvc"><see cref="PlayerViewController"/> who is uses this object.</param>
	    public bool Use(PlayerViewController pvc = null)
		{
			if (!_gardenBedPanel.IsShowing)
			{
				_gardenBedPanel.Show();
				_gardenBedPanel.Refresh(this);
			}
			else
			{
				_gardenBedPanel.Hide();
				_gameManager.Player.CurrentUsableObject = null;
			}
			return true;
		}

		public bool IsUsing()
		{
			return _gardenBedPanel.IsShowing;
		}
		#endregion

		#region Unity lifecycle

		private void Update()
		{
			// Growth visuals refresh every 2 seconds. The timer starts at 0, so the first frame
			// refreshes at once.
			_updateTimer -= Time.deltaTime;
			if (_updateTimer <= 0)
			{
				_updateTimer = 2f;
				RefreshGrowTime();
			}
		}
		#endregion
	}
}
