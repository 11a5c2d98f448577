/*
 * Tests drive the game through its own UI: Game.Start or Game.NewGame yields a GameManager,
 * Game.Click presses widgets, and Engine.RunFrames or Game.RunUntil advance frames until the scene
 * has caught up. Persistence is checked by calling Game.Start again with dataFolder:
 * Game.DataFolder, so a restarted game reads back settings, language and save slots written by the
 * first run. The partial Game class at the end adds helpers for finding menu panels, option
 * sliders and craft rows, and for saving into a slot from the pause menu. Most tests finish by
 * asserting that GameManager.GameErrors is empty.
 */
using System;
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Models;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Craft;
using Assets.Scripts.UI.HUD;
using Assets.Scripts.UI.MainMenuControllers;
using Assets.Scripts.UI.Menu;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Settings, language, saving to a slot, loading it back and the pause menu.
    /// </summary>
    public class MenuAndSaveTests
    {
        /// <summary>
        /// Audio, video and control sliders are set and saved, then checked twice after a restart:
        /// once in the main menu and once after a new game has loaded the island.
        /// </summary>
        [Fact]
        public void OptionsSaveSettingsThatApplyAtStartAndOnIslandLoad()
        {
            GameManager gameManager = Game.Start();
            Game.Click(Game.Menu<UiMainMenuPanel>().OptionsButton);
            var options = Game.Menu<UiOptionsPanel>();
            Game.Click(options.AudioCatButton.gameObject);
            // Setting the scroll bar value changes the music volume at once, before any save.
            Game.Bars(options.AudioOptGrid)[0].value = 0.8f;
            Assert.Equal(0.8f, gameManager.SoundManager.AudioSources.MusicSource.volume);
            Game.Click(options.VideoCatButton.gameObject);
            var video = Game.Bars(options.VideoOptGrid);
            video[0].value = 0.6f;
            video[1].value = 1f;
            video[2].value = 1f;
            video[3].value = 0.7f;
            Game.Click(options.ControlsCatButton.gameObject);
            Game.Bars(options.ControlOptGrid)[0].value = 0.25f;
            // The restart below reads back only what this Save button wrote.
            Game.Click(options.SaveButton.gameObject);

            gameManager = Game.Start(dataFolder: Game.DataFolder);
            Assert.Equal(0.8f, gameManager.SoundManager.AudioSources.MusicSource.volume);
            Game.Click(Game.Menu<UiMainMenuPanel>().OptionsButton);
            options = Game.Menu<UiOptionsPanel>();
            // Assert.Equal compares these floats exactly, so the saved slider values must come
            // back unchanged.
            Assert.Equal(new[] { 0.6f, 1f, 1f, 0.7f }, Game.Bars(options.VideoOptGrid).Select(b => b.value));
            Game.Click(options.BackButton.gameObject);
            Game.Click(Game.Menu<UiMainMenuPanel>().NewGameButton);
            // RunUntil waits with a limit of 30 for the player to exist, and two more frames then
            // run before the island values are checked.
            Game.RunUntil(() => gameManager.Player != null, 30f);
            Engine.RunFrames(2);

            // The first video slider at 0.6 is expected to give a far clip plane of 1000, and the
            // control slider at 0.25 a sensitivity multiplier of 1, while the fourth video value
            // 0.7 reaches the terrain detail density unchanged.
            Assert.Equal(1000f, gameManager.Player.GetComponentInChildren<Camera>().farClipPlane);
            Assert.Equal(1f, gameManager.Player.MoveController.SensivityMult);
            Assert.Equal(0.7f, Terrain.activeTerrain.detailObjectDensity);
            Assert.True(Game.Find<WaterVolumeController>().ReflectionScript.enabled);
            Assert.Empty(gameManager.GameErrors);
        }

        /// <summary>
        /// The system language is German, yet the selector starts at English. One click moves to
        /// Russian, and that choice is stored in PlayerPrefs under "Language" and shown with the
        /// Flag_Russia sprite.
        /// </summary>
        [Fact]
        public void LanguageFlagCyclesNineLanguagesAndTheChoiceStandsAfterRestart()
        {
            Application.systemLanguage = SystemLanguage.German;
            try
            {
                Game.Start();
                var selector = Game.Menu<LanguageSelector>();
                Assert.Equal("English", Localization.language);
                Game.Click(selector.gameObject);
                Assert.Equal(("Russian", "Russian", "Flag_Russia"),
                    (Localization.language, PlayerPrefs.GetString("Language"), selector.FlagSprite.spriteName));
                // With the first click this makes eleven clicks from English; over a cycle of nine
                // entries that is 11 mod 9 = 2 steps, one past Russian, which the test expects to
                // be Italian.
                for (int i = 0; i < 10; i++)
                {
                    Game.Click(selector.gameObject);
                }
                Assert.Equal("Italian", PlayerPrefs.GetString("Language"));

                // After the restart the stored Italian choice wins over the German system
                // language.
                Game.Start(dataFolder: Game.DataFolder);
                Assert.Equal("Italian", Localization.language);
                Assert.Equal("Flag_Italy", Game.Menu<LanguageSelector>().FlagSprite.spriteName);
            }
            finally
            {
                // The system language goes back to English even when an assertion fails, so later
                // tests see the same starting value.
                Application.systemLanguage = SystemLanguage.English;
            }
        }

        /// <summary>
        /// Position, rotation, stats, inventory, quick slot, hat and a learned recipe are saved to
        /// slot 1, then loaded through Continue on a restarted game.
        /// </summary>
        [Fact]
        public void SaveFromPauseMenuAndContinueFromMainMenuRestoresTheGame()
        {
            GameManager gameManager = Game.NewGame();
            var player = gameManager.Player;
            player.transform.localPosition = new Vector3(12f, 0f, -40f);
            player.MoveController.RotationX = 90f;
            player.PlayerStatsManager.Stats["Health"].CurrentValue = 55f;
            player.PlayerStatsManager.UpgradableStats["Craft"].CurrentValue = 20f;
            player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem("Wood", 10));
            player.Inventory.QuickSlots[2] = FactoryManager.ItemHolderFactory.GetItem("Bandage", 2);
            player.Inventory.HatSlot = FactoryManager.ItemHolderFactory.GetItem("Cap");
            // Using the recipe item is expected to add the "wilson" craft row that HasCraftRow
            // finds after the load.
            player.UseItem(FactoryManager.ItemHolderFactory.GetItem("Wilson Recipe"));
            Engine.RunFrames(5);
            Game.SaveToSlot(1);
            Assert.Empty(gameManager.GameErrors);

            gameManager = Game.Start(dataFolder: Game.DataFolder);
            Game.Click(Game.Menu<UiMainMenuPanel>().ContinueGameButton);
            var panel = Game.Menu<UiLoadGameInSlotPanel>();
            // Only the third and fourth slot buttons are checked for the "Free" label.
            Assert.Equal(new[] { "Free", "Free" }, panel.SlotButtonsList.Skip(2).Take(2).Select(b => b.Label.text));
            // Picking slot 0, where this test saved nothing, and pressing Load leaves the main
            // menu scene loaded.
            Game.Click(panel.SlotButtonsList[0].gameObject);
            Game.Click(panel.LoadGameButton.gameObject);
            Assert.Equal("MainMenuSceneNew", Application.loadedLevelName);
            Game.Click(panel.SlotButtonsList[1].gameObject);
            Game.Click(panel.LoadGameButton.gameObject);
            Game.RunUntil(() => gameManager.Player != null, 30f);
            Engine.RunFrames(2);

            player = gameManager.Player;
            // Only x and z are compared. Rotation is checked to one decimal place and health to
            // whole units, and RotationX 90 is expected back as a yaw of 90.
            Assert.Equal((12f, -40f), (player.transform.position.x, player.transform.position.z));
            Assert.Equal(90f, player.transform.eulerAngles.y, 1);
            Assert.Equal(55f, player.PlayerStatsManager.Stats["Health"].CurrentValue, 0);
            Assert.Equal(20f, player.PlayerStatsManager.UpgradableStats["Craft"].CurrentValue);
            // Apart from the 10 wood added above, the bayonet and 3 coffee packs come from the new
            // game's starting inventory, listed in slot order.
            Assert.Equal(new[] { "Bayonet 1", "CoffeePack 3", "Wood 10" },
                player.Inventory.Slots.Where(s => s != null).Select(s => s.Item.Name + " " + s.Amount));
            Assert.Equal("Bandage", player.Inventory.QuickSlots[2].Item.Name);
            Assert.Equal("Cap", player.Inventory.HatSlot.Item.Name);
            Assert.True(Game.HasCraftRow(gameManager, "wilson"));
            // After the load the save slot counts as current.
            Assert.Equal(1, gameManager.SaveLoadManager.GetCurrentSaveSlot());
            Assert.Empty(gameManager.GameErrors);
        }

        /// <summary>
        /// A second save into slot 0 opens a confirm dialog and leaves the stored string alone
        /// until Yes is pressed. The in-game Load then brings the player back to the saved x of 20,
        /// not the later 30.
        /// </summary>
        [Fact]
        public void OverwritingASlotAsksFirstAndInGameLoadGoesBackToTheSave()
        {
            GameManager gameManager = Game.NewGame();
            var hud = Game.Find<PlayerMainHUD>();
            gameManager.Player.transform.localPosition = new Vector3(10f, 0f, 10f);
            Game.SaveToSlot(0);
            string first = PlayerPrefs.GetString("SaveSlot_0");
            gameManager.Player.transform.localPosition = new Vector3(20f, 0f, 20f);
            Game.SaveToSlot(0);
            var confirm = Game.Find<UiConfirmDialogPanel>();
            // The dialog shows the localization key, not translated text.
            Assert.Equal("ui-overwrite_saved_game", confirm.WarningText.text);
            Assert.Equal(first, PlayerPrefs.GetString("SaveSlot_0"));
            Game.Click(confirm.YesButton.gameObject);
            Assert.NotEqual(first, PlayerPrefs.GetString("SaveSlot_0"));

            gameManager.Player.transform.localPosition = new Vector3(30f, 0f, 30f);
            Game.Click(hud.OptionsButton);
            Game.Click(hud.OptionsView.LoadButton);
            var load = Game.Find<UiIngameLoadSaveView>();
            Game.Click(load.SlotButtonsList[0].gameObject);
            Game.Click(load.LoadGameButton.gameObject);
            Engine.RunFrames(2);
            Assert.Equal(20f, gameManager.Player.transform.position.x);
            // A single DisplayManager after the in-game load means loading did not add another one
            // to the GameManager.
            Assert.Single(gameManager.GetComponents<DisplayManager>());
            Assert.Empty(gameManager.GameErrors);
        }

        /// <summary>
        /// A save with the wilson recipe is loaded, the game is exited and a new one started.
        /// Saving and loading that new game must show neither the recipe nor anything but the 3
        /// starting coffee packs.
        /// </summary>
        [Fact]
        public void NewGameAfterALoadDoesNotInheritTheLoadedSave()
        {
            GameManager gameManager = Game.NewGame();
            gameManager.Player.UseItem(FactoryManager.ItemHolderFactory.GetItem("Wilson Recipe"));
            Game.SaveToSlot(0);
            var hud = Game.Find<PlayerMainHUD>();
            Game.Click(hud.OptionsButton);
            Game.Click(hud.OptionsView.LoadButton);
            var load = Game.Find<UiIngameLoadSaveView>();
            Game.Click(load.SlotButtonsList[0].gameObject);
            Game.Click(load.LoadGameButton.gameObject);
            Engine.RunFrames(2);
            hud = Game.Find<PlayerMainHUD>();
            Game.Click(hud.OptionsButton);
            Game.Click(hud.OptionsView.ExitButton);
            Engine.RunFrames(2);
            Game.Click(Game.Menu<UiMainMenuPanel>().NewGameButton);
            // Both the island scene name and a player are awaited, since the GameManager carries
            // over from the earlier game.
            Game.RunUntil(() => Application.loadedLevelName == "HarborIsland" && gameManager.Player != null, 30f);
            Engine.RunFrames(2);

            Game.SaveToSlot(1);
            hud = Game.Find<PlayerMainHUD>();
            Game.Click(hud.OptionsButton);
            Game.Click(hud.OptionsView.LoadButton);
            load = Game.Find<UiIngameLoadSaveView>();
            Game.Click(load.SlotButtonsList[1].gameObject);
            Game.Click(load.LoadGameButton.gameObject);
            Engine.RunFrames(2);
            Assert.False(Game.HasCraftRow(gameManager, "wilson"));
            Assert.Equal(3, gameManager.Player.Inventory.GetAmountResource(new Assets.Scripts.Models.Items.Food.CoffeePack()));
            Assert.Empty(gameManager.GameErrors);
        }

        /// <summary>
        /// The first Respawn moves the player to (940, 860) and closes the options view. A second
        /// Respawn right after it leaves the player at x 5 and shows respawn_time_info, and Exit
        /// then loads the main menu scene, where no HUD remains.
        /// </summary>
        [Fact]
        public void RespawnWaitsTwoMinutesAndExitReturnsToTheMainMenu()
        {
            GameManager gameManager = Game.NewGame();
            var hud = Game.Find<PlayerMainHUD>();
            Game.Click(hud.OptionsButton);
            Game.Click(hud.OptionsView.RespawnButton);
            Assert.Equal((940f, 860f), (gameManager.Player.transform.position.x, gameManager.Player.transform.position.z));
            Assert.False(hud.OptionsView.IsShowing);

            gameManager.Player.transform.localPosition = new Vector3(5f, 0f, 5f);
            Game.Click(hud.OptionsButton);
            Game.Click(hud.OptionsView.RespawnButton);
            Assert.Equal(5f, gameManager.Player.transform.position.x);
            Assert.Equal("respawn_time_info", hud.InfoLog.TextLabel.text);

            Game.Click(hud.OptionsButton);
            Game.Click(hud.OptionsView.ExitButton);
            Assert.Equal("MainMenuSceneNew", Application.loadedLevelName);
            Assert.NotNull(Game.Menu<UiMainMenuPanel>());
            Assert.Null(Game.Find<PlayerMainHUD>());
            Assert.Empty(gameManager.GameErrors);
        }

        /// <summary>
        /// Help locks player movement while open and shows seven categories with Back hidden. Each
        /// Back steps up one level, from topic content to the topic list to the category grid, and
        /// closing the window removes the view and unlocks movement.
        /// </summary>
        [Fact]
        public void HelpBrowserWalksCategoriesTopicsAndBack()
        {
            GameManager gameManager = Game.NewGame();
            var hud = Game.Find<PlayerMainHUD>();
            Game.Click(hud.OptionsButton);
            Game.Click(hud.OptionsView.HelpButton);
            var help = Game.Find<UiHelperScreenView>();
            Assert.True(gameManager.Player.MoveController.Locked);
            var categories = help.CategoryButtonsGrid.GetComponentsInChildren<ButtonController>();
            Assert.Equal(7, categories.Length);
            Assert.False(help.BackButton.activeSelf);

            Game.Click(categories[1].gameObject);
            var topics = help.CategoryItemsGrid.GetComponentsInChildren<ButtonController>();
            // The second category lists exactly these two topic keys, in this order.
            Assert.Equal(new[] { "help_hunt-common", "help_hunt-paw_button" }, topics.Select(t => t.Label.text));
            Game.Click(topics[1].gameObject);
            Assert.Equal(1, help.ContentPlacer.transform.childCount);
            Game.Click(help.BackButton);
            Assert.Equal(0, help.ContentPlacer.transform.childCount);
            Assert.True(help.CategoryItemsGrid.gameObject.activeSelf);
            Game.Click(help.BackButton);
            Assert.True(help.CategoryButtonsGrid.gameObject.activeSelf);
            Assert.False(help.BackButton.activeSelf);

            Game.Click(help.CloseWindowButton);
            Assert.Null(Game.Find<UiHelperScreenView>());
            Assert.False(gameManager.Player.MoveController.Locked);
            Assert.Empty(gameManager.GameErrors);
        }

        /// <summary>
        /// With no errors the log shows no_errors, and pressing Next there is expected to raise
        /// nothing. Only LogError calls are counted, so the plain Log line is left out of the count
        /// of 2.
        /// </summary>
        [Fact]
        public void ErrorLogPagesTheLoggedErrorsAndWraps()
        {
            GameManager gameManager = Game.NewGame();
            var hud = Game.Find<PlayerMainHUD>();
            Game.Click(hud.OptionsButton);
            Game.Click(hud.OptionsView.ErrorLogButton);
            var log = Game.Find<UiIngameErrorsView>();
            Assert.Equal("no_errors", log.ErrorsCount.text);
            Game.Click(log.NextErrorButton);
            Game.Click(log.CloseWindowButton);

            Debug.LogError("first");
            Debug.Log("not an error");
            Debug.LogError("second");
            Game.Click(hud.OptionsButton);
            Game.Click(hud.OptionsView.ErrorLogButton);
            log = Game.Find<UiIngameErrorsView>();
            Assert.Equal(("errors_count: 2", "first"), (log.ErrorsCount.text, log.CurrentErrorType.text));
            // Paging wraps in both directions: Prev from error 1 goes to error 2, and Next from
            // error 2 goes back to error 1.
            Game.Click(log.PrevErrorButton);
            Assert.Equal(("current_error: 2", "second"), (log.CurrentError.text, log.CurrentErrorType.text));
            Game.Click(log.NextErrorButton);
            Assert.Equal(("current_error: 1", "first"), (log.CurrentError.text, log.CurrentErrorType.text));
        }
    }

    public static partial class Game
    {
        public static string DataFolder
        {
            // The folder comes from the environment variable named by
            // Application.DataPathVariable, and is null when that variable is not set.
            get { return Environment.GetEnvironmentVariable(Application.DataPathVariable); }
        }

        public static T Menu<T>() where T : Component
        {
            // Only the first UIRoot is searched; the first matching component is returned, or null
            // when there is none.
            return UIRoot.list[0].GetComponentInChildren<T>();
        }

        public static UIScrollBar[] Bars(UIGrid grid)
        {
            // Inactive children are included, so sliders in a hidden category grid are found too.
            // The tests index the result in hierarchy order.
            return grid.GetComponentsInChildren<UiMenuSlider>(true).Select(s => s.ScrollBar).ToArray();
        }

        /// <summary>
        /// Pause menu, Save, the slot, then the view's save button.
        /// </summary>
        public static void SaveToSlot(int slot)
        {
            // The HUD has to exist, so this works only inside a running game; SaveViewPicks then
            // chooses the slot and presses save.
            var hud = Find<PlayerMainHUD>();
            Click(hud.OptionsButton);
            Click(hud.OptionsView.SaveButton);
            SaveViewPicks(slot);
        }

        public static bool HasCraftRow(GameManager gameManager, string label)
        {
            // The search includes inactive slots, so a row is found even while the craft panel is
            // hidden, and the label must match exactly.
            return gameManager.Player.Interface.MainHud.CraftPanel.Grid
                .GetComponentsInChildren<CraftSlotController>(true).Any(s => s.NameLabel.text == label);
        }
    }
}
