using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using System.Threading;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.CraftResources;
using Assets.Scripts.Controllers.Multiplayer;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Animals;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Items.Weapon;
using Assets.Scripts.Models.MapConstructions;
using Assets.Scripts.Multiplayer.JsonMessages;
using Assets.Scripts.UI.Menu;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Program.Tests
{
    public static partial class Game
    {
        /// <summary>
        /// A second copy of the game in this process: its own engine stand-in, game, example and
        /// tests, loaded from the output folder into a load context of its own, so that it shares
        /// no statics with the default copy. Run calls a public static method of MultiplayerTests
        /// inside that copy, with that copy's PlayerPrefs folder in the environment.
        /// </summary>
        public sealed class OtherCopy : AssemblyLoadContext
        {
            private static readonly string[] Own = { "Stubs", "Program", "Example", "Program.Tests" };
            private string _dataFolder;

            protected override Assembly Load(AssemblyName name)
            {
                return Own.Contains(name.Name) ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
            }

            public object Run(string method, params object[] args)
            {
                string mine = Environment.GetEnvironmentVariable(Application.DataPathVariable);
                Environment.SetEnvironmentVariable(Application.DataPathVariable, _dataFolder);
                try
                {
                    Assembly tests = LoadFromAssemblyName(typeof(MultiplayerTests).Assembly.GetName());
                    return tests.GetType(typeof(MultiplayerTests).FullName).GetMethod(method).Invoke(null, args);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    throw;
                }
                finally
                {
                    _dataFolder = Environment.GetEnvironmentVariable(Application.DataPathVariable);
                    Environment.SetEnvironmentVariable(Application.DataPathVariable, mine);
                }
            }
        }

        /// <summary>
        /// Runs a frame of each copy in turn, a millisecond apart so that the sockets' threads
        /// keep up, until the condition holds (at most 30 s of game time).
        /// </summary>
        public static void RunBoth(OtherCopy other, Func<bool> condition)
        {
            RunUntil(() => other.Run(nameof(MultiplayerTests.Frame)) == null && condition(), 30f);
        }

        /// <summary>
        /// Types the address on the IP pad's buttons: digits 0-9, then the dot.
        /// </summary>
        public static void TypeAddress(UiEnterServerIpPanel pad, string address)
        {
            foreach (char c in address)
            {
                Click(pad.DigitButtons[c == '.' ? 10 : c - '0']);
            }
        }

        /// <summary>
        /// Joins the other copy's host from the HUD's multiplayer window at 127.0.0.1, and runs
        /// both copies until each sees the other's avatar.
        /// </summary>
        public static GameManager Join(OtherCopy host)
        {
            var gameManager = Find<GameManager>();
            var hud = gameManager.Player.Interface.MainHud;
            Click(hud.MultiplayerButton);
            Click(hud.MultiplayerPanel.ConnectToServerButton);
            var pad = Find<UiEnterServerIpPanel>();
            TypeAddress(pad, "127.0.0.1");
            Click(pad.ConnectToServerButton);
            RunBoth(host, () => gameManager.MainMultiplayerController.OpponentScripts.Count == 1 && (int)host.Run(nameof(MultiplayerTests.Opponents)) == 1);
            return gameManager;
        }
    }

    /// <summary>
    /// The default copy of the game joins a host that runs in a second copy
    /// (Game.OtherCopy), both on this machine at 127.0.0.1 through the Forge replacement. The
    /// public static methods below the tests run inside the host's copy.
    /// </summary>
    public class MultiplayerTests : IDisposable
    {
        private Game.OtherCopy _host;

        [Fact]
        public void TheHudHostsAPlayerJoinsByTheTypedAddressCannotSaveAndALostHostSendsThemToTheMenu()
        {
            _host = new Game.OtherCopy();
            Assert.StartsWith("My IP Adress is: ", (string)_host.Run(nameof(Host)));
            GameManager gameManager = Game.NewGame(Island);
            var multiplayer = gameManager.MainMultiplayerController;
            var hud = gameManager.Player.Interface.MainHud;
            Game.Click(hud.MultiplayerButton);
            Assert.False(hud.MultiplayerPanel.DisconnectButton.activeSelf);
            Game.Click(hud.MultiplayerPanel.ConnectToServerButton);
            var pad = Game.Find<UiEnterServerIpPanel>();
            Game.TypeAddress(pad, "127.0.0.12");
            Game.Click(pad.ClearButton);
            Assert.Equal("127.0.0.1", pad.IpAdressLabel.text);
            Game.Click(pad.ConnectToServerButton);
            Game.RunBoth(_host, () => multiplayer.OpponentScripts.Count == 1 && (int)_host.Run(nameof(Opponents)) == 1);
            Assert.Equal(MultiplayerControllerState.Connected, multiplayer.MpState);

            Game.Click(hud.OptionsButton);
            Game.Click(hud.OptionsView.SaveButton);
            Assert.Null(Game.Find<UiIngameSaveGameView>());
            Assert.Equal("mp_beta_slave_saving_locked", hud.InfoLog.TextLabel.text);
            Assert.True((bool)_host.Run(nameof(Save)));

            _host.Run(nameof(Disconnect));
            Game.RunBoth(_host, () => Application.loadedLevelName == "MainMenuSceneNew");
            Assert.True(multiplayer.IsCanSaveGame());
        }

        [Fact]
        public void TheIpPadStopsAtFifteenCharactersAndAFailedConnectLetsThePlayerSaveAgain()
        {
            GameManager gameManager = Game.NewGame();
            var hud = gameManager.Player.Interface.MainHud;
            Game.Click(hud.MultiplayerButton);
            Game.Click(hud.MultiplayerPanel.ConnectToServerButton);
            var pad = Game.Find<UiEnterServerIpPanel>();
            Game.TypeAddress(pad, "1234567890123456");
            Assert.Equal("123456789012345", pad.IpAdressLabel.text);
            Game.Click(pad.ConnectToServerButton);
            Game.Click(hud.OptionsButton);
            Game.Click(hud.OptionsView.SaveButton);
            Assert.NotNull(Game.Find<UiIngameSaveGameView>());
        }

        [Fact]
        public void AJoinerGetsTheHostsNodesAnimalBuildingAndTurnedFireInPlaceOfItsOwn()
        {
            _host = new Game.OtherCopy();
            _host.Run(nameof(Host));
            _host.Run(nameof(BuildHouse));
            _host.Run(nameof(PlaceFire), 10f, 20f);
            _host.Run(nameof(MineNodeOut));
            GameManager gameManager = Game.NewGame(Island);
            PlaceFire(30f, 30f);
            Game.Join(_host);
            Game.RunBoth(_host, () => gameManager.ConstructionManager.ConstructionSquares.Count == 1);

            string world = World();
            Assert.Equal((string)_host.Run(nameof(World)), world);
            Assert.Equal(1, world.Split('\n').Count(line => line.StartsWith("node ResourceRock")));
            Assert.Contains("animal Deer", world);
            Assert.Contains("square 8,12 Wood Foundation Wood Wall Door|Wood Ceiling|", world);
            Assert.Contains("placed Camp Fire #0 (10.0,", world);
            Assert.EndsWith("turned 90", world.Split('\n').Single(line => line.StartsWith("placed")));
        }

        [Fact]
        public void LaterDropsPickupsAndPlacedObjectsReachTheOtherCopyAndARemovalFindsTheSameObject()
        {
            _host = new Game.OtherCopy();
            _host.Run(nameof(Host));
            GameManager gameManager = Game.NewGame(Island);
            Game.Join(_host);
            PlaceFire(30f, 30f);

            _host.Run(nameof(PlaceFire), 10f, 20f);
            _host.Run(nameof(DropCoffee));
            Game.RunBoth(_host, () => Game.Find<WorldItem>() != null && Object.FindObjectsOfType<CampFireInteractive>().Length == 2);
            var coffee = Game.Find<WorldItem>();
            Assert.Equal(3, coffee.Amount);
            gameManager.Player.transform.position = coffee.transform.position;
            var pickUp = gameManager.Player.Interface.MainHud.GetItemFromGroundButton;
            Game.RunUntil(() => pickUp.activeSelf, 5f);
            Game.Click(pickUp);
            Game.RunBoth(_host, () => !World().Contains("item") && !((string)_host.Run(nameof(World))).Contains("item"));

            _host.Run(nameof(DemolishFire), 10f);
            Game.RunBoth(_host, () => Object.FindObjectsOfType<CampFireInteractive>().Length == 1);
            Assert.Equal(30f, Game.Find<CampFireInteractive>().transform.position.x);
        }

        [Fact]
        public void AJoinersMinedOutNodeAndDemolishedBuildingAreGoneOnTheHostToo()
        {
            _host = new Game.OtherCopy();
            _host.Run(nameof(Host));
            _host.Run(nameof(BuildHouse));
            GameManager gameManager = Game.NewGame(Island);
            Game.Join(_host);
            Game.RunBoth(_host, () => gameManager.ConstructionManager.ConstructionSquares.Count == 1);

            var node = Object.FindObjectsOfType<CraftResourceSpawner>().Single(n => n.transform.position.x == 2f);
            var hatchet = Game.Equip(1, "Stone Hatchet", 1);
            while (node.MineResource(gameManager, hatchet.Item.GetResourceFactor) != null)
            {
            }
            var crowbar = FactoryManager.ItemHolderFactory.GetItem("Crowbar", 1);
            var foundation = gameManager.ConstructionManager.SqToContrLink.Values.Single();
            foundation.StagesControllers[1].Ceiling.GetComponent<ConstructionPartMarker>().Hit(crowbar);
            Game.RunBoth(_host, () => !((string)_host.Run(nameof(World))).Contains("Ceiling"));
            foundation.Hit(crowbar);
            Game.RunBoth(_host, () => node == null);

            string world = World();
            Assert.Equal((string)_host.Run(nameof(World)), world);
            Assert.Single(world.Split('\n'), line => line.StartsWith("node"));
            Assert.DoesNotContain("square", world);
            Assert.Contains("item Wood", world);
        }

        [Fact]
        public void EachPlayersMovesReachTheOtherAvatarTheHostsDeerMovesOnTheClientAndAHitReachesIt()
        {
            _host = new Game.OtherCopy();
            _host.Run(nameof(Host));
            GameManager gameManager = Game.NewGame(Island);
            Game.Join(_host);
            var player = gameManager.Player;

            Input.PressKey(KeyCode.Space);
            Engine.RunFrames(1);
            Input.ReleaseKey(KeyCode.Space);
            Input.PressKey(KeyCode.W);
            Game.RunBoth(_host, () => (string)_host.Run(nameof(Avatar)) == "walk1");
            Input.ReleaseKey(KeyCode.W);
            Game.RunBoth(_host, () => (string)_host.Run(nameof(Avatar)) == "idle " + player.transform.position);
            var avatar = gameManager.MainMultiplayerController.OpponentScripts.Values.Single();
            string hostPlace = (string)_host.Run(nameof(StepAside));
            Game.RunBoth(_host, () => avatar.transform.position.ToString() == hostPlace);

            var deer = Game.Find<Animal>();
            Assert.True(deer.IsServerControlled);
            Func<float> gap = () => (deer.transform.position - DeerOf(_host)).magnitude;
            Game.RunBoth(_host, () => gap() < 0.5f);
            Vector3 start = deer.transform.position;
            Game.RunBoth(_host, () => (deer.transform.position - start).magnitude > 1f);
            Game.RunBoth(_host, () => gap() < 0.5f);

            float health = (float)_host.Run(nameof(DeerHealth));
            deer.Hit(new Bayonet());
            Game.RunBoth(_host, () => (float)_host.Run(nameof(DeerHealth)) < health);

            Game.Click(gameManager.Player.Interface.MainHud.MultiplayerButton);
            Game.Click(gameManager.Player.Interface.MainHud.MultiplayerPanel.DisconnectButton);
            Game.RunBoth(_host, () => (int)_host.Run(nameof(Opponents)) == 0);
            Assert.Empty(Object.FindObjectsOfType<OpponentViewController>());

            // Joined again at the address the pad kept: one avatar again.
            Game.Click(gameManager.Player.Interface.MainHud.MultiplayerButton);
            Game.Click(gameManager.Player.Interface.MainHud.MultiplayerPanel.ConnectToServerButton);
            Game.Click(Game.Find<UiEnterServerIpPanel>().ConnectToServerButton);
            Game.RunBoth(_host, () => gameManager.MainMultiplayerController.OpponentScripts.Count == 1 && (int)_host.Run(nameof(Opponents)) == 1);
            Assert.Single(Object.FindObjectsOfType<OpponentViewController>());

            // The other player's leave reported twice before a frame: the avatar goes, and no
            // frame after fails.
            var multiplayer = gameManager.MainMultiplayerController;
            int failures = gameManager.GameErrors.Count(e => e.ErrorType == LogType.Exception);
            string opponent = multiplayer.OpponentScripts.Keys.Single();
            multiplayer.RemoveOpponent(opponent);
            multiplayer.RemoveOpponent(opponent);
            Engine.RunFrames(3);
            Assert.Empty(Object.FindObjectsOfType<OpponentViewController>());
            Assert.Equal(failures, gameManager.GameErrors.Count(e => e.ErrorType == LogType.Exception));
        }

        public void Dispose()
        {
            _host?.Run(nameof(Leave));
            Leave();
        }

        /// <summary>
        /// Both copies' islands: a habitat with a deer and a zone of two rock nodes.
        /// </summary>
        public static void Island()
        {
            Game.Habitat(new Vector3(40f, 0f, 0f), 30f, 1, 0);
            Game.ResourceZone("ResourceRock", 100f, new Vector3(2f, 0f, 0f), new Vector3(20f, 0f, 0f));
        }

        /// <summary>
        /// A new game that hosts from the HUD's multiplayer window; the window opened again shows
        /// Disconnect and the address, whose text this gives.
        /// </summary>
        public static string Host()
        {
            var hud = Game.NewGame(Island).Player.Interface.MainHud;
            Game.Click(hud.MultiplayerButton);
            Game.Click(hud.MultiplayerPanel.StartLocalServerButton);
            Game.Click(hud.MultiplayerButton);
            return hud.MultiplayerPanel.DisconnectButton.activeSelf ? hud.MultiplayerPanel.MyIpAdressLabel.text : null;
        }

        public static void Frame()
        {
            Thread.Sleep(1);
            Engine.RunFrames(1);
        }

        public static int Opponents()
        {
            return Game.Find<GameManager>().MainMultiplayerController.OpponentScripts.Count;
        }

        /// <summary>
        /// A wooden foundation on square (8, 12) with a door wall on its ground stage and a ceiling
        /// on the stage that wall raised: what the aimed hits (or another player's messages) reach.
        /// </summary>
        public static void BuildHouse()
        {
            var constructions = Game.Find<GameManager>().ConstructionManager;
            constructions.CreateFoundation(new JM_CreateFoundation { PosX = 8, PosZ = 12, Height = 5f });
            var square = constructions.GetSquare(8, 12);
            constructions.AddConstructionPart(square, 0, "Wood Wall Door", ConstructionPartType.UWall);
            constructions.AddConstructionPart(square, 1, "Wood Ceiling", ConstructionPartType.Ceiling);
            Engine.RunFrames(1);
        }

        /// <summary>
        /// The node at x 2 mined with a stone hatchet until it is empty and gone.
        /// </summary>
        public static void MineNodeOut()
        {
            var gameManager = Game.Find<GameManager>();
            var node = Object.FindObjectsOfType<CraftResourceSpawner>().Single(n => n.transform.position.x == 2f);
            var hatchet = Game.Equip(1, "Stone Hatchet", 1);
            while (node.MineResource(gameManager, hatchet.Item.GetResourceFactor) != null)
            {
            }
            Game.RunUntil(() => node == null, 5f);
        }

        /// <summary>
        /// The player, at the place and turned a quarter to the right by the mouse (PC keys on),
        /// puts a camp fire down from the hand.
        /// </summary>
        public static void PlaceFire(float x, float z)
        {
            var player = Game.Find<GameManager>().Player;
            Game.Equip(4, "Camp Fire", 1);
            player.transform.position = new Vector3(x, 2f, z);
            Input.PressKey(KeyCode.Space);
            Engine.RunFrames(1);
            Input.ReleaseKey(KeyCode.Space);
            Input.mousePosition += new Vector3(180f, 0f, 0f);
            Engine.RunFrames(15);
            Game.Click(player.Interface.MainHud.AttackButton);
            Engine.RunSeconds(1f);
        }

        /// <summary>
        /// Drops the starting coffee from the inventory on the ground.
        /// </summary>
        public static void DropCoffee()
        {
            var player = Game.Find<GameManager>().Player;
            Game.Drag(player.Interface.InventoryPanel.Slots[1].gameObject, player.Interface.EquipmentPanel.DropPlace.gameObject);
        }

        /// <summary>
        /// Crowbar hits on the camp fire at x until it breaks.
        /// </summary>
        public static void DemolishFire(float x)
        {
            var crowbar = FactoryManager.ItemHolderFactory.GetItem("Crowbar", 1);
            foreach (var fire in Object.FindObjectsOfType<CampFireInteractive>().Where(f => f.transform.position.x == x))
            {
                while (fire.GetHp() > 0f)
                {
                    fire.Hit(crowbar);
                }
            }
            Engine.RunFrames(1);
        }

        /// <summary>
        /// Moves the player a few steps and gives the new place.
        /// </summary>
        public static string StepAside()
        {
            Transform player = Game.Find<GameManager>().Player.transform;
            player.position += new Vector3(3f, 0f, 1f);
            return player.position.ToString();
        }

        /// <summary>
        /// The clip the other player's avatar plays, and its place once it stands.
        /// </summary>
        public static string Avatar()
        {
            var avatar = Game.Find<OpponentViewController>();
            var clip = (string)typeof(OpponentViewController).GetField("_neededAnimationKey", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(avatar);
            return clip == "idle" ? clip + " " + avatar.transform.position : clip;
        }

        public static float[] DeerPosition()
        {
            Vector3 position = Game.Find<Animal>().transform.position;
            return new[] { position.x, position.y, position.z };
        }

        private static Vector3 DeerOf(Game.OtherCopy copy)
        {
            var position = (float[])copy.Run(nameof(DeerPosition));
            return new Vector3(position[0], position[1], position[2]);
        }

        public static float DeerHealth()
        {
            return Game.Find<Animal>().Health;
        }

        /// <summary>
        /// What a player sees of the shared world: resource nodes, animals, items on the ground,
        /// placed objects and building squares, with their ids, places and turns.
        /// </summary>
        public static string World()
        {
            var gameManager = Game.Find<GameManager>();
            var lines = new List<string>();
            lines.AddRange(Object.FindObjectsOfType<CraftResourceSpawner>().Where(n => !string.IsNullOrEmpty(n.PrefabName) && !n.OnDestroyState)
                .Select(n => "node " + n.PrefabName + " #" + n.GlobalId + " " + n.transform.position));
            lines.AddRange(Object.FindObjectsOfType<Animal>().Select(a => "animal " + a.AnimalName + " #" + a.GlobalId));
            lines.AddRange(Object.FindObjectsOfType<WorldItem>().Select(i => "item " + i.ItemType + " x" + i.Amount + " #" + i.GlobalId + " " + i.transform.position));
            lines.AddRange(gameManager.GroundPlacedItemsController.PlacedItems.Select(p => "placed " + p.Value + " #" + p.Key.GetComponent<IBaseInteractive>().GlobalId
                + " " + p.Key.transform.position + " turned " + p.Key.transform.eulerAngles.y.ToString("F0")));
            foreach (var square in gameManager.ConstructionManager.ConstructionSquares.Where(s => !s.IsDestroyed))
            {
                var foundation = gameManager.ConstructionManager.SqToContrLink[square];
                lines.Add("square " + square.PosX + "," + square.PosZ + " " + foundation.FoundationItemId + " " + string.Join("|", foundation.StagesControllers
                    .Select(s => string.Join(",", new[] { s.UWall, s.DWall, s.LWall, s.RWall, s.Ceiling, s.Stairs }.Where(part => part != null)
                    .Select(part => part.GetComponent<ConstructionPartMarker>().ConstructionItemId)))));
            }
            lines.Sort(StringComparer.Ordinal);
            return string.Join("\n", lines);
        }

        /// <summary>
        /// The pause menu's Save: true when it opens the save view.
        /// </summary>
        public static bool Save()
        {
            var hud = Game.Find<GameManager>().Player.Interface.MainHud;
            Game.Click(hud.OptionsButton);
            Game.Click(hud.OptionsView.SaveButton);
            return Game.Find<UiIngameSaveGameView>() != null;
        }

        /// <summary>
        /// The multiplayer window's Disconnect.
        /// </summary>
        public static void Disconnect()
        {
            var hud = Game.Find<GameManager>().Player.Interface.MainHud;
            Game.Click(hud.MultiplayerButton);
            Game.Click(hud.MultiplayerPanel.DisconnectButton);
        }

        /// <summary>
        /// Closes this copy's connection, whatever state the test left it in.
        /// </summary>
        public static void Leave()
        {
            var multiplayer = Game.Find<GameManager>()?.MainMultiplayerController;
            if (multiplayer != null && multiplayer.ForgeMpManager.Socket != null)
            {
                multiplayer.Disconnect();
            }
        }
    }
}
