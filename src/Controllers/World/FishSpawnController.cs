/*
 * Manages a fixed pool of three fish objects near the player. Every five seconds it replaces
 * destroyed fish, returns fish marked to be freed or far from the player to the pool, and places
 * at most one waiting fish in water behind the player. While the fishing widget is shown, each
 * frame it picks the closest placed, living fish within 3 units of the rod as NearFish. Initialize
 * must run before Update does any of this.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.World.Underwater;
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
	public class FishSpawnController : MonoBehaviour
	{
		public GameObject FishPrefab;

		private GameManager _gameManager;

		private float _updateTimer;

		/// <summary>
		/// Value true means the fish is placed in the world; false means it waits in the pool.
		/// </summary>
		private Dictionary<GameObject, bool> _fishPool;

		public FishController NearFish { get; set; }
		private bool _initialized = false;

		public void Initialize(GameManager gameManager)
		{
			_gameManager = gameManager;
			CreateFishPool();
			_initialized = true;
		}

		private void CreateFishPool()
		{
			_fishPool = new Dictionary<GameObject, bool>();
			for (int i = 0; i < 3; i++)
			{
				var fishGo = Instantiate(FishPrefab, Vector3.zero, Quaternion.identity);
				_fishPool.Add(fishGo, false);
				var fishController = fishGo.GetComponent<FishController>();
				fishController.Initialize(_gameManager);
			}
		}

		void Update()
		{
			if (!_initialized)
			{
				return;
			}
			// The timer starts at 0, so the first update after Initialize runs the spawn pass at
			// once.
			if (_updateTimer > 0)
			{
				_updateTimer -= Time.deltaTime;
			}
			else
			{
				UpdateSpawnedFish();

				_updateTimer = 5f;
			}
			if (_gameManager.Player != null && _gameManager.Player.Interface != null && _gameManager.Player.Interface.MainHud != null &&
				_gameManager.Player.Interface.MainHud.FishingWidget.RootObj.activeSelf)
			{
				UpdateDistToFishingRod();
			}
		}
		private void UpdateDistToFishingRod()
		{
			var bestDist = 10000f;
			NearFish = null;
			foreach(var fishItem in _fishPool)
			{
				// A destroyed fish stays in the pool until the next CheckFish replaces it.
				if(fishItem.Key == null)
				{
					continue;
				}
				var fish = fishItem.Key.GetComponent<FishController>();
				if(fish.IsDead || !fishItem.Value)
				{
					continue;
				}
				// Distances are squared, so 3 * 3 means 3 units; bestDist starts far above that
				// bound.
				if(fish.SqrDistToFishingRod < 3 * 3 && fish.SqrDistToFishingRod < bestDist)
				{
					bestDist = fish.SqrDistToFishingRod;
					NearFish = fish;
				}
			}
		}
		private void UpdateSpawnedFish()
		{
			// Runs first so the loop below never calls GetComponent on a destroyed key.
			CheckFish();

			var fishToSpawn = new List<GameObject>();
			var fishToFree = new List<GameObject>();

			foreach (var kvp in _fishPool)
			{
				var fish = kvp.Key.GetComponent<FishController>();
				if (fish.NeedToBeFree)
				{
					fishToFree.Add(kvp.Key);
					continue;
				}
				if (fish.IsDead)
				{
					continue;
				}
				if (kvp.Value == false)
				{
					fishToSpawn.Add(kvp.Key);
					continue;
				}
				else
				{
					// A far fish is both freed and queued in the same pass, so it can be moved
					// straight to a new spot.
					if (fish.IsFarFromPlayer())
					{
						fishToSpawn.Add(kvp.Key);
						fishToFree.Add(kvp.Key);
					}
				}
			}

			if (fishToFree.Count > 0)
			{
				foreach (var fishGo in fishToFree)
				{
					_fishPool[fishGo] = false;
					var fish = fishGo.GetComponent<FishController>();
					fish.SetBusy(false);
				    fish.NeedToBeFree = false;
					fish.IsDead = false;
				}
			}

			if (fishToSpawn.Count > 0)
			{
				var playersPos = _gameManager.Player.CachedTransform.position;
				// Starts 3 units behind the player and 5 up, then casts down up to 10 units; only
				// a hit on a water volume places a fish, otherwise the next try comes five seconds
				// later.
				var spawnPos = playersPos + _gameManager.Player.CachedTransform.forward * -3;
				spawnPos.y += 5;
				var ray = new Ray(spawnPos, Vector3.down);

				RaycastHit hitInfo;
				if (Physics.Raycast(ray, out hitInfo, 10))
				{
					if (hitInfo.collider != null)
					{
						var water = hitInfo.collider.GetComponent<WaterVolumeController>();
						if (water != null)
						{
							// Only the first queued fish is placed per pass.
							var fish = fishToSpawn[0].GetComponent<FishController>();
							fish.SetBusy(true);
							var calculatedPos = hitInfo.point;
							// Places the fish half a unit below the hit surface.
							calculatedPos.y -= 0.5f;
							fishToSpawn[0].transform.position = calculatedPos;
							_fishPool[fishToSpawn[0]] = true;
						}
					}
				}
			}
		}
		void CheckFish()
		{
			// Destroyed keys are collected first because a dictionary can't be changed while it is
			// enumerated; each is replaced by a fresh unplaced fish, so the pool keeps its size.
			List<GameObject> listToRemove = new List<GameObject>();
			foreach(var kvp in _fishPool)
			{
				if(kvp.Key == null)
				{
					listToRemove.Add(kvp.Key);
				}
			}
			if(listToRemove.Count > 0)
			{
				foreach(var objToRemove in listToRemove)
				{
					_fishPool.Remove(objToRemove);
					var fishGo = Instantiate(FishPrefab, Vector3.zero, Quaternion.identity);
					_fishPool.Add(fishGo, false);
					var fishController = fishGo.GetComponent<FishController>();
					fishController.Initialize(_gameManager);
				}
			}
		}
	}
}
