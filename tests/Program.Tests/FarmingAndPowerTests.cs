/*
 * Drives the farming and power features end to end through the game's own scene objects and UI
 * handlers. A garden bed is placed, planted, saved, aged by rewriting the save, reloaded and
 * harvested. A camp fire and a furnace convert stacks while their wood lasts. Gas generators power
 * lamps on numbered lines, burn fuel in proportion to load, stop when dry and come back after a
 * reload. Each test starts a fresh game, places objects with Game.PlaceAt from a held quick-slot
 * item, opens panels by calling Use, and ends by checking that the GameManager recorded no errors.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Farming;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Items.Common;
using Assets.Scripts.Models.Items.Farming.Seeds;
using Assets.Scripts.Models.Items.Farming.Vegetables;
using Assets.Scripts.UI.Electricity;
using Assets.Scripts.UI.Farming;
using Assets.Scripts.UI.InventoryControllers;
using Assets.Scripts.WorkWithFiles;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    public static partial class Game
    {
        /// <summary>
        /// Moves the planting time of every bed in a save back, as if the plants had grown that
        /// long while the game was closed.
        /// </summary>
        public static void PlantedHoursAgo(int slot, double hours)
        {
            // Each save slot has its own PlayerPrefs key, so slot 0 is read from and written back
            // to "SaveSlot_0".
            string key = "SaveSlot_" + slot;
            // The stored value is encrypted, so it is decrypted to the save's JSON text before the
            // planting times can be edited as plain strings.
            string json = AES.Decrypt(PlayerPrefs.GetString(key), "");
            // Every quoted "StartTime" value is parsed, moved back by the given hours and written
            // in the round-trip "o" format so that it parses again on load. With hours = 2.5, a
            // plant started at noon now reads as started at half past nine.
            json = Regex.Replace(json, "\"StartTime\":\"([^\"]+)\"",
                m => "\"StartTime\":\"" + DateTime.Parse(m.Groups[1].Value).AddHours(-hours).ToString("o") + "\"");
            // The edited JSON is encrypted again under the same slot key, so the next LoadProgress
            // of this slot reads the shifted times.
            PlayerPrefs.SetString(key, AES.Encrypt(json, "<SAVE_ENCRYPTION_KEY>"));
        }
    }

    /// <summary>
    /// Physics.Raycast hits nothing here: where the player's aim would reach a
    /// placed object the tests call what that hit reaches (IBaseInteractive.Use), and the garden
    /// bed template is made ready as its ground check does when the ray finds level ground.
    /// </summary>
    public class FarmingAndPowerTests
    {
        /// <summary>
        /// Follows a bed through its whole life. Placement needs a ready template, and one seed
        /// kind plants the bed while a second kind is refused. The growth timer keeps running
        /// across a save and reload because the stored start time is moved back 2.5 hours, past the
        /// just-under-two-hour countdown shown after planting.
        /// </summary>
        [Fact]
        public void GardenBedIsPlacedPlantedGrowsWhileAwayAndIsHarvested()
        {
            GameManager gameManager = Game.NewGame();
            var player = gameManager.Player;
            Game.Equip(1, "GardenBedNormal", 1);
            var template = player.CurrentFarmingObject.GetComponent<FarmingPlacementController>();

            // Aimed at nothing, the template is not ready: no bed, the item stays in hand.
            Game.PlaceAt(player, new Vector3(10f, 2f, 20f));
            // No GardenBedController exists anywhere in the scene, so the failed placement left
            // nothing behind.
            Assert.Null(UnityEngine.Object.FindObjectOfType<GardenBedController>());
            // The single bed item is still in quick slot 1, so nothing was used up.
            Assert.Equal(1, player.Inventory.QuickSlots[1].Amount);
            template.IsReady = true;
            Game.PlaceAt(player, new Vector3(10f, 2f, 20f));
            var bed = UnityEngine.Object.FindObjectOfType<GardenBedController>();
            // Placing used up the only bed item, so the quick slot is cleared to null rather than
            // left at amount zero.
            Assert.Null(player.Inventory.QuickSlots[1]);

            // Two carrot seeds and one corn seed give the panel two seed rows. The carrot row
            // shows "x2", and one carrot seed is left after planting.
            player.Inventory.Add(Game.Item("CarrotSeed", 2));
            player.Inventory.Add(Game.Item("CornSeed", 1));
            // Use returns true when the bed opens its panel for this player.
            Assert.True(bed.Use(player));
            var panel = player.Interface.GardenBedPanel;
            Assert.True(panel.IsShowing);
            // Rows are keyed by seed name, and ToDictionary throws on a duplicate key, so this
            // also checks that each seed kind has exactly one row.
            var seeds = panel.SeedSlotsGrid.GetComponentsInChildren<SeedSlotView>().ToDictionary(s => s.SeedItemHolder.Item.Name);
            Assert.Equal("x2", seeds["CarrotSeed"].AmountLabel.text);
            Game.Click(seeds["CarrotSeed"].UseButton);
            // The bed is taken: a second seed is refused and kept.
            Game.Click(panel.SeedSlotsGrid.GetComponentsInChildren<SeedSlotView>().Single(s => s.SeedItemHolder.Item.Name == "CornSeed").UseButton);
            // The corn click left the bed's plant unchanged.
            Assert.Equal("Carrot", bed.CurrentPlant.PlantName);
            // One carrot seed grows four PlantBase children, which matches the four carrots
            // harvested later.
            Assert.Equal(4, bed.GetComponentsInChildren<PlantBase>().Length);
            Assert.Equal(1, player.Inventory.GetAmountResource(new CarrotSeed()));
            Assert.Equal(1, player.Inventory.GetAmountResource(new CornSeed()));
            // One frame lets the panel refresh its plant view before its labels are read.
            Engine.RunFrames(1);
            Assert.False(panel.HarvestButton.activeSelf);
            // Right after planting, the countdown reads just under two hours, so the 2.5 hours
            // taken off below is enough to finish growing.
            Assert.StartsWith("h: 1 m: 59", panel.PlantView.TimeProgressLabel.text);

            // Saving slot 0 writes the bed and its planting time to PlayerPrefs, which
            // PlantedHoursAgo then edits in place.
            gameManager.SaveLoadManager.SaveProgress(0);
            Game.PlantedHoursAgo(0, 2.5);
            // Restarting on the same data folder keeps the saves. The new GameManager replaces the
            // old one, so the player, bed and panel must all be looked up again below.
            gameManager = Game.Start(dataFolder: Game.DataFolder);
            gameManager.SaveLoadManager.LoadProgress(0);
            // Waiting for both the island scene and a player avoids reading the bed before the
            // loaded scene is rebuilt.
            Game.RunUntil(() => Application.loadedLevelName == "HarborIsland" && gameManager.Player != null, 30f);
            Engine.RunFrames(2);
            player = gameManager.Player;
            bed = UnityEngine.Object.FindObjectOfType<GardenBedController>();
            // The reloaded bed stands exactly where it was placed.
            Assert.Equal(new Vector3(10f, 2f, 20f), bed.transform.position);
            Assert.True(bed.Use(player));
            panel = player.Interface.GardenBedPanel;
            Engine.RunFrames(1);
            // The elapsed time now exceeds the grow time, so the label shows the ready key instead
            // of a countdown and the harvest button appears.
            Assert.Equal("ready_to_harvest", panel.PlantView.TimeProgressLabel.text);
            Assert.True(panel.HarvestButton.activeSelf);
            // Farming points before harvest. The harvest must add the carrot's
            // FarmingPointsToLearn once, not once per carrot.
            var farming = player.PlayerStatsManager.UpgradableStats["Farming"].CurrentValue;
            Game.Click(panel.HarvestButton);
            Assert.Equal(4, player.Inventory.GetAmountResource(new Carrot()));
            // PlayerFarmed counts harvests, not items: four carrots count as one.
            Assert.Equal(1, player.PlayerFarmed);
            Assert.Equal(farming + new Carrot().FarmingPointsToLearn, player.PlayerStatsManager.UpgradableStats["Farming"].CurrentValue);
            // Harvesting empties the bed so that it can be planted again.
            Assert.Null(bed.CurrentPlant);
            // GameErrors collects errors the game logged during the run; an empty list means none
            // occurred.
            Assert.Empty(gameManager.GameErrors);
        }

        /// <summary>
        /// Both converters burn one wood per 15-second cycle. The fire grills one meat a cycle and
        /// goes out when its two wood are gone, leaving one raw meat. The furnace, given one wood,
        /// runs one cycle on ore and clay but leaves meat alone.
        /// </summary>
        [Fact]
        public void CampFireCooksMeatAndFurnaceSmeltsOreWhileTheWoodLasts()
        {
            GameManager gameManager = Game.NewGame();
            var player = gameManager.Player;
            Game.Equip(1, "Camp Fire", 1);
            Game.PlaceAt(player, new Vector3(10f, 2f, 20f));
            Game.Equip(2, "Furnace", 1);
            Game.PlaceAt(player, new Vector3(14f, 2f, 20f));
            var fire = UnityEngine.Object.FindObjectOfType<CampFireInteractive>();
            var furnace = UnityEngine.Object.FindObjectOfType<FurnaceInteractive>();

            // Lit with nothing to burn, the fire stays out.
            Assert.True(fire.Use(player));
            // Each placed converter owns an ItemConvertPanel. Single finds the one just opened and
            // fails if none or more than one is showing.
            var firePanel = UnityEngine.Object.FindObjectsOfType<ItemConvertPanel>().Single(p => p.IsShowing);
            Game.Click(firePanel.StartConvertButton);
            // With an empty source, the start button lights nothing.
            Assert.False(fire.LightGameObject.activeSelf);

            fire.SourceInventory.Add(Game.Item("Wood", 2));
            fire.SourceInventory.Add(Game.Item("Meat", 3));
            // Starting takes one wood at once: the first slot drops from 2 to 1 before any time
            // passes.
            Game.Click(firePanel.StartConvertButton);
            Assert.True(fire.LightGameObject.activeSelf);
            Assert.Equal(1, firePanel.Slots[0].Item.Amount);
            // After just over one cycle one meat is grilled, and the fire still burns on the
            // remaining wood.
            Engine.RunSeconds(15.1f);
            Assert.Equal("Meat Grilled", firePanel.OutputSlots[0].Item.Item.Name);
            Assert.True(fire.LightGameObject.activeSelf);
            // The second cycle uses the last wood, leaving two grilled and one raw meat; with no
            // wood left, the fire goes out.
            Engine.RunSeconds(15f);
            Assert.Equal(2, fire.DestinationInventory.Slots[0].Amount);
            Assert.Equal(1, fire.SourceInventory.Slots[1].Amount);
            Assert.False(fire.LightGameObject.activeSelf);
            // Using the fire again closes its panel, so only the furnace's panel is showing when
            // Single looks for it below.
            fire.Use(player);

            // Each converter takes only its own kind: the furnace leaves meat raw.
            furnace.SourceInventory.Add(Game.Item("Wood", 1));
            furnace.SourceInventory.Add(Game.Item("MetalOre", 2));
            furnace.SourceInventory.Add(Game.Item("Clay", 1));
            furnace.SourceInventory.Add(Game.Item("Meat", 1));
            Assert.True(furnace.Use(player));
            Game.Click(UnityEngine.Object.FindObjectsOfType<ItemConvertPanel>().Single(p => p.IsShowing).StartConvertButton);
            Engine.RunSeconds(15.1f);
            var output = furnace.DestinationInventory.Slots.Where(s => s != null).ToDictionary(s => s.Item.Name, s => s.Amount);
            // One cycle converts one unit from each stack the furnace accepts. One of the two ores
            // becomes eight fragments, and the single clay becomes three bricks.
            Assert.Equal(8, output["MetalFragment"]);
            Assert.Equal(3, output["Brick"]);
            // Only those two kinds come out, with no grilled meat.
            Assert.Equal(2, output.Count);
            // One ore is still waiting in slot 1 for a further cycle.
            Assert.Equal(1, furnace.SourceInventory.Slots[1].Amount);
            // The meat stays raw in slot 3, the fourth slot filled.
            Assert.Equal("Meat", furnace.SourceInventory.Slots[3].Item.Name);
            Assert.Empty(gameManager.GameErrors);
        }

        /// <summary>
        /// Covers one generator. An empty tank will not start, 20 units of gasoline show as 33%,
        /// and only switched-on lamps on the generator's line light. Fuel burns in proportion to
        /// the line's load.
        /// </summary>
        [Fact]
        public void RunningGeneratorLightsTheLampsOnItsLineAndShowsTheLoad()
        {
            GameManager gameManager = Game.NewGame();
            var player = gameManager.Player;
            Game.Equip(1, "GasGeneratorSmall", 1);
            Game.PlaceAt(player, new Vector3(10f, 2f, 20f));
            var generator = UnityEngine.Object.FindObjectOfType<GasGeneratorInteractive>();
            var panel = OpenGenerator(generator, player);

            // An empty tank does not start.
            Game.Click(panel.StartStopButton);
            // With an empty tank, the start click is refused and IsWorking stays false.
            Assert.False(generator.IsWorking);
            Fill(panel, 20f);
            // Charging empties the whole can into the tank, leaving the can at zero.
            Assert.Equal(0f, ((FluidCanItem)panel.Slots[0].Item.Item).FluidAmount);
            Assert.Equal("33%", panel.FuelView.GeneratorFuelLabel.text);
            Game.Click(panel.StartStopButton);
            Assert.True(generator.IsWorking);
            // While running, the button shows the off key, ready to stop the generator.
            Assert.Equal("label-off", panel.StartStopButton.GetComponentInChildren<UILabel>().text);
            Assert.Equal("0", panel.PowerLineView.CurrentLineLabel.text);
            // Using the generator again closes its panel before the lamps are placed.
            generator.Use(player);

            // Lamps placed on the running line: the one switched on lights at once.
            Game.Equip(2, "ElectricLampMedium", 2);
            Game.PlaceAt(player, new Vector3(12f, 2f, 20f));
            Game.PlaceAt(player, new Vector3(14f, 2f, 20f));
            // Ordering by x puts the lamp at x 12 first and the lamp at x 14 second.
            var lamps = UnityEngine.Object.FindObjectsOfType<ElectricConsumerInteractive>().OrderBy(l => l.transform.position.x).ToArray();
            var lampPanel = SwitchOn(lamps[0], player);
            Assert.True(lamps[0].LightGameObject.activeSelf);
            Assert.False(lamps[1].LightGameObject.activeSelf);
            Game.Click(lampPanel.PowerLineView.PlusLineButton);
            Engine.RunFrames(1);
            Assert.False(lamps[0].LightGameObject.activeSelf);
            Game.Click(lampPanel.PowerLineView.MinusLineButton);
            Engine.RunFrames(1);
            Assert.True(lamps[0].LightGameObject.activeSelf);
            lamps[0].Use(player);

            OpenGenerator(generator, player);
            // Consumption reads as line load over capacity: the one switched-on lamp draws 100 of
            // 1000, and the switched-off lamp adds nothing.
            Assert.Equal("100/1000", panel.LineConsumptionView.CurrentConsumptionLabel.text);
            // 100 W of 1000 W burns a tenth of the full-load 0.05 a second.
            var fuel = generator.CurrentFuelAmount;
            Engine.RunSeconds(10f);
            // Ten seconds at 0.005 a second burns 0.05, compared to three decimal places.
            Assert.Equal(10f * 0.005f, fuel - generator.CurrentFuelAmount, 3);
            Game.Click(panel.PowerLineView.PlusLineButton);
            Engine.RunFrames(1);
            Assert.Equal("1", panel.PowerLineView.CurrentLineLabel.text);
            Assert.False(lamps[0].LightGameObject.activeSelf);
            Assert.Empty(gameManager.GameErrors);
        }

        [Fact]
        public void GeneratorsHoldTheirOwnLinesAndOneStopsWhenItsTankRunsDry()
        {
            GameManager gameManager = Game.NewGame();
            var player = gameManager.Player;
            Game.Equip(1, "GasGeneratorSmall", 2);
            Game.PlaceAt(player, new Vector3(10f, 2f, 20f));
            Game.PlaceAt(player, new Vector3(20f, 2f, 20f));
            var generators = UnityEngine.Object.FindObjectsOfType<GasGeneratorInteractive>().OrderBy(g => g.transform.position.x).ToArray();
            // Sorted by x, which here is also the order of placement.
            Assert.Equal(new[] { 0, 1 }, generators.Select(g => g.CurrentLineId));

            // Up from line 0 skips line 1, which the other generator holds.
            var panel = OpenGenerator(generators[0], player);
            Game.Click(panel.PowerLineView.PlusLineButton);
            Assert.Equal("2", panel.PowerLineView.CurrentLineLabel.text);
            // With one 100 W lamp on 1000 W it burns 0.005 a second, so 0.02 lasts about four
            // seconds, inside the five seconds run below.
            Fill(panel, 0.02f);
            Game.Click(panel.StartStopButton);
            generators[0].Use(player);
            Game.Equip(2, "ElectricLampMedium", 1);
            Game.PlaceAt(player, new Vector3(12f, 2f, 20f));
            var lamp = UnityEngine.Object.FindObjectOfType<ElectricConsumerInteractive>();
            var lampPanel = SwitchOn(lamp, player);
            // The lamp's panel does not skip held lines: two steps take the lamp from 0 through 1
            // to 2, the running generator's line.
            Game.Click(lampPanel.PowerLineView.PlusLineButton);
            Game.Click(lampPanel.PowerLineView.PlusLineButton);
            Engine.RunFrames(1);
            Assert.True(lamp.LightGameObject.activeSelf);

            Engine.RunSeconds(5f);
            Assert.False(generators[0].IsWorking);
            // The tank ends at exactly zero, not below it.
            Assert.Equal(0f, generators[0].CurrentFuelAmount);
            Assert.False(lamp.LightGameObject.activeSelf);
            // The stopped generator's button shows the on key again. The true argument finds the
            // label even when it is inactive.
            Assert.Equal("label-on", panel.StartStopButton.GetComponentInChildren<UILabel>(true).text);

            // The switched-on lamp moved onto the other generator's line counts in that line's load.
            Game.Click(lampPanel.PowerLineView.MinusLineButton);
            lamp.Use(player);
            // The second generator was never started, yet it still reports the lamp's 100 W on its
            // line.
            Assert.Equal("100/1000", OpenGenerator(generators[1], player).LineConsumptionView.CurrentConsumptionLabel.text);
            Assert.Empty(gameManager.GameErrors);
        }

        [Fact]
        public void RunningGeneratorAndSwitchedOnLampComeBackAfterLoad()
        {
            GameManager gameManager = Game.NewGame();
            var player = gameManager.Player;
            Game.Equip(1, "GasGeneratorSmall", 1);
            Game.PlaceAt(player, new Vector3(10f, 2f, 20f));
            var panel = OpenGenerator(Game.Find<GasGeneratorInteractive>(), player);
            Game.Click(panel.PowerLineView.PlusLineButton);
            Fill(panel, 20f);
            Game.Click(panel.StartStopButton);
            // Closes the generator's panel before the lamps are placed.
            Game.Find<GasGeneratorInteractive>().Use(player);
            Game.Equip(2, "ElectricLampMedium", 2);
            Game.PlaceAt(player, new Vector3(12f, 2f, 20f));
            Game.PlaceAt(player, new Vector3(14f, 2f, 20f));
            var lamp = UnityEngine.Object.FindObjectsOfType<ElectricConsumerInteractive>().OrderBy(l => l.transform.position.x).First();
            Game.Click(SwitchOn(lamp, player).PowerLineView.PlusLineButton);
            Engine.RunFrames(1);
            Assert.True(lamp.LightGameObject.activeSelf);
            // Fuel at save time. After the reload it must match to two decimals, so little may
            // burn across the save and load.
            var fuel = Game.Find<GasGeneratorInteractive>().CurrentFuelAmount;

            gameManager = Game.SaveAndReload(gameManager);
            var generator = Game.Find<GasGeneratorInteractive>();
            Assert.True(generator.IsWorking);
            Assert.Equal(1, generator.CurrentLineId);
            Assert.Equal(fuel, generator.CurrentFuelAmount, 2);
            var lamps = UnityEngine.Object.FindObjectsOfType<ElectricConsumerInteractive>().OrderBy(l => l.transform.position.x).ToArray();
            Assert.Equal(new[] { 1, 0 }, lamps.Select(l => l.CurrentLineId));
            Assert.True(lamps[0].LightGameObject.activeSelf);
            Assert.False(lamps[1].LightGameObject.activeSelf);
            panel = OpenGenerator(generator, gameManager.Player);
            // The can dragged in before saving is still in the fuel slot.
            Assert.Equal("GasolineCanMedium", panel.Slots[0].Item.Item.Name);
            Assert.Equal("1", panel.PowerLineView.CurrentLineLabel.text);
            Assert.Equal("100/1000", panel.LineConsumptionView.CurrentConsumptionLabel.text);
            Assert.Empty(gameManager.GameErrors);
        }

        /// <summary>
        /// Each generator has its own GeneratorPanel, picked out by its GasGenerator reference.
        /// </summary>
        private static GeneratorPanel OpenGenerator(GasGeneratorInteractive generator, PlayerViewController player)
        {
            Assert.True(generator.Use(player));
            return UnityEngine.Object.FindObjectsOfType<GeneratorPanel>().Single(p => p.GasGenerator == generator);
        }

        /// <summary>
        /// Drags a gasoline can holding that much from a quick slot into the generator's first
        /// fuel slot and presses charge.
        /// </summary>
        private static void Fill(GeneratorPanel panel, float gasoline)
        {
            // The can stack is created first in quick slot 4, then its fluid amount is set on the
            // item held there.
            var can = Game.PutInQuickSlot(4, "GasolineCanMedium", 1);
            ((FluidCanItem)Game.Find<GameManager>().Player.Inventory.QuickSlots[4].Item).FluidAmount = gasoline;
            // The charge click then empties the can in the first fuel slot into the tank.
            Game.Drag(can, panel.Slots[0].gameObject);
            Game.Click(panel.ChargeButton);
        }

        /// <summary>
        /// Opens the lamp's panel, presses its switch and lets a frame pass.
        /// </summary>
        private static ElectricConsumerPanel SwitchOn(ElectricConsumerInteractive lamp, PlayerViewController player)
        {
            Assert.True(lamp.Use(player));
            // Single finds the consumer panel this Use opened, since only one is showing at a
            // time.
            var panel = UnityEngine.Object.FindObjectsOfType<ElectricConsumerPanel>().Single(p => p.IsShowing);
            Game.Click(panel.StartStopButton);
            Engine.RunFrames(1);
            return panel;
        }
    }
}
