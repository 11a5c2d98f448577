/*
 * Marks a rectangular area where animals spawn. Init hides the area's mesh, derives HabitatId from
 * its position and rolls the local spawns for four species. SpawnAnimal lets other code create a
 * specific animal with a given global id. Spawn points are random points inside the area's
 * footprint on the active terrain. Points with anything overhead are rejected, with up to ten
 * tries before an unchecked point is used.
 */
using UnityEngine;
using Assets.Scripts.Models.Animals;
using System.Collections.Generic;

namespace Assets.Scripts.Controllers.World
{
    public class AnimalHabitatController : MonoBehaviour
    {
        public int HabitatId;

        public int BearAmount;

        public int BearAppearChance;

        public GameObject BearPrefab;

        public int DeerAmount;

        public int DeerAppearChance;

        public GameObject DeerPrefab;

        public int BoarAmount;

        public int BoarAppearChance;

        public GameObject BoarPrefab;

        public int RabbitAmount;

        public int RabbitAppearChance;

        public GameObject RabbitPrefab;

        private GameManager _gameManager;

        private Models.PlayerViewController _player;

        /// <summary>
        /// Built in Init, so SpawnAnimal only works after Init has run. An unknown name throws
        /// KeyNotFoundException.
        /// </summary>
        public Dictionary<string, GameObject> AnimalsPrefabs = new Dictionary<string, GameObject>();

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            _player = _gameManager.Player;

            AnimalsPrefabs["Deer"] = DeerPrefab;
            AnimalsPrefabs["Bear"] = BearPrefab;
            AnimalsPrefabs["Boar"] = BoarPrefab;
            AnimalsPrefabs["Rabbit"] = RabbitPrefab;

            // The id is floor(x + z). For example, a position of (12.7, 0, 30.2) gives 42.
            // Habitats whose coordinates sum to the same floor share an id.
            HabitatId = Mathf.FloorToInt(transform.position.x + transform.position.z);
            gameObject.GetComponent<MeshRenderer>().enabled = false;

            SpawnAnimals(BearAmount, BearAppearChance, BearPrefab);
            SpawnAnimals(DeerAmount, DeerAppearChance, DeerPrefab);
            SpawnAnimals(BoarAmount, BoarAppearChance, BoarPrefab);
            SpawnAnimals(RabbitAmount, RabbitAppearChance, RabbitPrefab);
        }

        /// <summary>
        /// Unlike SpawnAnimals, this neither rolls a chance nor registers the animal in
        /// WorldObjectsPool; the caller does that.
        /// </summary>
        public Animal SpawnAnimal(string animalName, int animalId, bool controlledByServer=true)
        {
            GameObject go = Instantiate(AnimalsPrefabs[animalName]);

            Animal animal = go.GetComponent<Animal>();
            animal.Habitat = this;
            animal.Player = _player;
            animal.GlobalId = animalId;
            go.transform.position = GetValidPointInside();
            animal.Init(_gameManager);
            return animal;
        }

        private void SpawnAnimals(int amount, int chance, GameObject prefab)
        {
            if (prefab == null)
            {
                Debug.LogWarning("Animal Habitat prefab not defined");
                return;
            }
            for (int i = 0; i < amount; i++)
            {
                // Each of amount slots rolls on its own. Random.Range(0, 100) returns 0 to 99, so
                // a chance of 30 spawns about 30% of slots, 100 or more spawns all of them, and 0
                // spawns none.
                if (Random.Range(0, 100) < chance)
                {
                    GameObject go = Instantiate(prefab);

                    Animal animal = go.GetComponent<Animal>();
                    animal.Habitat = this;
                    animal.Player = _player;
                    go.transform.position = GetValidPointInside();

                    animal.Init(_gameManager);

                    // Registered without a global id, unlike AnimalsHabitatsAggregator.AddAnimal.
                    Models.MultiplayerWorld.WorldObjectsPool.AddAnimal(animal);
                }
            }
        }

        public Vector3 GetValidPointInside()
        {
            for (int i = 0; i < 10; ++i)
            {
                Vector3 point = GetPointInside();
                if(CheckPoint(point))
                    return point;
            }
            // After ten rejected candidates the point is used without checking.
            return GetPointInside();
        }

        private Vector3 GetPointInside()
        {
            // The offsets span plus or minus half the local scale around localPosition. For
            // example, an x scale of 40 gives x offsets from -20 to 20.
            Vector3 point = transform.localPosition + new Vector3(Random.Range(transform.localScale.x/2, -transform.localScale.x/2),
                    0, Random.Range(transform.localScale.z/2, -transform.localScale.z/2));
            point.y = Terrain.activeTerrain.SampleHeight(point);
            // Lowering the point by 0.1 keeps it just under the sampled terrain surface.
            point.y -= 0.1f;
            return point;
        }

        private bool CheckPoint(Vector3 point)
        {
            // Upward rays of length 5 are cast from the point and from four corners 1 unit away
            // diagonally, each 0.1 above the terrain. A hit on any ray rejects the point.
            if (Physics.Raycast(new Ray(new Vector3(point.x, point.y + 0.1f, point.z), Vector3.up), 5f))
            {
                return false;
            }
            else if (Physics.Raycast(new Ray(GetPointOnTerrain(new Vector3(point.x+1, point.y, point.z+1), 0.1f),Vector3.up), 5f))
            {
                return false;
            }
            else if (Physics.Raycast(new Ray(GetPointOnTerrain(new Vector3(point.x-1, point.y, point.z+1), 0.1f),Vector3.up), 5f))
            {
                return false;
            }
            else if (Physics.Raycast(new Ray(GetPointOnTerrain(new Vector3(point.x+1, point.y, point.z-1), 0.1f),Vector3.up), 5f))
            {
                return false;
            }
            else if (Physics.Raycast(new Ray(GetPointOnTerrain(new Vector3(point.x-1, point.y, point.z-1), 0.1f),Vector3.up), 5f))
            {
                return false;
            }
            return true;
        }

        private Vector3 GetPointOnTerrain(Vector3 sourcePoint, float offset=0f)
        {
            sourcePoint.y = Terrain.activeTerrain.SampleHeight(sourcePoint);
            sourcePoint.y += offset;
            return sourcePoint;
        }
    }
}
