/*
 * Gives terrain trees, which have no GameObjects of their own, one shared mineable node placed on
 * whichever tree is nearest the player. Init instantiates the spawner prefab and caches the
 * terrain's tree list, size and position. Update then calls UpdateTrees every five seconds, which
 * rescans every tree and moves and re-initializes the spawner only when the nearest tree changes.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.CraftResources
{
    public class TerrainTreeResourceSpawnManager : MonoBehaviour
    {
        private GameManager _gameManager;
        private CraftResourceSpawner _treeResSpawner;

        private TreeInstance[] _terrainTrees;
        private float _refreshInterval;
        /// <summary>
        /// Init sets the interval but not this timer, so the first scan comes five seconds after
        /// initialization.
        /// </summary>
        private float _refreshTimerCurrent = 5;
        private int _lastTreeId;

        private Vector3 _terrainPosition;
        private Vector3 _terrainSize;
        private Vector3 _defaultResSpawnerScale;

        private bool _initialized;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;

            var treeBaseRes = Resources.Load<GameObject>("TreeBaseResSpawner");
            _treeResSpawner = Instantiate(treeBaseRes, Vector3.zero, Quaternion.identity).GetComponent<CraftResourceSpawner>();
            _defaultResSpawnerScale = _treeResSpawner.transform.localScale;

            _terrainTrees = Terrain.activeTerrain.terrainData.treeInstances;
            _terrainPosition = Terrain.activeTerrain.transform.position;
            _terrainSize = Terrain.activeTerrain.terrainData.size;

            _refreshInterval = 5;
            _lastTreeId = -1;

            _initialized = true;
        }

        // Update is called once per frame
        private void Update()
        {
            if (!_initialized)
                return;

            if (_refreshTimerCurrent <= 0)
            {
                UpdateTrees();
            }
            _refreshTimerCurrent -= Time.deltaTime;
        }

        private void UpdateTrees()
        {
            _refreshTimerCurrent = _refreshInterval;
            var minTreeId = -1;
            // Trees farther than 10000 units (100000000 squared) are never chosen.
            var minTreeSqrDist = 100000000f;

            for (var i = 0; i < _terrainTrees.Length; i++)
            {
                var tree = _terrainTrees[i];
                // Tree positions are normalized to the terrain, so scaling by its size and adding
                // its position gives world coordinates.
                var treePos = Vector3.Scale(_terrainSize, tree.position) + _terrainPosition;
                var sqrLength = (treePos - _gameManager.Player.CachedTransform.position).sqrMagnitude;
                if (sqrLength < minTreeSqrDist)
                {
                    minTreeSqrDist = sqrLength;
                    minTreeId = i;
                }
            }

            // A spawner partly mined stays as it is while the same tree remains nearest; a new
            // tree gets a fresh Amount from Init.
            if (minTreeId != _lastTreeId)
            {
                _lastTreeId = minTreeId;
                var tree = _terrainTrees[minTreeId];
                var treePos = Vector3.Scale(_terrainSize, tree.position) + _terrainPosition;

                _treeResSpawner.Init(_gameManager);
                // The spawner scales with the tree and is lifted by its own scaled height: a
                // default y scale of 2 and heightScale 1.5 give scale 3 and a 3-unit lift.
                _treeResSpawner.transform.localScale = _defaultResSpawnerScale * tree.heightScale;
                treePos.y += _treeResSpawner.transform.localScale.y;
                _treeResSpawner.transform.position = treePos;
            }
        }
    }
}
