/*
 * Checks the world systems and ways of travel: the day clock and sky, rain, a decorative fish, the
 * supply plane, the pickup car with its HUD, parts and trunk, and the boat between islands. Game
 * helpers place a car or a boat on the island before a new game starts. UseInWorld stands in for
 * the use button's hit. Reload saves to slot 0, restarts with the same island objects and loads
 * slot 0, so state that survives must come from the save. Numbers such as a 1200-second day and 50
 * seconds per in-game hour show up across several tests.
 */
using System;
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Mechanics;
using Assets.Scripts.Controllers.World.Airplanes;
using Assets.Scripts.Controllers.World.Boats;
using Assets.Scripts.Controllers.World.Technics;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Items.Common;
using Assets.Scripts.Models.Items.Food;
using Assets.Scripts.Models.Items.Mechanics;
using Assets.Scripts.Models.Items.Resource;
using Assets.Scripts.UI;
using Assets.Scripts.UI.CarUi;
using Assets.Scripts.UI.HUD;
using Assets.Scripts.UI.MainMenuControllers;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    public static partial class Game
    {
        /// <summary>
        /// A pickup car standing in the island at (20, 0, 20), its exit point 3 units to its left.
        /// </summary>
        public static void Car()
        {
            var car = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/Transport/PickupOIH"));
            car.transform.position = new Vector3(20f, 0f, 20f);
            // Moving the exit point to a known local offset lets the car test compare the player's
            // landing place exactly.
            car.GetComponent<OihCarController>().ExitPoint.transform.localPosition = new Vector3(-3f, 0f, 0f);
        }

        public static void Boat()
        {
            new GameObject("Boat").AddComponent<BoatController>();
        }

        /// <summary>
        /// What the use button does once its ray hits an interactive object (there is no physics
        /// here, so the ray hits nothing): Use, and an object kept in use may seat the player.
        /// </summary>
        public static void UseInWorld(PlayerViewController player, IBaseInteractive target)
        {
            Assert.True(target.Use(player));
            // An object used once stays free; any other is recorded as the player's current usable
            // object and the player is seated, as the game does when a ray hits it.
            if (!target.OneTimeUse)
            {
                player.CurrentUsableObject = target;
                player.SetInCar(true);
            }
            Engine.RunFrames(1);
        }

        /// <summary>
        /// Saves to slot 0, restarts the game with these island objects and loads slot 0.
        /// </summary>
        public static GameManager Reload(GameManager gameManager, Action islandExtras)
        {
            gameManager.SaveLoadManager.SaveProgress(0);
            // Passing the same extras as the first new game rebuilds the island objects, such as
            // the car, so the loaded state has something to land on.
            gameManager = Start(islandExtras, DataFolder);
            gameManager.SaveLoadManager.LoadProgress(0);
            // The wait allows up to 30 s, since a full restart and scene load come before the
            // player exists.
            RunUntil(() => Application.loadedLevelName == "HarborIsland" && gameManager.Player != null, 30f);
            Engine.RunFrames(2);
            return gameManager;
        }

        public static ButtonController PartRow(CarConditionPanel panel, CarPartType part)
        {
            // Rows are matched on ButtonMessage equal to the part's enum name, searching inactive
            // children too, and exactly one row must match.
            return panel.PartsGrid.GetComponentsInChildren<ButtonController>(true).Single(r => r.ButtonMessage == part.ToString());
        }
    }

    public class WorldAndTravelTests
    {
        [Fact]
        public void TheHudClockAndTheSkyFollowTheDayAndResumeWithTheTimeAway()
        {
            GameManager gameManager = Game.NewGame();
            var clock = Game.Find<CurrentTimeView>();
            var sky = Game.Find<TOD_Sky>();
            Assert.StartsWith("07 : 1", clock.TimeLabel.text);

            // Fifty seconds move the clock one hour, from 07:1x to 08:1x, so a day of 24 hours
            // lasts 1200 s.
            Engine.RunSeconds(50f);
            Assert.StartsWith("08 : 1", clock.TimeLabel.text);
            Assert.InRange(sky.Cycle.Hour, 8.2f, 8.3f);

            Game.SaveToSlot(0);
            gameManager = Game.Start(dataFolder: Game.DataFolder);
            // Ten minutes away are 600 s, twelve in-game hours at 50 s each: 08:1x becomes 20:1x.
            Game.LoadAfterBeingAway(gameManager, 0, 10);
            Assert.StartsWith("20 : 1", Game.Find<CurrentTimeView>().TimeLabel.text);
            Assert.InRange(Game.Find<TOD_Sky>().Cycle.Hour, 20.2f, 20.4f);
            Assert.Empty(gameManager.GameErrors);
        }

        [Fact]
        public void RainFadesInWithLightningAndThunderThenFadesOut()
        {
            GameManager gameManager = Game.NewGame();
            var sky = Game.Find<TOD_Sky>();
            var rain = gameManager.GetComponentInChildren<MeshParticleEmitter>(true);
            var ambience = gameManager.SoundManager.AudioSources.AtmosphereSource;
            Assert.False(rain.gameObject.activeSelf);
            Assert.Equal(0.1f, sky.Clouds.Coverage);
            // A rain that comes and goes at night, under the clear sky's day and night lights.
            (sky.Day.LightIntensity, sky.Night.LightIntensity, sky.IsNight) = (1.3f, 0.4f, true);

            // The wait allows up to 240 s for rain to begin.
            Game.RunUntil(() => rain.gameObject.activeSelf, 240f);
            Engine.RunSeconds(30f);
            // Thirty seconds into the rain, cloud coverage and rain emission are about halfway
            // through their fade-in.
            Assert.InRange(sky.Clouds.Coverage, 0.4f, 0.6f);
            Assert.InRange(rain.maxEmission, 400f, 600f);
            // The rain emitter follows the player, 15 units above.
            Assert.Equal(gameManager.Player.transform.position.y + 15f, rain.transform.position.y);

            Game.RunUntil(() => ambience.isPlaying && ambience.clip.name == "rain_looped", 31f);
            Assert.Equal(0.9f, sky.Clouds.Coverage);
            // At full rain the night light is dimmed to 0.16, which is 0.4 of its 0.4 setting.
            Assert.Equal(0.16f, sky.Night.LightIntensity, 3);
            // Cloud brightness above 1 marks a lightning flash.
            Game.RunUntil(() => sky.Clouds.Brightness > 1f, 31f);

            Game.RunUntil(() => !rain.gameObject.activeSelf, 230f);
            // After the fade-out, coverage settles at 0.2, not the 0.1 it started at, while both
            // lights return to their set values.
            Assert.Equal(0.2f, sky.Clouds.Coverage, 3);
            Assert.Equal(0f, rain.maxEmission, 2);
            Assert.Equal(1.3f, sky.Day.LightIntensity, 3);
            Assert.Equal(0.4f, sky.Night.LightIntensity, 3);
            Assert.False(ambience.isPlaying);
            Assert.Empty(gameManager.GameErrors);
        }

        [Fact]
        public void ADecorativeFishThatBumpsIntoSomethingTurnsBackAroundItsSpawnPoint()
        {
            FishMovements fish = null;
            Vector3 spawn = new Vector3(60f, -4f, 60f);
            GameManager gameManager = Game.NewGame(() =>
            {
                fish = new GameObject("Fish").AddComponent<FishMovements>();
                (fish.maxDist, fish.transform.position) = (3f, spawn);
            });
            // The bump comes from a hand-built Collision whose contact normal points along -x.
            fish.SendMessage("OnCollisionEnter", new Collision { contacts = new[] { new ContactPoint { normal = new Vector3(-1f, 0f, 0f) } } });
            Engine.RunSeconds(10f);
            // After ten seconds the fish must still be within its maxDist of 3, plus rounding, of
            // the spawn point.
            Assert.InRange((fish.transform.position - spawn).magnitude, 0f, 3.01f);
            Assert.Empty(gameManager.GameErrors);
        }

        [Fact]
        public void ANewGameSendsThePlaneWhichDropsASupplyCrateUnderAParachuteMidway()
        {
            GameManager gameManager = Game.NewGame(Game.AirplaneController);
            var plane = Game.Find<PassingAirplane>();
            Assert.True(plane.InFlight);
            Assert.True(plane.AirplaneModel.activeSelf);

            Game.RunUntil(() => Game.Find<AirdropBoxController>() != null, 20f);
            var crate = Game.Find<AirdropBoxController>();
            // The crate drops when the plane is near the middle of its path, z between -7 and 7.
            Assert.InRange(crate.transform.position.z, -7f, 7f);
            float height = crate.transform.position.y;
            Engine.RunSeconds(1f);
            // Under the parachute the crate falls about 4 units in one second.
            Assert.InRange(crate.transform.position.y, height - 4.1f, height - 3.9f);
            Assert.True(crate.ParachuteObj.activeSelf);
            // On touching ground the parachute goes away and normal gravity takes over.
            crate.SendMessage("OnCollisionEnter", new Collision());
            Assert.False(crate.ParachuteObj.activeSelf);
            Assert.True(crate.RigBody.useGravity);

            var boxPanel = gameManager.Player.Interface.InventoryBoxPanel;
            Assert.True(crate.GetComponent<InventoryBox>().Use(gameManager.Player));
            // The crate holds water, canned food, a seed of some kind and pistol ammo in that
            // order, with random amounts in the ranges checked below.
            var names = boxPanel.Slots.Select(s => s.ItemNameLabel.text).ToArray();
            Assert.Equal(new[] { "item-bottled_water", "item-canned_food" }, names.Take(2));
            Assert.EndsWith("_seed", names[2]);
            Assert.Equal("ammo_colt", names[3]);
            Assert.InRange(int.Parse(boxPanel.Slots[0].ItemAmountLabel.text), 1, 7);
            Assert.InRange(int.Parse(boxPanel.Slots[1].ItemAmountLabel.text), 2, 3);
            Game.RunUntil(() => !plane.InFlight, 16f);
            Assert.False(plane.AirplaneModel.activeSelf);
            Assert.Empty(gameManager.GameErrors);
        }

        [Fact]
        public void ThePlaneComesBackOnLoadOnlyOnANewEvenDay()
        {
            GameManager gameManager = Game.NewGame(Game.AirplaneController);
            // Each pass saves at the given day and reloads: day 1 does not bring the plane, day 2
            // does, the same day 2 again does not, day 3 does not, and day 4 does.
            foreach (var (daysPlayed, flies) in new[] { (1, false), (2, true), (2, false), (2, false), (3, false), (4, true) })
            {
                // At 1200 s per day, this sets the play time to whole days.
                gameManager.Player.TotalSecondsPlayed = daysPlayed * 1200;
                gameManager = Game.Reload(gameManager, Game.AirplaneController);
                Assert.Equal(flies, Game.Find<PassingAirplane>().InFlight);
            }
            Assert.Empty(gameManager.GameErrors);
        }

        [Fact]
        public void TheCarIsEnteredDrivenWithTheHudPedalsBurnsFuelWearsAndIsLeftAtItsExitPoint()
        {
            GameManager gameManager = Game.NewGame(Game.Car);
            var player = gameManager.Player;
            var hud = player.Interface.MainHud;
            var car = Game.Find<OihCarController>();
            var vehicle = car.VehicleContr;

            Game.UseInWorld(player, car);
            Assert.True(player.InCar);
            Assert.Same(car.PlayerPlaceInCar.transform, player.transform.parent);
            Assert.False(hud.UseButton.gameObject.activeSelf);
            Assert.True(hud.LeaveCarButton.activeSelf);
            Assert.True(hud.CarControlWidget.RootObj.activeSelf);

            hud.CarControlWidget.AccelButton.SendMessage("OnPress", true);
            hud.CarControlWidget.RightTurnButton.SendMessage("OnPress", true);
            Engine.RunFrames(10);
            // Ten frames with both buttons held give full throttle and full right steer.
            Assert.Equal((1f, 1f), (vehicle.throttleInput, vehicle.steerInput));
            // Adding 360 and taking the remainder turns a negative angle into the 0 to 360 range,
            // so -100 reads as 260.
            Assert.Equal(260f, (car.SteeringWheelObject.localEulerAngles.z + 360f) % 360f, 2);
            hud.CarControlWidget.RightTurnButton.SendMessage("OnPress", false);

            vehicle.speed = 60f;
            float oil = car.CarPartsConditions[CarPartType.Oil];
            Engine.RunSeconds(10f);
            // 1.5 x 10 s x 60 / 60 of consumption, a fifth of it burnt: 3 of the 30 units.
            Assert.Equal(27f, car.GasLevel, 1);
            // Ten seconds at speed 60 wear oil by 0.22 × 15 = 3.3.
            Assert.Equal(oil - 0.22f * 15f, car.CarPartsConditions[CarPartType.Oil], 2);
            Assert.Equal("27/60", hud.GasCarWidget.GasAmountLabel.text);

            vehicle.speed = 200f;
            // At speed 200 the remaining fuel runs out within 30 s.
            Game.RunUntil(() => car.GasLevel <= 0f, 30f);
            Engine.RunFrames(1);
            Assert.Equal(0f, vehicle.throttleInput);
            // Pressing the accelerator on an empty tank gives no throttle.
            Game.Press(hud.CarControlWidget.AccelButton);
            Assert.Equal(0f, vehicle.throttleInput);
            // The pedal was let go on a dry tank, so a refuelled car does not drive off by itself.
            car.GasLevel = 30f;
            Engine.RunFrames(1);
            Assert.Equal(0f, vehicle.throttleInput);

            Game.Click(hud.LeaveCarButton);
            Assert.False(player.InCar);
            Assert.False(car.IsUsing());
            Assert.Null(player.transform.parent);
            // Leaving the car puts the player exactly at the exit point and unparents them.
            Assert.Equal(car.ExitPoint.transform.position, player.transform.position);
            Assert.True(hud.UseButton.gameObject.activeSelf);
            // A parked car is left with a brake input of 0.3.
            Assert.Equal(0.3f, vehicle.brakeInput);
            Assert.Empty(gameManager.GameErrors);
        }

        [Fact]
        public void TheHoodPanelRepairsBodyTankAndPartsFromTheInventory()
        {
            GameManager gameManager = Game.NewGame(Game.Car);
            var player = gameManager.Player;
            var car = Game.Find<OihCarController>();
            var panel = player.Interface.CarConditionPanel;
            player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem("MetalFragment", 25));
            var wheel = FactoryManager.ItemHolderFactory.GetItem("CarWheel", 1);
            (wheel.Item as CarWheel).Condition = 90f;
            player.Inventory.Add(wheel);
            var oil = FactoryManager.ItemHolderFactory.GetItem("CarOil", 1);
            (oil.Item as CarOil).Condition = 40f;
            player.Inventory.Add(oil);
            var can = FactoryManager.ItemHolderFactory.GetItem("GasolineCanMedium", 1);
            (can.Item as GasolineCanMedium).FluidAmount = 20f;
            player.Inventory.Add(can);

            Game.UseInWorld(player, car.HoodObject.GetComponent<CarHoodController>());
            Assert.True(panel.IsShowing);
            Assert.Equal("car_part-body 80%", Game.PartRow(panel, CarPartType.Body).Label.text);

            // Repairing the body from 80% to 100% takes 20 metal fragments, leaving 5 of the 25.
            Game.Click(Game.PartRow(panel, CarPartType.Body).gameObject);
            Assert.Equal("car_part-body 100%", Game.PartRow(panel, CarPartType.Body).Label.text);
            Assert.Equal(5, player.Inventory.GetAmountResource(new MetalFragment()));
            Game.Click(Game.PartRow(panel, CarPartType.Gasoline).gameObject);
            // The can's 20 units top up the tank from 30 to 50 of 60, shown as 83%.
            Assert.Equal("car_part-gasoline 83%", Game.PartRow(panel, CarPartType.Gasoline).Label.text);
            Assert.Equal(0f, (can.Item as GasolineCanMedium).FluidAmount);
            Game.Click(Game.PartRow(panel, CarPartType.FrontLeftWheel).gameObject);
            Assert.Equal("car_part-fl_wheel 90%", Game.PartRow(panel, CarPartType.FrontLeftWheel).Label.text);
            // The 90% wheel is fitted and the removed 50% wheel goes back into the item.
            Assert.Equal(50f, (wheel.Item as CarWheel).Condition);
            // A worse part than the fitted one is not swapped in.
            Game.Click(Game.PartRow(panel, CarPartType.Oil).gameObject);
            Assert.Equal("car_part-oil 60%", Game.PartRow(panel, CarPartType.Oil).Label.text);
            Assert.Equal(40f, (oil.Item as CarOil).Condition);

            Game.Click(panel.CloseWindowButton);
            Assert.False(panel.IsShowing);
            // Closing the panel also clears the player's current usable object.
            Assert.Null(player.CurrentUsableObject);
            Assert.Empty(gameManager.GameErrors);
        }

        [Fact]
        public void ACarsTrunkFuelWearAndPlaceAreSavedAndRestored()
        {
            GameManager gameManager = Game.NewGame(Game.Car);
            var player = gameManager.Player;
            var car = Game.Find<OihCarController>();
            var boxPanel = player.Interface.InventoryBoxPanel;
            Assert.True(car.TrunkObject.GetComponent<InventoryBox>().Use(player));
            Game.Click(player.Interface.MainHud.InventoryButton);
            // A coffee pack stack is dragged from inventory slot 1 into the trunk; the move dialog
            // with its scroll bar at 1 moves all 3.
            Game.Drag(player.Interface.InventoryPanel.Slots[1].gameObject, boxPanel.Slots[0].gameObject);
            boxPanel.MoveToInvPanel.ScrollBar.value = 1f;
            boxPanel.MoveToInvPanel.OnOkClicked();
            Assert.Equal("3", boxPanel.Slots[0].ItemAmountLabel.text);
            Game.Click(player.Interface.MainHud.InventoryButton);
            // Pressing the use button closes the trunk panel before getting into the car.
            Game.Press(player.Interface.MainHud.UseButton.gameObject);

            Game.UseInWorld(player, car);
            player.Interface.MainHud.CarControlWidget.AccelButton.SendMessage("OnPress", true);
            car.VehicleContr.speed = 60f;
            Engine.RunSeconds(5f);
            // The car is moved and turned by hand so the load can be checked against known values.
            car.transform.position = new Vector3(60f, 1f, 40f);
            car.transform.localEulerAngles = new Vector3(0f, 90f, 0f);
            float gas = car.GasLevel;
            float wheel = car.CarPartsConditions[CarPartType.RearRightWheel];
            Vector3 exit = car.ExitPoint.transform.position;

            gameManager = Game.Reload(gameManager, Game.Car);
            player = gameManager.Player;
            car = UnityEngine.Object.FindObjectsOfType<OihCarController>().Single();
            Assert.Equal(new Vector3(60f, 1f, 40f), car.transform.position);
            Assert.Equal(90f, car.transform.localEulerAngles.y, 3);
            Assert.Equal(gas, car.GasLevel);
            Assert.Equal(wheel, car.CarPartsConditions[CarPartType.RearRightWheel]);
            // Only x and z are compared, since the player's height after loading can differ from
            // the exit point's.
            Assert.Equal((exit.x, exit.z), (player.transform.position.x, player.transform.position.z));
            Assert.True(car.TrunkObject.GetComponent<InventoryBox>().Use(player));
            Assert.Equal("item-coffee_pack", player.Interface.InventoryBoxPanel.Slots[0].ItemNameLabel.text);
            Assert.Equal("3", player.Interface.InventoryBoxPanel.Slots[0].ItemAmountLabel.text);
            Assert.Empty(gameManager.GameErrors);
        }

        [Fact]
        public void TheBoatTakesCoffeeOrWaterAndMeatSavesAndLoadsTheChosenIsland()
        {
            GameManager gameManager = Game.NewGame(Game.Boat);
            var player = gameManager.Player;
            Game.UseInWorld(player, Game.Find<BoatController>());
            var map = Game.Find<WorldMapPanel>();
            Assert.True(map.IsShowing);
            // Travelling without a save is refused with a warning, the map closes and no coffee is
            // taken.
            Game.Click(map.SmallIsland);
            Assert.Equal("ui-you_need_save_to_travel", Game.Menu<UiWarningDialogPanel>().WarningText.text);
            Assert.False(map.IsShowing);
            Assert.Equal(3, player.Inventory.GetAmountResource(new CoffeePack()));

            Game.SaveToSlot(0);
            Game.UseInWorld(player, Game.Find<BoatController>());
            // The island the player is on costs nothing.
            Game.Click(map.HarborIsland);
            Assert.Equal(3, player.Inventory.GetAmountResource(new CoffeePack()));
            // The trip to the small island costs two of the three coffee packs.
            Game.Click(map.SmallIsland);
            Game.RunUntil(() => Application.loadedLevelName == "SmallIsland" && gameManager.Player != null, 30f);
            Engine.RunFrames(2);
            player = gameManager.Player;
            Assert.Equal(1, player.Inventory.GetAmountResource(new CoffeePack()));
            Assert.Equal("SmallIsland", gameManager.SaveLoadManager.CurrentSceneName);

            // One coffee pack and no water or meat: not enough for either price.
            map = UnityEngine.Object.FindObjectsOfType<WorldMapPanel>().Single(p => p != map);
            Game.UseInWorld(player, Game.Find<BoatController>());
            Game.Click(map.HarborIsland);
            Assert.Equal("ui-you_need_to_have_to_travel", Game.Menu<UiWarningDialogPanel>().WarningText.text);
            Assert.Equal("SmallIsland", Application.loadedLevelName);

            // The water is paid from two stacks, neither holding the price alone.
            player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem("Bottled Water", 1));
            Game.PutInQuickSlot(4, "Bottled Water", 1);
            player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem("Meat Grilled", 3));
            Game.UseInWorld(player, Game.Find<BoatController>());
            // Two waters from the inventory and a quick slot, plus two of the three meats, pay the
            // fare; the coffee stays.
            Game.Click(map.HarborIsland);
            Game.RunUntil(() => Application.loadedLevelName == "HarborIsland" && gameManager.Player != null, 30f);
            Engine.RunFrames(2);
            player = gameManager.Player;
            Assert.Equal((1, 0, 1), (player.Inventory.GetAmountResource(new CoffeePack()),
                player.Inventory.GetAmountResource(new BottledWater()), player.Inventory.GetAmountResource(new MeatGrilled())));
            Assert.Empty(gameManager.GameErrors);
        }

        [Theory]
        [InlineData(CarPartType.Oil, false)]
        [InlineData(CarPartType.SparkPlugs, false)]
        [InlineData(CarPartType.RearLeftWheel, true)]
        public void AWornOutEngineOrBodyPartStopsTheCarButAFlatWheelDoesNot(CarPartType part, bool drives)
        {
            GameManager gameManager = Game.NewGame(Game.Car);
            var car = Game.Find<OihCarController>();
            // Setting one part to zero shows which parts stop the engine: oil and spark plugs do,
            // a rear wheel does not.
            car.CarPartsConditions[part] = 0f;
            Game.UseInWorld(gameManager.Player, car);
            gameManager.Player.Interface.MainHud.CarControlWidget.AccelButton.SendMessage("OnPress", true);
            Engine.RunFrames(2);
            Assert.Equal(drives ? 1f : 0f, car.VehicleContr.throttleInput);
        }
    }
}
