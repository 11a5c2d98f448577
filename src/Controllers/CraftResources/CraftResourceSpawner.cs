/*
 * Models a mineable node that holds a stock of resource, hands out ItemHolder batches when mined
 * and removes itself once empty. Init or InitGM links it to the GameManager and its player and has
 * InitContents split a stone node's stock into item shares. Update waits until one of them has
 * run, then keeps the node in the player's NearResourceSpawners list while the player is close.
 * MineResource draws from Amount and the shares, and SelfDestroy followed by DestroyObject
 * unregisters the node before its GameObject goes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Resource;
using UnityEngine;

namespace Assets.Scripts.Controllers.CraftResources
{
    public class CraftResourceSpawner : MonoBehaviour
    {
		public Renderer ResourceMainRenderer;
		public Material OreMaterial;
		public Material EarthMaterial;
		public Material SandMaterial;
        public string PrefabName;
        public CraftResourceType ResourceType;
        public bool StepMining;
        public bool SelfDestroyWhenEmpty;
        public bool SelfInit;

        /// <summary>
        /// With StepMining, Random.Range on ints gives a starting stock from MinInitialAmount up to
        /// MaxInitialAmount - 1; otherwise the stock is MaxInitialAmount. The mined bounds below
        /// follow the same rule for each hit.
        /// </summary>
        public int MaxInitialAmount;
        public int MinInitialAmount;
        public int MaxMinedAmount;
        public int MinMinedAmount;
        [HideInInspector]
        public int Amount;
        [HideInInspector]
        public int GlobalId = -1;
        public bool OnDestroyState { get; private set; }
        private GameManager _gameManager;
        private Models.PlayerViewController _player;
        private float _timeToRefresh;
        /// <summary>
        /// Per-item shares of a stone node, filled by InitContents and drawn down by MineResource;
        /// it stays empty for other resource types.
        /// </summary>
        private Dictionary<ItemBase, int> _spawnerContents = new Dictionary<ItemBase, int>();
        private bool _initialized;

        public RockType RockType { get; set; }

        // Use this for initialization
        private void Start ()
        {
            if (SelfInit)
            {
                Init(GameObject.Find("GameManager").GetComponent<GameManager>());
            }
        }

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            if (StepMining) Amount = UnityEngine.Random.Range(MinInitialAmount, MaxInitialAmount);
            else Amount = MaxInitialAmount;
            _player = _gameManager.Player;
            InitContents();
            _initialized = true;
        }

        /// <summary>
        /// Same setup as Init but leaves Amount untouched, so the shares are computed from whatever
        /// Amount holds at the time of the call.
        /// </summary>
        public void InitGM(GameManager gameManager)
        {
            _gameManager = gameManager;
            _player = _gameManager.Player;
            InitContents();
            _initialized = true;
        }

        /// <summary>
        /// Each share is rounded up, so the total can exceed Amount: Amount 7 on an EarthStone
        /// gives 3 black earth, 3 clay and 2 stone, 8 in all. Non-stone types and unmatched rock
        /// types leave the dictionary, material and name as they are.
        /// </summary>
        public void InitContents()
        {
            if (ResourceType == CraftResourceType.Stone)
            {
                if (RockType == RockType.EarthStone)
                {
                    _spawnerContents[new BlackEarth()] = Mathf.CeilToInt(Amount * 0.4f);
                    _spawnerContents[new Clay()] = Mathf.CeilToInt(Amount * 0.4f);
                    _spawnerContents[new StoneResource()] = Mathf.CeilToInt(Amount * 0.2f);
					ResourceMainRenderer.material = EarthMaterial;
					gameObject.name = "EarthStone";
                }
                else if (RockType == RockType.OreStone)
                {
                    _spawnerContents[new MetalOre()] = Mathf.CeilToInt(Amount * 0.3f);
                    _spawnerContents[new SulfurOre()] = Mathf.CeilToInt(Amount * 0.3f);
                    _spawnerContents[new StoneResource()] = Mathf.CeilToInt(Amount * 0.4f);
					ResourceMainRenderer.material = OreMaterial;
					gameObject.name = "OreSource";
				}
                else if (RockType == RockType.SandStone)
                {
                    _spawnerContents[new SilicaSand()] = Mathf.CeilToInt(Amount * 0.2f);
                    _spawnerContents[new SulfurOre()] = Mathf.CeilToInt(Amount * 0.3f);
                    _spawnerContents[new StoneResource()] = Mathf.CeilToInt(Amount * 0.5f);
					ResourceMainRenderer.material = SandMaterial;
					gameObject.name = "SandyStone";
				}
            }
        }

        private void Update()
        {
            if (!_initialized)
                return;

            // The distance check runs about once a second; _timeToRefresh starts at 0, so the
            // first check comes on the first initialized frame. A squared distance under 25 means
            // within 5 units.
            if (_timeToRefresh <= 0)
            {
                if ((transform.position - _player.transform.position).sqrMagnitude < 25)
                {
                    if (!_player.NearResourceSpawners.Contains(this))
                        _player.NearResourceSpawners.Add(this);
                }
                else
                {
                    if (_player.NearResourceSpawners.Contains(this))
                        _player.NearResourceSpawners.Remove(this);
                }

                _timeToRefresh = 1;
            }

            _timeToRefresh -= Time.deltaTime;
        }

        public string GetMiningSound()
        {
			if (ResourceType == CraftResourceType.Stone)
				return "bullet_hit_metal";
			else if (ResourceType == CraftResourceType.Wood)
				return "bullet_hit_concrete";
			else
				return "bullet_hit_concrete";
        }

        public string GetResourceName()
        {
            if (ResourceType == CraftResourceType.Stone)
                return "stones";
            else if (ResourceType == CraftResourceType.Wood)
                return "wood";
            else
                return "resources";
        }

        public ItemHolder MineResource(GameManager gameManager, float factor = 1)
        {
            if (Amount > 0)
            {
                int minedAmount = 0;
                if (StepMining) minedAmount = UnityEngine.Random.Range(MinMinedAmount, MaxMinedAmount);
                else minedAmount = MaxMinedAmount;

				// With Strength progress at 0.5 and Agility at 0 the bonus is 2, so a base hit of
				// 3 at factor 1 yields RoundToInt(3 * 2) = 6.
				float playerAddFactor = 1f + 2f * _player.PlayerStatsManager.UpgradableStats["Strength"].GetProgressToMax() +
				                       1f * _player.PlayerStatsManager.UpgradableStats["Agility"].GetProgressToMax();

                minedAmount = Mathf.RoundToInt(minedAmount * factor * playerAddFactor);
                Amount -= minedAmount;

                // The item is still returned from this call; the coroutine sets OnDestroyState
                // before its first yield, which stops the empty-node branch below from starting it
                // again.
                if (Amount <= 0 && SelfDestroyWhenEmpty)
                {
					StartCoroutine(SelfDestroy());
                }

                if (ResourceType == CraftResourceType.Stone)
                {
                    // The first share in dictionary enumeration order that can cover the whole hit
                    // pays for it.
                    if(_spawnerContents.Count > 0)
                    {
                        foreach (var content in _spawnerContents)
                        {
                            if (content.Value >= minedAmount)
                            {
                                _spawnerContents[content.Key] -= minedAmount;
                                return new ItemHolder(content.Key, minedAmount);
                            }
                        }
                    }

                    // When no share can cover the hit, the first share is removed and the full
                    // mined amount is returned as that item. Returning right after Remove means
                    // the enumeration never continues over the changed dictionary. Once every
                    // share is gone, plain stone is returned.
                    if (_spawnerContents.Count > 0)
                    {
                        foreach (var content in _spawnerContents)
                        {
                            var item = content.Key;
                            _spawnerContents.Remove(content.Key);
                            return new ItemHolder(item, minedAmount);
                        }
                    }
                    else return new ItemHolder(new StoneResource(), minedAmount);
                }
                else if (ResourceType == CraftResourceType.Wood)
                {
                    return new ItemHolder(new WoodResource(), minedAmount);
                }
                else return null;
            }
            else
            {
                // Mining an empty node yields null.
                if(Amount <= 0 && SelfDestroyWhenEmpty && !OnDestroyState)
                    StartCoroutine(SelfDestroy());
            }
            return null;
        }

        IEnumerator SelfDestroy()
        {
            // Sets OnDestroyState before it unregisters, so the pool lets it go without destroying
            // it and callers can skip the node during the one-second delay before it is destroyed.
            OnDestroyState = true;
            _gameManager.WorldObjectsCreator.RemoveResourceSpawner(this);
            yield return new WaitForSeconds(1f);
            DestroyObject();
        }

        public void DestroyObject()
        {
            if (_player.NearResourceSpawners.Contains(this))
                _player.NearResourceSpawners.Remove(this);

            Destroy(gameObject);
        }
    }
}
