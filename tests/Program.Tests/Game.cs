using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.UI.MainMenuControllers;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Program.Tests
{
    /// <summary>
    /// Starts the game as the example does, with its saves in a fresh folder, and drives it through
    /// the scripts' own handlers.
    /// </summary>
    public static partial class Game
    {
        /// <summary>
        /// Boots into the main menu. islandExtras, when given, adds optional scene objects to every
        /// island after the example's own ones.
        /// </summary>
        public static GameManager Start(Action islandExtras = null, string dataFolder = null)
        {
            Engine.Shutdown();
            string data = dataFolder ?? Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable(Application.DataPathVariable, data);
            Example.Scenes.Register(islandExtras);
            Engine.Boot();
            RunUntil(() => Application.loadedLevelName == "MainMenuSceneNew", 5f);
            Engine.RunFrames(2);
            return UnityEngine.Object.FindObjectOfType<GameManager>();
        }

        /// <summary>
        /// Boots, presses New Game in the main menu and waits through the intro until the island
        /// is built.
        /// </summary>
        public static GameManager NewGame(Action islandExtras = null)
        {
            GameManager gameManager = Start(islandExtras);
            Click(UIRoot.list[0].GetComponentInChildren<UiMainMenuPanel>().NewGameButton);
            RunUntil(() => Application.loadedLevelName == "HarborIsland" && gameManager.Player != null, 30f);
            Engine.RunFrames(2);
            return gameManager;
        }

        /// <summary>
        /// The click that NGUI's camera would send to the button under the finger.
        /// </summary>
        public static void Click(GameObject button)
        {
            button.SendMessage("OnClick");
            Engine.RunFrames(1);
        }

        /// <summary>
        /// Puts a stack into a quick slot, as dropping it there from the inventory does.
        /// </summary>
        public static GameObject PutInQuickSlot(int index, string itemName, int amount, int durability = -1)
        {
            var slot = Find<GameManager>().Player.Interface.QuickslotsPanel.QuickSlots[index];
            slot.Item = FactoryManager.ItemHolderFactory.GetItem(itemName, amount, durability);
            return slot.gameObject;
        }

        /// <summary>
        /// Puts a stack into a quick slot and taps the slot, as the player takes it in hand.
        /// </summary>
        public static ItemHolder Equip(int index, string itemName, int amount, int durability = -1)
        {
            GameObject slot = PutInQuickSlot(index, itemName, amount, durability);
            Click(slot);
            return slot.GetComponent<Assets.Scripts.UI.InventoryControllers.QuickSlotController>().Item;
        }

        public static ItemHolder Item(string name, int amount = 1)
        {
            return FactoryManager.ItemHolderFactory.GetItem(name, amount);
        }

        /// <summary>
        /// One of each item class of the game that is a T and that keep accepts.
        /// </summary>
        public static List<T> AllItems<T>(Func<T, bool> keep) where T : ItemBase
        {
            return typeof(T).Assembly.GetTypes()
                .Where(t => typeof(T).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                .Select(t => (T)Activator.CreateInstance(t)).Where(keep).OrderBy(i => i.Name).ToList();
        }

        /// <summary>
        /// Walks the player there and presses attack with the held template, then lets the swing end.
        /// </summary>
        public static void PlaceAt(PlayerViewController player, Vector3 position)
        {
            player.transform.position = position;
            Click(player.Interface.MainHud.AttackButton);
            Engine.RunSeconds(1f);
        }

        /// <summary>
        /// Saves to slot 0 as the save view does, restarts the game on the same saves and loads
        /// slot 0 as the main menu's Continue does.
        /// </summary>
        public static GameManager SaveAndReload(GameManager gameManager)
        {
            gameManager.SaveLoadManager.SaveProgress(0);
            gameManager = Start(dataFolder: Environment.GetEnvironmentVariable(Application.DataPathVariable));
            gameManager.SaveLoadManager.LoadProgress(0);
            RunUntil(() => Application.loadedLevelName == "HarborIsland" && gameManager.Player != null, 30f);
            Engine.RunFrames(2);
            return gameManager;
        }

        public static T Find<T>() where T : UnityEngine.Object
        {
            return UnityEngine.Object.FindObjectOfType<T>();
        }

        public static void RunUntil(Func<bool> condition, float seconds)
        {
            Assert.True(Engine.RunUntil(condition, seconds), "timed out");
        }
    }
}
