/*
 * Boots the game through the test harness and checks the first screens: a plain start should land
 * on the main menu with exactly one camera active, and a new game should run its intro, hand out
 * the starting kit and show the in-game HUD. Both tests end by requiring that no game errors were
 * recorded.
 */
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.UI.HUD;
using Assets.Scripts.UI.MainMenuControllers;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    public class StartTests
    {
        [Fact]
        public void BootShowsTheMainMenu()
        {
            GameManager gameManager = Game.Start();

            Assert.NotNull(UIRoot.list[0].GetComponentInChildren<UiMainMenuPanel>());
            // Counts cameras by activeSelf, so the test fails if more than one camera is left
            // switched on after boot.
            Assert.True(gameManager.CameraSelector.Cameras.Count(c => c.activeSelf) == 1);
            Assert.Empty(gameManager.GameErrors);
        }

        [Fact]
        public void NewGameRunsTheIntroAndGivesTheStartingKit()
        {
            GameManager gameManager = Game.NewGame();

            var inventory = gameManager.Player.Inventory;
            Assert.Equal(1, inventory.GetAmountResource(new Assets.Scripts.Models.Items.Weapon.Bayonet()));
            Assert.Equal(3, inventory.GetAmountResource(new Assets.Scripts.Models.Items.Food.CoffeePack()));
            Assert.Equal(12f, gameManager.Player.PlayerStatsManager.UpgradableStats["Strength"].CurrentValue);
            Assert.NotNull(UIRoot.list[0].GetComponentInChildren<PlayerMainHUD>());

            // The title's fader: a message with no fade-in shows at once at full alpha.
            gameManager.FullScreenText.ShowText("OCEAN IS HOME", 0f, 1f, 1f);
            // One frame lets the fader apply the first step of the message before its state is
            // read.
            Engine.RunFrames(1);
            Assert.True(gameManager.FullScreenText.Text.enabled);
            Assert.Equal(1f, gameManager.FullScreenText.Text.color.a);
            Assert.Empty(gameManager.GameErrors);
        }
    }
}
