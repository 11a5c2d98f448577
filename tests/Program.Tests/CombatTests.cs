/*
 * Tests gathering, melee and ranged combat, animals, pathfinding, fishing and damage to buildings,
 * and adds two Game helpers that build resource zones and animal habitats from the setup callback
 * passed to Game.NewGame. Where a ray or an animation would fire in play, the tests call what it
 * reaches directly: MineResource, Hit, or SendMessage with the name of the animation event. They
 * then check inventories, HUD labels, health, the world object pools and particle systems. Time is
 * advanced with Engine.RunFrames, Engine.RunSeconds, or Game.RunUntil with a time limit after
 * which the condition has to be met.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.CraftResources;
using Assets.Scripts.Controllers.PlayerActions;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.World.Underwater;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Animals;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Items.Food;
using Assets.Scripts.Models.Items.Weapon;
using Assets.Scripts.Models.MapConstructions;
using Assets.Scripts.Models.MultiplayerWorld;
using Assets.Scripts.Multiplayer.JsonMessages;
using Assets.Scripts.Pathfinding;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    public static partial class Game
    {
        /// <summary>
        /// A resource zone under the island's "SpawnZones", with one spawn point per position.
        /// </summary>
        public static void ResourceZone(string prefabName, float appearPercent, params Vector3[] points)
        {
            // An existing "SpawnZones" object is reused, so repeated calls put every zone under
            // one aggregator; the object and its ResourceSpawnZonesAgregator are created only on
            // the first call.
            var zones = GameObject.Find("SpawnZones") ?? new GameObject("SpawnZones", typeof(ResourceSpawnZonesAgregator));
            var zone = new GameObject("Zone", typeof(CraftResourseZone));
            // SetParent with false keeps local coordinates, so each point is placed relative to
            // its zone rather than in world space.
            zone.transform.SetParent(zones.transform, false);
            zone.GetComponent<CraftResourseZone>().ResourcePrefabName = prefabName;
            zone.GetComponent<CraftResourseZone>().AppearPercent = appearPercent;
            foreach (Vector3 point in points)
            {
                var spawnPoint = new GameObject("Point").transform;
                spawnPoint.SetParent(zone.transform, false);
                spawnPoint.localPosition = point;
            }
        }

        /// <summary>
        /// The island's "AnimalHabitats" with one square habitat whose animals always appear.
        /// </summary>
        public static void Habitat(Vector3 center, float size, int deer, int bears)
        {
            // The habitat's x and z scale sets the width of its square, and its y scale stays 1.
            var habitat = new GameObject("Habitat", typeof(MeshRenderer), typeof(AnimalHabitatController));
            var habitats = GameObject.Find("AnimalHabitats") ?? new GameObject("AnimalHabitats", typeof(AnimalsHabitatsAggregator));
            habitat.transform.SetParent(habitats.transform, false);
            habitat.transform.localPosition = center;
            habitat.transform.localScale = new Vector3(size, 1f, size);
            var controller = habitat.GetComponent<AnimalHabitatController>();
            // Each animal kind gets its prefab from Resources, its count and an appear chance of
            // 100.
            controller.DeerPrefab = Resources.Load<GameObject>("Prefabs/Animals/Deer");
            controller.DeerAmount = deer;
            controller.DeerAppearChance = 100;
            controller.BearPrefab = Resources.Load<GameObject>("Prefabs/Animals/Bear");
            controller.BearAmount = bears;
            controller.BearAppearChance = 100;
        }
    }

    public class CombatTests
    {
        /// <summary>
        /// Lists the item names a node of each rock type may give; every mined item must be one of
        /// its node's three.
        /// </summary>
        private static readonly Dictionary<RockType, string[]> RockShares = new Dictionary<RockType, string[]>
        {
            { RockType.EarthStone, new[] { "BlackEarth", "Clay", "Stone" } },
            { RockType.OreStone, new[] { "MetalOre", "SulfurOre", "Stone" } },
            { RockType.SandStone, new[] { "SilicaSand", "SulfurOre", "Stone" } }
        };

        [Fact]
        public void ZonesSpawnRockNodesThatGiveTheirRockTypesShareUntilTheyVanish()
        {
            GameManager gameManager = Game.NewGame(() =>
            {
                // The rock zone has a 100 appear percent and two points 38 units apart. The woods
                // zone has 0 percent, and the count of 2 below shows it spawned nothing.
                Game.ResourceZone("ResourceRock", 100f, new Vector3(2f, 0f, 0f), new Vector3(40f, 0f, 0f));
                Game.ResourceZone("ResourceWoods", 0f, new Vector3(0f, 0f, 2f));
            });
            var player = gameManager.Player;
            // Spawners without a PrefabName are left out before the count.
            var nodes = Object.FindObjectsOfType<CraftResourceSpawner>().Where(n => !string.IsNullOrEmpty(n.PrefabName)).ToList();
            Assert.Equal(2, nodes.Count);
            // Each spawned node must be the very object that ResourceSpawnersPool holds under its
            // GlobalId.
            Assert.All(nodes, n => Assert.Same(n, WorldObjectsPool.ResourceSpawnersPool[n.GlobalId]));
            Assert.All(nodes, n => Assert.Equal("ResourceRock", n.PrefabName));

            // After two frames only the node at x = 2 is near the player; the node at 40 is not.
            Engine.RunFrames(2);
            var node = Assert.Single(player.NearResourceSpawners);
            Assert.Equal(2f, node.transform.position.x);

            var hatchet = Game.Equip(1, "Stone Hatchet", 1);
            int total = 0;
            ItemHolder mined;
            // MineResource returns null once the node is spent. The yields may split among the
            // rock's three items in any way, but together they must total 30.
            while ((mined = node.MineResource(gameManager, hatchet.Item.GetResourceFactor)) != null)
            {
                Assert.Contains(mined.Item.Name, RockShares[node.RockType]);
                total += mined.Amount;
            }
            Assert.Equal(30, total);
            // Within 1.2 s the spent node is destroyed, which Unity's == reports as null, and it
            // leaves the player's near list.
            Engine.RunSeconds(1.2f);
            Assert.True(node == null);
            Assert.Empty(player.NearResourceSpawners);
            Assert.Empty(gameManager.GameErrors);
        }

        /// <summary>
        /// Wood from one stroke with the same hatchet: strength 12 and agility 8 give 3, strength
        /// 1200 gives 9, and agility 1000 gives 6.
        /// </summary>
        [Theory]
        [InlineData(12f, 8f, 3)]
        [InlineData(1200f, 8f, 9)]
        [InlineData(12f, 1000f, 6)]
        public void TheNearestTerrainTreeGivesWoodScaledByStrengthAndAgility(float strength, float agility, int expected)
        {
            // Tree positions are set in the terrain's normalised coordinates before the world is
            // built. Within 7 s exactly one tree must become near, and it is expected at x = 3.
            GameManager gameManager = Game.NewGame(() => Game.Find<Terrain>().terrainData.treeInstances = new[]
            {
                new TreeInstance { position = new Vector3(0.05f, 0f, 0f), heightScale = 1f },
                new TreeInstance { position = new Vector3(0.003f, 0f, 0f), heightScale = 1f }
            });
            var player = gameManager.Player;
            var hatchet = Game.Equip(1, "Stone Hatchet", 1);
            // The stats are set before the mining call, so MineResource works with these values.
            player.PlayerStatsManager.UpgradableStats["Strength"].CurrentValue = strength;
            player.PlayerStatsManager.UpgradableStats["Agility"].CurrentValue = agility;

            Game.RunUntil(() => player.NearResourceSpawners.Count == 1, 7f);
            var tree = player.NearResourceSpawners[0];
            Assert.Equal(3f, tree.transform.position.x, 3);
            var wood = tree.MineResource(gameManager, hatchet.Item.GetResourceFactor);
            Assert.Equal("Wood", wood.Item.Name);
            Assert.Equal(expected, wood.Amount);
            Assert.Empty(gameManager.GameErrors);
        }

        [Fact]
        public void MeleeSwingsWoundByStrengthAndWornToolsBreak()
        {
            GameManager gameManager = Game.NewGame(() => Game.Habitat(new Vector3(40f, 0f, 0f), 2f, 1, 0));
            var player = gameManager.Player;
            var deer = Game.Find<Animal>();
            // The fourth argument leaves the hatchet two uses, as the asserts below show: one
            // ChangeDurability leaves 1, and the next empties the slot.
            var hatchet = Game.Equip(1, "Stone Hatchet", 1, 2);
            Assert.NotNull(player.CurrentMeleeWeapon);

            // The click must start a MeleeAttack, and the action must finish within 1 s.
            Game.Click(player.Interface.MainHud.AttackButton);
            Assert.IsType<MeleeAttack>(player.CurrentPlayerAction);
            Game.RunUntil(() => player.CurrentPlayerAction == null, 1f);

            // The swing's ray finds nothing without physics: drive what its hits on the deer reach.
            deer.Hit(hatchet.Item, false);
            // One hit at the starting strength leaves the deer between 77.5 and 79 health.
            Assert.InRange(deer.Health, 77.5f, 79f);
            // Emit("blood") must play the blood particles and leave the sawdust particles still.
            player.WeaponInteractionPoint.Emit("blood");
            Assert.True(player.WeaponInteractionPoint.BloodFxParticleGen.isPlaying);
            Assert.False(player.WeaponInteractionPoint.SawdustFxParticleGen.isPlaying);
            player.PlayerAttackController.ChangeDurability();
            Assert.Equal(1, hatchet.Item.CurrentDurability);
            // The quick slot's durability bar shows the remaining use over the full durability, 1
            // / Durability.
            Assert.Equal(1f / hatchet.Item.Durability, player.Interface.QuickslotsPanel.QuickSlots[1].DurabilityProgress.fillAmount);

            // With strength 1200 the second hit kills the deer. The second ChangeDurability spends
            // the last use, so after one frame the slot is empty and the weapon is destroyed.
            player.PlayerStatsManager.UpgradableStats["Strength"].CurrentValue = 1200f;
            deer.Hit(hatchet.Item, false);
            player.PlayerAttackController.ChangeDurability();
            Engine.RunFrames(1);
            Assert.Null(player.Inventory.QuickSlots[1]);
            Assert.True(player.CurrentMeleeWeapon == null);
            Assert.True(deer.IsDead);
            Assert.Empty(gameManager.GameErrors);
        }

        [Fact]
        public void PistolShotsSpendRoundsAndTheReloadEventLoadsThemFromTheInventory()
        {
            GameManager gameManager = Game.NewGame();
            var player = gameManager.Player;
            var hud = player.Interface.MainHud;
            // Ten rounds are carried and none are loaded. The label reads loaded/carried, so it
            // shows "0/10".
            player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem("ColtAmmo", 10));
            var colt = Game.Equip(1, "Colt", 1);
            Assert.True(hud.ReloadButton.activeSelf);
            Assert.Equal("0/10", hud.AmmoWidget.AmmoLabel.text);

            // A shot from the empty pistol spends nothing.
            Game.Click(hud.AttackButton);
            Assert.Equal(0, colt.AmmoAmount);

            Game.Click(hud.ReloadButton);
            // OnReloadFinished is the reload animation's event. It loads 7 of the 10 rounds and
            // leaves 3 carried, so the label reads "7/3".
            player.PlayerAttackController.HandsWithPistol.SendMessage("OnReloadFinished");
            Assert.Equal(7, colt.AmmoAmount);
            Assert.Equal(3, player.Inventory.GetAmountResource(new Ammo45ACP()));
            Assert.Equal("7/3", hud.AmmoWidget.AmmoLabel.text);

            // Two shots leave "5/3". The next reload moves 2 of the 3 carried rounds to bring the
            // pistol back to 7, so the label reads "7/1".
            Game.Click(hud.AttackButton);
            Game.Click(hud.AttackButton);
            Assert.Equal("5/3", hud.AmmoWidget.AmmoLabel.text);
            Game.Click(hud.ReloadButton);
            player.PlayerAttackController.HandsWithPistol.SendMessage("OnReloadFinished");
            Assert.Equal("7/1", hud.AmmoWidget.AmmoLabel.text);
            Assert.Empty(gameManager.GameErrors);
        }

        [Fact]
        public void TheBowShootsOnItsAnimationEventsAndSpendsAnArrowEachShot()
        {
            GameManager gameManager = Game.NewGame();
            var player = gameManager.Player;
            player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem("Arrow", 2));
            Game.Equip(1, "Bow", 1);
            // The controller sits on the weapon equipped from slot 1 and holds the ArrowPlacer
            // where each arrow is nocked.
            var bow = player.CurrentMeleeWeapon.GetComponent<BowController>();

            for (int shot = 1; shot <= 2; shot++)
            {
                // Each click must start the attack and nock an arrow under ArrowPlacer.
                Game.Click(player.Interface.MainHud.AttackButton);
                Assert.True(player.AttackPlayed);
                var arrow = bow.ArrowPlacer.GetComponentInChildren<ArrowController>();
                Assert.NotNull(arrow);
                // Shoot is the animation event that releases the arrow. Ten frames later the arrow
                // must have moved more than 0.4 units along the camera's forward, and one Arrow
                // has left the inventory (1 after the first shot, 0 after the second).
                bow.gameObject.SendMessage("Shoot");
                Vector3 from = arrow.transform.position;
                Engine.RunFrames(10);
                Assert.True(Vector3.Dot(arrow.transform.position - from, Camera.main.transform.forward) > 0.4f);
                Assert.Equal(2 - shot, player.Inventory.GetAmountResource(new Arrow()));
                // A click while the attack is still playing must not nock a second arrow.
                Game.Click(player.Interface.MainHud.AttackButton);
                Assert.Single(bow.ArrowPlacer.GetComponentsInChildren<ArrowController>());
                // AttackIsPlayed ends the attack, and within 3.1 s the flown arrow is destroyed.
                bow.gameObject.SendMessage("AttackIsPlayed");
                Assert.False(player.AttackPlayed);
                Engine.RunSeconds(3.1f);
                Assert.True(arrow == null);
            }

            // With no arrows left, a click no longer starts an attack.
            Game.Click(player.Interface.MainHud.AttackButton);
            Assert.False(player.AttackPlayed);
            Assert.Empty(gameManager.GameErrors);
        }

        [Fact]
        public void HabitatAnimalsWanderOnTheirPathsAndFleeFromAPlayerNearby()
        {
            // The habitat is 30 units wide, at x = 40, with two deer and no bears.
            GameManager gameManager = Game.NewGame(() => Game.Habitat(new Vector3(40f, 0f, 0f), 30f, 2, 0));
            var deer = Object.FindObjectsOfType<Animal>();
            Assert.Equal(2, deer.Length);
            // Both deer must be the very objects that AnimalsPool holds under their GlobalIds.
            Assert.All(deer, d => Assert.Same(d, WorldObjectsPool.AnimalsPool[d.GlobalId]));

            Vector3 start = deer[0].transform.position;
            // The first deer must wander more than 3 units from its start within 40 s.
            Game.RunUntil(() => (deer[0].transform.position - start).magnitude > 3f, 40f);

            // In 2.5 s a walking deer covers about 5 units; one that runs from the player covers more.
            gameManager.Player.transform.position = deer[1].transform.position + new Vector3(3f, 0f, 0f);
            // Summing the distance frame by frame measures the path walked, so turns made while
            // fleeing still count toward the 7 units.
            float travelled = 0f;
            for (int frame = 0; frame < 75; frame++)
            {
                start = deer[1].transform.position;
                Engine.RunFrames(1);
                travelled += (deer[1].transform.position - start).magnitude;
            }
            Assert.True(travelled > 7f);
            Assert.Empty(gameManager.GameErrors);
        }

        [Fact]
        public void ABearChasesAndBitesThePlayerAndItsKillLeavesALootedCarcass()
        {
            // A one-bear habitat 2 units wide sits at x = 12.
            GameManager gameManager = Game.NewGame(() => Game.Habitat(new Vector3(12f, 0f, 0f), 2f, 0, 1));
            var player = gameManager.Player;
            var bear = Game.Find<Predator>();
            var health = player.PlayerStatsManager.Health;

            // Within 10 s the first bite lowers the player's health, and the bear must then be
            // within 2.1 units of the player.
            Game.RunUntil(() => health.CurrentValue < health.MaxValue, 10f);
            Assert.True((bear.transform.position - player.transform.position).magnitude < 2.1f);
            float bitten = health.CurrentValue;
            // One DamageAnimTime later, the next bite takes exactly DamagePerSec.
            Engine.RunSeconds(bear.DamageAnimTime + 0.1f);
            Assert.Equal(bitten - bear.DamagePerSec, health.CurrentValue);

            // The shots' rays find nothing without physics: drive what their hits reach.
            var round = new Ammo45ACP();
            for (int shot = 0; shot < 4; shot++)
            {
                // Four hits with .45 rounds kill the bear. The fifth hit lands on the dead body,
                // and PlayerHunted is expected to read 4 after all five.
                bear.Hit(round, true);
            }
            Assert.True(bear.IsDead);
            bear.Hit(round, true);
            Assert.Equal(4, player.PlayerHunted);
            // The dead bear does not bite again, so health stays where the second bite left it.
            Engine.RunSeconds(bear.DamageAnimTime + 0.1f);
            Assert.Equal(bitten - bear.DamagePerSec, health.CurrentValue);

            // The carcass is an InventoryBox under the bear, and using it opens InventoryBoxPanel.
            // The loot is keyed by item name from the box's first inventory with empty slots
            // skipped, and each amount is random within the asserted ranges.
            var carcass = bear.GetComponentInChildren<InventoryBox>();
            Assert.True(carcass.Use(player));
            Assert.True(player.Interface.InventoryBoxPanel.IsShowing);
            var loot = carcass.GetInventoryList()[0].Slots.Where(s => s != null).ToDictionary(s => s.Item.Name, s => s.Amount);
            Assert.InRange(loot["Meat"], 1, 2);
            Assert.InRange(loot["Cloth"], 8, 11);
            Assert.InRange(loot["AnimalFat"], 4, 9);
            Assert.Empty(gameManager.GameErrors);
        }

        [Fact]
        public void ABearThatLosesThePlayerMidAttackIdlesAndWalksOffAgain()
        {
            GameManager gameManager = Game.NewGame(() => Game.Habitat(new Vector3(12f, 0f, 0f), 2f, 0, 1));
            var player = gameManager.Player;
            var bear = Game.Find<Predator>();
            var health = player.PlayerStatsManager.Health;
            Game.RunUntil(() => health.CurrentValue < health.MaxValue, 10f);
            // Two more frames pass after the first bite, so the next bite is under way when the
            // player moves away.
            Engine.RunFrames(2);

            // The player gets 30 units away while the next bite is on its way: the rage fades
            // before the bite ends, and after a 7 s idle the bear heads home.
            player.transform.position += new Vector3(-30f, 0f, 0f);
            // The spot records where the bear stands. Within 12 s it must move more than 1 unit
            // away from there.
            Vector3 spot = bear.transform.position;
            Game.RunUntil(() => (bear.transform.position - spot).magnitude > 1f, 12f);
            Assert.Empty(gameManager.GameErrors);
        }

        [Fact]
        public void PathsGoRoundACliffAndASearchForAnUnreachableTargetEndsFalse()
        {
            // The terrain is flat at 0 apart from a wall 20 high across 9 < x < 11 for |z| < 10,
            // and a plateau 20 high within 8 units of (40, 0, 0).
            GameManager gameManager = Game.NewGame(() => Game.Find<Terrain>().terrainData.HeightFunction = p =>
                (p.x > 9f && p.x < 11f && Mathf.Abs(p.z) < 10f) || (p - new Vector3(40f, 0f, 0f)).magnitude < 8f ? 20f : 0f);
            var walker = new GameObject("Walker", typeof(AStarAdHocSimpleMovement));
            var pathfinder = walker.GetComponent<AStarAdHocPathfinder>();
            var results = new List<bool>();
            // Every search result is appended, so results shows both how many searches ended and
            // how each one ended.
            pathfinder.OnPathFound += results.Add;
            float widest = 0f;

            // The straight line to (20, 0, 0) crosses the wall, so the walker has to go round one
            // of its ends; widest records how far off the x axis it went, and that must pass 8.
            walker.GetComponent<AStarAdHocSimpleMovement>().SetNewTargetPosition(new Vector3(20f, 0f, 0f), true);
            Game.RunUntil(() =>
            {
                widest = Mathf.Max(widest, Mathf.Abs(walker.transform.position.z));
                return (walker.transform.position - new Vector3(20f, 0f, 0f)).magnitude < 0.01f;
            }, 20f);
            Assert.Equal(new[] { true }, results);
            Assert.True(widest > 8f);

            // The target stands on top of the plateau. That search must end false within 2 s, and
            // one second later the walker is still at (20, 0, 0).
            walker.GetComponent<AStarAdHocSimpleMovement>().SetNewTargetPosition(new Vector3(40f, 20f, 0f), true);
            Game.RunUntil(() => results.Count == 2, 2f);
            Assert.False(results[1]);
            Engine.RunSeconds(1f);
            Assert.Equal(new Vector3(20f, 0f, 0f), walker.transform.position);
            Assert.Empty(gameManager.GameErrors);
        }

        [Fact]
        public void ARodPullCatchesTheNearestFishAsASeaBream()
        {
            GameManager gameManager = Game.NewGame();
            var player = gameManager.Player;
            var rod = player.PlayerAttackController.FishingRod;
            var seaBream = new SeaBream();
            Game.Equip(1, "FishingRod", 1);
            // Equipping the rod activates its RootObject.
            Assert.True(rod.RootObject.activeSelf);

            // A cast followed by 1.5 s of waiting catches nothing.
            Game.Click(player.Interface.MainHud.AttackButton);
            Engine.RunSeconds(1.5f);
            Assert.Equal(0, player.Inventory.GetAmountResource(seaBream));

            // The rays to the water find nothing without physics: a fish swims at the line's end, as
            // the spawner places it over water, and is the nearest, as the widget's search finds it.
            var fish = Object.FindObjectsOfType<FishController>()[0];
            // The fish is made busy, put at the rod's last in-water point and set as NearFish, so
            // the next click pulls it in.
            fish.SetBusy(true);
            fish.transform.position = rod.PrevInWaterPos;
            gameManager.FishSpawnController.NearFish = fish;
            Engine.RunFrames(1);
            Game.Click(player.Interface.MainHud.AttackButton);
            // The caught fish is dead, NearFish is cleared, a sea bream arrives within 2 s and the
            // fish is marked NeedToBeFree.
            Assert.True(fish.IsDead);
            Assert.Null(gameManager.FishSpawnController.NearFish);
            Game.RunUntil(() => player.Inventory.GetAmountResource(seaBream) == 1, 2f);
            Assert.True(fish.NeedToBeFree);

            // A fish killed by a hit lies as a sea bream; once it is picked up, the widget open
            // over the water goes on finding the nearest fish without it.
            var speared = Object.FindObjectsOfType<FishController>().First(f => f != fish);
            // Bayonet hits go on until the second fish dies.
            while (!speared.IsDead)
            {
                speared.Hit(new Bayonet());
            }
            speared.transform.position = player.transform.position;
            var pickUp = player.Interface.MainHud.GetItemFromGroundButton;
            // The test waits until the pickup button shows for this fish's own WorldItem before
            // clicking it, which makes the sea bream count 2.
            Game.RunUntil(() => pickUp.activeSelf && player.NearWorldItem == speared.GetComponent<WorldItem>(), 5f);
            Game.Click(pickUp);
            Assert.Equal(2, player.Inventory.GetAmountResource(seaBream));
            // Reopening the fishing widget and running a frame must raise no errors now that the
            // fish is gone.
            player.Interface.MainHud.FishingWidget.SetWidgetActive(true);
            Engine.RunFrames(1);
            Assert.Empty(gameManager.GameErrors);
        }

        [Fact]
        public void HitsWearBuildingsFencesAndPlacedObjectsDownAndAPartDropsItsShare()
        {
            GameManager gameManager = Game.NewGame();
            var player = gameManager.Player;
            var builder = gameManager.ConstructionManager;
            // The tools come straight from the factory and are not equipped; they only supply
            // DamagePoints for Hit.
            var hatchet = FactoryManager.ItemHolderFactory.GetItem("Stone Hatchet", 1);
            var crowbar = FactoryManager.ItemHolderFactory.GetItem("Crowbar", 1);
            // A foundation with a ceiling, as another player's building messages raise them.
            builder.CreateFoundation(new JM_CreateFoundation { PosX = 8, PosZ = 12 });
            var square = builder.ConstructionSquares[0];
            var foundation = builder.SqToContrLink[square];
            builder.AddConstructionPart(square, 0, "Wood Ceiling", ConstructionPartType.Ceiling);
            var ceiling = foundation.StagesControllers[0].Ceiling.GetComponent<ConstructionPartMarker>();

            // The swings' rays find nothing without physics: drive what their hits reach.
            ceiling.Hit(hatchet);
            // A hatchet hit lowers hp by the hatchet's DamagePoints, and after the crowbar hit and
            // one frame the part is destroyed.
            Assert.Equal(ceiling.GetMaxHp() - hatchet.Item.DamagePoints, ceiling.GetHp());
            ceiling.Hit(crowbar);
            Engine.RunFrames(1);
            Assert.True(ceiling == null);
            var drops = Object.FindObjectsOfType<WorldItem>();
            foreach (var part in FactoryManager.ItemBaseFactory.GetItem("Wood Ceiling").Recipe)
            {
                // Each recipe ingredient drops floor(amount × 0.8): for example, 10 gives 8 and 3
                // gives 2.
                Assert.Contains(drops, d => d.ItemType == part.Key.Name && d.Amount == Mathf.FloorToInt(part.Value * 0.8f));
            }

            foundation.Hit(hatchet);
            Assert.Equal(foundation.GetMaxHp() - hatchet.Item.DamagePoints, foundation.GetHp());
            foundation.Hit(crowbar);
            Engine.RunFrames(1);
            Assert.True(foundation == null);
            // Destroying the foundation also flags its square as destroyed.
            Assert.True(square.IsDestroyed);

            // The fence in slot 1 and the camp fire in slot 2 are both placed through the attack
            // button; RunUntil waits up to 1 s for the fence action to end.
            Game.Equip(1, "Fence", 1);
            Game.Click(player.Interface.MainHud.AttackButton);
            Game.RunUntil(() => player.CurrentPlayerAction == null, 1f);
            Game.Equip(2, "Camp Fire", 1);
            Game.Click(player.Interface.MainHud.AttackButton);
            foreach (IDestructibleThing placed in new IDestructibleThing[] { Game.Find<FenceDestructible>(), Game.Find<CampFireInteractive>() })
            {
                // Before each crowbar hit, hp must equal the maximum minus the hits so far. The
                // loop stops once the next step would reach 0 or below.
                for (float hp = placed.GetMaxHp(); hp > 0f; hp -= crowbar.Item.DamagePoints)
                {
                    Assert.Equal(hp, placed.GetHp());
                    placed.Hit(crowbar);
                }
                Engine.RunFrames(1);
                // The cast to UnityEngine.Object makes == use Unity's check for destroyed objects,
                // which the interface reference alone would not.
                Assert.True((Object)placed == null);
            }
            Assert.Empty(gameManager.GameErrors);
        }
    }
}
