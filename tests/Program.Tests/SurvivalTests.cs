/*
 * Drives the player's survival systems end to end through the game and its UI. The tests cover
 * stat drain, regeneration, eating, healing levels, clothing, death, sleeping, PC and touch
 * controls, falls and diving. The partial Game class adds helpers that chain scene loads:
 * AwayFromSave rewrites a stored save so a later load sees time away. SaveViewPicks,
 * DieAndLoadLastSave and LoadAfterBeingAway wait on scene names and UI objects with RunUntil
 * before each next step. Most tests check stat ranges after a fixed run of simulated seconds,
 * which ties them to the game's per-second rates.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.UI.Menu;
using Assets.Scripts.UI.PlayerStats;
using Assets.Scripts.WorkWithFiles;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    public static partial class Game
    {
        /// <summary>
        /// Moves a save's logout time back, as if the player had been away that long.
        /// </summary>
        public static void AwayFromSave(int slot, double minutes)
        {
            // Saves are read from and written back to PlayerPrefs under one key per slot, so this
            // must run while no load of that slot is in progress.
            string key = "SaveSlot_" + slot;
            string json = AES.Decrypt(PlayerPrefs.GetString(key), "");
            // Only the quoted LogoutTs value is rewritten; it is parsed, moved back by the given
            // minutes and written in round-trip ("o") format, so with minutes = 20 a logout at
            // 10:40 becomes 10:20.
            json = Regex.Replace(json, "\"LogoutTs\":\"([^\"]+)\"",
                m => "\"LogoutTs\":\"" + DateTime.Parse(m.Groups[1].Value).AddMinutes(-minutes).ToString("o") + "\"");
            PlayerPrefs.SetString(key, AES.Encrypt(json, "<SAVE_ENCRYPTION_KEY>"));
        }

        /// <summary>
        /// Picks a slot in the open save view and presses its save button.
        /// </summary>
        public static void SaveViewPicks(int slot)
        {
            var saveView = UIRoot.list[0].GetComponentInChildren<UiIngameSaveGameView>();
            // The slot must be selected first; pressing the button with no slot chosen saves
            // nothing, as the exhaustion test shows.
            Click(saveView.SlotButtonsList[slot].gameObject);
            Click(saveView.LoadGameButton.gameObject);
        }

        /// <summary>
        /// Kills the player, waits for the dead view and presses its "Load last save".
        /// </summary>
        public static void DieAndLoadLastSave(GameManager gameManager)
        {
            // 150 damage is more than the full health of 100, so this kills the player from any
            // health.
            gameManager.Player.MakeDamage(150f);
            RunUntil(() => UIRoot.list[0].GetComponentInChildren<UiDeadView>() != null, 3f);
            Assert.True(gameManager.Player.IsDead);
            Click(UIRoot.list[0].GetComponentInChildren<UiDeadView>().LoadLastSaveButton);
            // The old player object goes away during the reload, so the wait checks for a live,
            // non-dead player that already has its interface.
            RunUntil(() => gameManager.Player != null && !gameManager.Player.IsDead && gameManager.Player.Interface != null, 5f);
            Engine.RunFrames(2);
        }

        /// <summary>
        /// From the main menu, loads a slot saved that many minutes ago.
        /// </summary>
        public static void LoadAfterBeingAway(GameManager gameManager, int slot, double minutes)
        {
            // The rewrite only matters if done while on the main menu, before LoadProgress reads
            // the slot.
            RunUntil(() => Application.loadedLevelName == "MainMenuSceneNew", 3f);
            AwayFromSave(slot, minutes);
            gameManager.SaveLoadManager.LoadProgress(slot);
            RunUntil(() => Application.loadedLevelName == "HarborIsland" && gameManager.Player.Interface != null, 5f);
            // Two extra frames give the loaded scene's objects time to finish their first updates
            // before the caller asserts.
            Engine.RunFrames(2);
        }
    }

    public class SurvivalTests
    {
        [Fact]
        public void StatsDrainOverTimeAndTheHudBarsFollow()
        {
            GameManager gameManager = Game.NewGame();
            var stats = gameManager.Player.PlayerStatsManager;
            var hud = gameManager.Player.Interface.MainHud;

            // Over 10 s the asserted ranges pin the drain: hunger loses about 8 to 9, thirst about
            // 5.4 to 6, energy about 0.6 if each starts full.
            Engine.RunSeconds(10f);

            Assert.InRange(stats.Hunger.CurrentValue, 2991f, 2992f);
            Assert.InRange(stats.Thirst.CurrentValue, 2994f, 2994.6f);
            Assert.InRange(stats.Energy.CurrentValue, 99.35f, 99.45f);
            // The hunger bar label rounds the current value to a whole number over the 3000
            // maximum.
            Assert.Equal(stats.Hunger.CurrentValue.ToString("0") + "/3000", hud.HungerView.CurrentLevelLabel.text);
            // The sleep bar fill is the energy divided by its maximum of 100, compared to three
            // decimal places.
            Assert.Equal(stats.Energy.CurrentValue / 100f, hud.SleepView.FillSprite.fillAmount, 3);

            // With both hunger and thirst at zero, health starts to fall: about 1.5 in 6 s.
            stats.Hunger.CurrentValue = 0;
            stats.Thirst.CurrentValue = 0;
            Engine.RunSeconds(6f);

            Assert.InRange(stats.Health.CurrentValue, 98.4f, 98.6f);
            Assert.Equal(stats.Health.CurrentValue.ToString("0") + "/100", hud.HealthView.CurrentLevelLabel.text);
            Assert.Empty(gameManager.GameErrors);
        }

        [Theory]
        [InlineData(30f, false, 40f, 40.5f)]
        [InlineData(30f, true, 29f, 30f)]
        [InlineData(60f, false, 60f, 60f)]
        public void HealthRegeneratesOnlyBelowHalfAndWhileNothingHurts(float health, bool starving, float min, float max)
        {
            GameManager gameManager = Game.NewGame();
            var stats = gameManager.Player.PlayerStatsManager;
            stats.Medical.CurrentValue = 1200;
            stats.Health.CurrentValue = health;
            stats.Hunger.CurrentValue = starving ? 0 : 3000;

            Engine.RunSeconds(2f);

            Assert.InRange(stats.Health.CurrentValue, min, max);
        }

        [Fact]
        public void EatingFromAQuickSlotChangesTheStatsAndGivesBackThePacking()
        {
            GameManager gameManager = Game.NewGame();
            var player = gameManager.Player;
            var stats = player.PlayerStatsManager;
            stats.Thirst.CurrentValue = 2500;
            stats.Health.CurrentValue = 90;
            // Each PutInQuickSlot returns the slot's UI object, which Click then uses as if the
            // player tapped it.
            GameObject water = Game.PutInQuickSlot(0, "Bottled Water", 2);
            GameObject medKit = Game.PutInQuickSlot(1, "MedKit Small", 1);
            GameObject emptyBottle = Game.PutInQuickSlot(2, "Empty Bottled Water", 1);

            // One bottle brings thirst from 2500 up to the 3000 cap, and the bottle's packing
            // comes back as an empty bottle.
            Game.Click(water);
            Game.Click(medKit);
            // Clicking the empty bottle must change nothing: its count stays at the 1 placed plus
            // the 1 returned from drinking.
            Game.Click(emptyBottle);

            Assert.InRange(stats.Thirst.CurrentValue, 2999.9f, 3000f);
            Assert.Equal(100f, stats.Health.CurrentValue);
            Assert.Equal(6f, stats.Medical.CurrentValue);
            Assert.Equal(1, player.Inventory.GetAmountResource(new Assets.Scripts.Models.Items.Food.BottledWater()));
            Assert.Equal(2, player.Inventory.GetAmountResource(new Assets.Scripts.Models.Items.Food.EmptyBottleWater()));
            // The single small medkit is used up, so its quick slot is cleared to null.
            Assert.Null(player.Inventory.QuickSlots[1]);
            Assert.Empty(gameManager.GameErrors);
        }

        [Fact]
        public void HealingRaisesMedicalAtItsThresholdAndTheStatsPanelShowsIt()
        {
            GameManager gameManager = Game.NewGame();
            var player = gameManager.Player;
            var medical = player.PlayerStatsManager.Medical;
            medical.CurrentValue = 97;
            GameObject medKits = Game.PutInQuickSlot(0, "MedKit Large", 2);

            // Only one of the two large kits is used: medical goes from 97 past the level-1
            // threshold, and the panel then reads 101/250.
            Game.Click(medKits);
            Assert.Equal(1, medical.CurrentLevel);
            Game.Click(player.Interface.MainHud.ShowStatsButton);

            Assert.True(player.Interface.StatsPanel.IsShowing);
            var view = player.Interface.StatsPanel.GetComponentsInChildren<UpgradableStatView>()
                .Single(v => v.NameLabel.text == "stat-medical");
            Assert.Equal("1", view.LevelLabel.text);
            Assert.Equal("101/250", view.ProgressLabel.text);
            Assert.Empty(gameManager.GameErrors);

            // The level must survive a save and reload, not only live in memory.
            gameManager = Game.SaveAndReload(gameManager);
            Assert.Equal(1, gameManager.Player.PlayerStatsManager.Medical.CurrentLevel);
        }

        [Theory]
        [InlineData(false, 50f)]
        [InlineData(true, 69f)]
        public void ClothingScalesTheDamageTaken(bool dressed, float healthLeft)
        {
            GameManager gameManager = Game.NewGame();
            var player = gameManager.Player;
            if (dressed)
            {
                player.Inventory.HatSlot = FactoryManager.ItemHolderFactory.GetItem("Cap", 1);
                player.Inventory.VestSlot = FactoryManager.ItemHolderFactory.GetItem("Vest", 1);
                player.Inventory.PantsSlot = FactoryManager.ItemHolderFactory.GetItem("Pants", 1);
                player.Inventory.BootsSlot = FactoryManager.ItemHolderFactory.GetItem("Boots", 1);
            }

            player.MakeDamage(50f);

            Assert.Equal(healthLeft, player.PlayerStatsManager.Health.CurrentValue, 2);
        }

        [Fact]
        public void DeathShowsTheDeadViewWhoseLoadLastSaveReloadsTheSave()
        {
            GameManager gameManager = Game.NewGame();
            gameManager.Player.PlayerStatsManager.Hunger.CurrentValue = 1234;
            // Hunger is set to a marked value before saving so the reload can be told apart from a
            // fresh game.
            gameManager.SaveLoadManager.SaveProgress(0);

            Game.DieAndLoadLastSave(gameManager);

            // The range allows a second of drain after the load, hence 1233 to 1234 rather than
            // exactly 1234.
            Assert.InRange(gameManager.Player.PlayerStatsManager.Hunger.CurrentValue, 1233f, 1234f);
            Assert.Equal(100f, gameManager.Player.PlayerStatsManager.Health.CurrentValue);
            Assert.Empty(gameManager.GameErrors);
        }

        [Fact]
        public void DyingBeforeTheFirstSaveStartsANewGameWithTheStartingKit()
        {
            GameManager gameManager = Game.NewGame();

            Game.DieAndLoadLastSave(gameManager);

            var player = gameManager.Player;
            Assert.Equal(3, player.Inventory.GetAmountResource(new Assets.Scripts.Models.Items.Food.CoffeePack()));
            Assert.Equal(12f, player.PlayerStatsManager.Strength.CurrentValue);
            // A slot of -1 means the restart used no save slot.
            Assert.Equal(-1, gameManager.SaveLoadManager.GetCurrentSaveSlot());
            Assert.Empty(gameManager.GameErrors);
        }

        [Fact]
        public void ExhaustionSleepsUntilASaveAndTheTimeAwayBringsTheEnergyBack()
        {
            GameManager gameManager = Game.NewGame();
            var player = gameManager.Player;
            player.PlayerStatsManager.Energy.CurrentValue = 0f;
            // Two frames let the zero energy trigger the fall-asleep state and hide the HUD.
            Engine.RunFrames(2);

            Assert.True(player.IsSleeping);
            Assert.False(player.Interface.MainHud.gameObject.activeSelf);
            var panel = UIRoot.list[0].GetComponentInChildren<FellAsleepPanel>();
            Game.Click(panel.SaveButton);
            // Saving before a slot is picked does nothing: the player sleeps on.
            Game.Click(UIRoot.list[0].GetComponentInChildren<UiIngameSaveGameView>().LoadGameButton.gameObject);
            Assert.True(player.IsSleeping);
            Game.SaveViewPicks(1);
            // Twenty minutes away bring energy from 0 up to about 33.
            Game.LoadAfterBeingAway(gameManager, 1, 20);

            Assert.False(gameManager.Player.IsSleeping);
            Assert.InRange(gameManager.Player.PlayerStatsManager.Energy.CurrentValue, 33f, 33.5f);
            Assert.Empty(gameManager.GameErrors);
        }

        [Fact]
        public void SleepingInABedSavesOnTheBedAndDoublesTheEnergy()
        {
            GameManager gameManager = Game.NewGame();
            // The bed is made in code, so one frame runs before it is used.
            var bed = new GameObject("Bed").AddComponent<BedInteractive>();
            Engine.RunFrames(1);
            gameManager.Player.PlayerStatsManager.Energy.CurrentValue = 20f;

            bed.Use(gameManager.Player);
            Engine.RunFrames(1);
            Game.Click(UIRoot.list[0].GetComponentInChildren<SleepInBedPanel>().SleepButton);
            Game.SaveViewPicks(2);
            // Starting at 20, the bed doubles the 20-minute gain of about 33.3: 20 + 66.7 is about
            // 86.7.
            Game.LoadAfterBeingAway(gameManager, 2, 20);

            Assert.InRange(gameManager.Player.PlayerStatsManager.Energy.CurrentValue, 86.5f, 87f);
            Assert.Empty(gameManager.GameErrors);
        }

        [Fact]
        public void TheFirstSpaceTurnsOnPcKeysThatMoveSprintAndOpenPanels()
        {
            GameManager gameManager = Game.NewGame();
            var player = gameManager.Player;

            // Space is held for one frame and then released, like a single key press.
            Input.PressKey(KeyCode.Space);
            Engine.RunFrames(1);
            Input.ReleaseKey(KeyCode.Space);
            Assert.True(player.MoveController.PcControlsMode);
            // Two seconds pass before measuring, so the walk starts from rest on settled ground.
            Engine.RunSeconds(2f);
            float start = player.transform.position.z;
            Input.PressKey(KeyCode.W);
            Engine.RunSeconds(1f);
            float walked = player.transform.position.z - start;
            Input.ReleaseKey(KeyCode.W);
            Input.PressKey(KeyCode.LeftShift);
            start = player.transform.position.z;
            Engine.RunSeconds(1f);
            float sprinted = player.transform.position.z - start;
            Input.ReleaseKey(KeyCode.LeftShift);
            Input.PressKey(KeyCode.I);
            Engine.RunFrames(1);
            Input.ReleaseKey(KeyCode.I);

            // Walking covers about 4 units in a second and sprinting about 8, so sprint doubles
            // the speed.
            Assert.InRange(walked, 3.8f, 4.2f);
            Assert.InRange(sprinted, 7.6f, 8.4f);
            Assert.True(player.Interface.InventoryPanel.IsShowing);
            Assert.Empty(gameManager.GameErrors);
        }

        [Fact]
        public void TheTouchStickMovesAndTheRightHalfLooks()
        {
            GameManager gameManager = Game.NewGame();
            var player = gameManager.Player;

            // Standing still walks nothing.
            Engine.RunSeconds(1f);
            Assert.Equal(0f, player.PlayerWalked);

            // A touch at x 200 takes the move stick and one at x 1000 the look area.
            Input.touches = new[]
            {
                new Touch { fingerId = 0, position = new Vector2(200, 300), phase = TouchPhase.Began },
                new Touch { fingerId = 1, position = new Vector2(1000, 300), phase = TouchPhase.Began }
            };
            Engine.RunFrames(1);
            Input.touches = new[]
            {
                new Touch { fingerId = 0, position = new Vector2(200, 400), phase = TouchPhase.Moved },
                new Touch { fingerId = 1, position = new Vector2(1003, 300), deltaPosition = new Vector2(3, 0), phase = TouchPhase.Moved }
            };
            // The stick finger has moved up 100 pixels, which should walk about 4 units forward in
            // a second, while the look finger's sideways delta turns the player.
            Engine.RunSeconds(1f);
            Input.touches = new Touch[0];

            // The player starts at the origin here, so the distance from it is the distance
            // walked.
            Assert.InRange(player.transform.position.magnitude, 3.5f, 4.1f);
            Assert.InRange(player.PlayerWalked, 3.5f, 4.1f);
            Assert.InRange(player.transform.eulerAngles.y, 10f, 90f);

            // A look finger at rest stops the turn.
            Input.touches = new[]
            {
                new Touch { fingerId = 0, position = new Vector2(200, 400), phase = TouchPhase.Ended },
                new Touch { fingerId = 1, position = new Vector2(1003, 330), deltaPosition = new Vector2(3, 30), phase = TouchPhase.Moved }
            };
            Engine.RunFrames(2);
            // The look finger now stays put: after five frames the yaw is taken and must not
            // change over ten more.
            Input.touches = new[] { new Touch { fingerId = 1, position = new Vector2(1003, 330), phase = TouchPhase.Stationary } };
            Engine.RunFrames(5);
            float yaw = player.transform.eulerAngles.y;
            Engine.RunFrames(10);
            Assert.Equal(yaw, player.transform.eulerAngles.y, 2);

            // Sprint holds full forward after the stick finger lifts.
            player.Interface.MainHud.SprintButton.SendMessage("OnPress", true);
            Input.touches = new[] { new Touch { fingerId = 2, position = new Vector2(200, 300), phase = TouchPhase.Began } };
            Engine.RunFrames(1);
            Input.touches = new[] { new Touch { fingerId = 2, position = new Vector2(200, 300), phase = TouchPhase.Ended } };
            Vector3 from = player.transform.position;
            Engine.RunSeconds(1f);
            // Even with the stick released, sprint carries the player about 8 units in a second.
            Assert.InRange((player.transform.position - from).magnitude, 7.6f, 8.4f);
            Assert.Empty(gameManager.GameErrors);
        }

        [Theory]
        [InlineData(5f, 100f, 100f)]
        [InlineData(40f, 55f, 65f)]
        public void OnlyAHighFallHurts(float height, float min, float max)
        {
            GameManager gameManager = Game.NewGame();
            var player = gameManager.Player;
            // A normal jump must lift the player above 1 unit and land without damage.
            player.JumpButtonClicked(null);
            Engine.RunFrames(10);
            Assert.True(player.transform.position.y > 1f);
            Engine.RunSeconds(2f);
            Assert.Equal(100f, player.PlayerStatsManager.Health.CurrentValue);

            // From 5 units the drop costs nothing; from 40 it costs about 35 to 45 health.
            player.transform.position = new Vector3(0, height, 0);
            Engine.RunSeconds(3f);

            // After three seconds the player must be back on the ground at y = 0.
            Assert.Equal(0f, player.transform.position.y);
            Assert.InRange(player.PlayerStatsManager.Health.CurrentValue, min, max);
        }

        [Fact]
        public void DivingSwitchesTheViewAndDrainsOxygen()
        {
            GameManager gameManager = Game.NewGame();
            var player = gameManager.Player;
            var water = Game.Find<WaterVolumeController>();
            var head = player.GetComponentInChildren<PlayerHeadObject>();
            var headCollider = head.DummyHeadObj.AddComponent<BoxCollider>();
            // Clicking the quick slot makes the wood the active item, so the dive can be seen
            // putting it away.
            Game.Click(Game.PutInQuickSlot(0, "Wood", 2));

            // Trigger events are sent by hand; the body entering alone is not enough, the head
            // collider decides underwater.
            water.SendMessage("OnTriggerEnter", player.GetComponent<CharacterController>());
            water.SendMessage("OnTriggerEnter", headCollider);
            Engine.RunSeconds(5f);

            Assert.True(player.IsUnderWater);
            Assert.Null(player.Interface.QuickslotsPanel.ActiveSlot);
            Assert.True(head.UnderWaterEffect.activeSelf);
            Assert.Equal(CameraClearFlags.SolidColor, head.GetComponent<Camera>().clearFlags);
            // Five seconds under water leave oxygen between 79 and 81.
            Assert.InRange(player.PlayerStatsManager.O2Level.CurrentValue, 79f, 81f);
            Assert.True(player.Interface.MainHud.OxygenLevelView.RootObj.activeSelf);

            Engine.RunSeconds(22f);
            // Twenty-two more seconds under water must cost health, bringing it below 90.
            Assert.True(player.PlayerStatsManager.Health.CurrentValue < 90f);

            // Only the head leaves the water; two seconds later the player is out and oxygen has
            // refilled to 15 to 17.
            water.SendMessage("OnTriggerExit", headCollider);
            Engine.RunSeconds(2f);
            Assert.False(player.IsUnderWater);
            Assert.InRange(player.PlayerStatsManager.O2Level.CurrentValue, 15f, 17f);
            Assert.Empty(gameManager.GameErrors);
        }
    }
}
