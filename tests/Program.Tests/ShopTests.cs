/*
 * The tests work the shop, ads, social and cloud features through clicks on the real panels, then
 * read the coin balance both from the shop's label and from PlayerCaps, plus the inventory, the
 * PlayerPrefs save slot and the warning dialogs on screen. Each test opens with Game.NewGame for
 * the pause-menu shop or Game.Start for the main menu. PlayerCaps.WriteCaps sets the balance
 * before the shop opens, so the label starts from it. Most tests end by checking that the game
 * logged no errors. The Game helpers at the bottom open either shop and find a slot or the
 * warnings, and the tests depend on them.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;
using Assets.Scripts.Controllers.CraftResources;
using Assets.Scripts.Models.Animals;
using Assets.Scripts.Models.Items.Common;
using Assets.Scripts.Models.Items.Food;
using Assets.Scripts.Models.Items.Resource;
using Assets.Scripts.Models.Items.Weapon;
using Assets.Scripts.UI.Craft;
using Assets.Scripts.UI.HUD;
using Assets.Scripts.UI.MainMenuControllers;
using Assets.Scripts.UI.Menu;
using Assets.UnityAds.Scripts;
using GooglePlayGames;
using Soomla.Store;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The shop with coins, coin packs, rewarded ads, achievements and leaderboards,
    /// cloud save and load, Facebook and analytics.
    /// </summary>
    public class ShopTests
    {
        [Fact]
        public void PauseMenuShopSellsItemsBundlesAndBuyAndUseForCoins()
        {
            GameManager gameManager = Game.NewGame();
            PlayerCaps.WriteCaps(500);
            var shop = Game.OpenShop();
            Assert.True(shop.DollarsGrid.gameObject.activeSelf);
            Assert.Equal("500", shop.CurrentBalance.text);
            var tabs = new[] { shop.MainCategoryButton, shop.RecipeCategoryButton, shop.ThingCategoryButton, shop.FarmingCategoryButton };
            // Select is lazy, so Assert.Equal enumerates it and clicks the four tabs in order,
            // counting the slots after each click; this leaves the Farming tab open.
            Assert.Equal(new[] { 24, 24, 33, 10 }, tabs.Select(tab =>
            {
                Game.Click(tab);
                return shop.GetComponentsInChildren<ShopSlotController>().Length;
            }));
            // No purchase has been made yet, so no save slot exists.
            Assert.False(PlayerPrefs.HasKey("SaveSlot_0"));

            var inventory = gameManager.Player.Inventory;
            // The tab loop left Farming open, and ShopSlot only searches the open tab, so Main
            // must be chosen again before looking up the colt.
            Game.Click(shop.MainCategoryButton);
            Game.Click(Game.ShopSlot("colt").BuyButton);
            // The colt alone takes the balance from 500 to 300, so it costs 200.
            Assert.Equal("300", shop.CurrentBalance.text);
            Game.Click(Game.ShopSlot("item-wood_planks").BuyButton);
            Game.Click(shop.RecipeCategoryButton);
            // Buy-and-use on a recipe adds its craft row at once instead of putting an item in the
            // inventory, as the HasCraftRow check below shows.
            Game.Click(Game.ShopSlot("recipe_wilson").BuyAndUseButton);

            Assert.Equal(1, inventory.GetAmountResource(new Colt()));
            Assert.Equal(10, inventory.GetAmountResource(new WoodPlankItem()));
            Assert.True(Game.HasCraftRow(gameManager, "wilson"));
            // Planks and the recipe together take 300 down to 170, that is 130; the label and
            // PlayerCaps must agree.
            Assert.Equal(("170", 170), (shop.CurrentBalance.text, PlayerCaps.GetCaps()));
            // After the purchases the save slot exists.
            Assert.True(PlayerPrefs.HasKey("SaveSlot_0"));
            Assert.Empty(gameManager.GameErrors);
        }

        [Fact]
        public void TooFewCoinsBuyNothingCansComeFullAndAFullInventoryDropsThePurchase()
        {
            GameManager gameManager = Game.NewGame();
            var inventory = gameManager.Player.Inventory;
            PlayerCaps.WriteCaps(150);
            var shop = Game.OpenShop();
            Game.Click(shop.MainCategoryButton);
            // With 150 coins against the colt's 200, the click buys nothing, changes no balance
            // and writes no save slot.
            Game.Click(Game.ShopSlot("colt").BuyButton);
            Assert.Equal(0, inventory.GetAmountResource(new Colt()));
            Assert.Equal(("150", false), (shop.CurrentBalance.text, PlayerPrefs.HasKey("SaveSlot_0")));

            Game.Click(Game.ShopSlot("item-gas_can_medium").BuyButton);
            // A bought can arrives already full of fluid.
            var can = (FluidCanItem)inventory.GetItemHolderByItemName("GasolineCanMedium", 1).Item;
            Assert.Equal(can.MaxFluidAmount, can.FluidAmount);

            // Every inventory slot is filled with a bayonet so that the next purchase has nowhere
            // to go.
            for (int i = 0; i < inventory.Slots.Count; i++)
            {
                inventory.Slots[i] = FactoryManager.ItemHolderFactory.GetItem("Bayonet", 1);
            }
            Game.Click(Game.ShopSlot("item-coffee_pack").BuyButton);
            // The coffee pack is not in the inventory but lies on the ground as a WorldItem, and
            // its price is still charged.
            Assert.Equal(0, inventory.GetAmountResource(new CoffeePack()));
            Assert.Contains(Object.FindObjectsOfType<WorldItem>(), item => item.ItemType == "CoffeePack");
            // The gas can and the coffee pack together take 150 down to 45.
            Assert.Equal("45", shop.CurrentBalance.text);
            Assert.Empty(gameManager.GameErrors);
        }

        [Fact]
        public void MainMenuShopSellsOnlyCoinPacksAndOnlyAPaidPackCreditsCoins()
        {
            GameManager gameManager = Game.Start();
            var shop = Game.OpenMenuShop();
            // The main-menu shop shows only the coin-pack tab; the other four tab buttons are
            // hidden.
            Assert.Equal(new[] { true, false, false, false, false },
                new[] { shop.DollarsCategoryButton, shop.MainCategoryButton, shop.RecipeCategoryButton, shop.ThingCategoryButton, shop.FarmingCategoryButton }
                    .Select(b => b.activeSelf));
            var packs = new[] { shop.DollarsItem1500, shop.DollarsItem3000, shop.DollarsItem7000, shop.DollarsItem12000, shop.DollarsItem18000, shop.DollarsItem100000 };
            Assert.Equal(new[] { "+800 0.99 $", "+4400 5.99 $", "+12000 14.99 $", "+21500 24.99 $", "+45000 49.99 $", "+100000 99.99 $" },
                packs.Select(p => p.NameLabel.text + " " + p.PriceLabel.text));

            // A click on a pack only starts a payment, and even after a second the balance is
            // still 0.
            Game.Click(shop.DollarsItem3000.BuyButton);
            Engine.RunSeconds(1f);
            Assert.Equal(("0", 0), (shop.CurrentBalance.text, PlayerCaps.GetCaps()));

            // Only a completed payment for the pack's id credits it, with 4400 coins here.
            SoomlaStore.PayForTest(OceanIsHomeAssets.BUY_4400_DOLLARS_NEW_ID);
            Assert.Equal(("4400", 4400), (shop.CurrentBalance.text, PlayerCaps.GetCaps()));
            // A second pack adds to the first: 4400 + 800 = 5200.
            Game.Click(shop.DollarsItem1500.BuyButton);
            SoomlaStore.PayForTest(OceanIsHomeAssets.BUY_800_DOLLARS_NEW_ID);
            Assert.Equal("5200", shop.CurrentBalance.text);
            Assert.Empty(gameManager.GameErrors);
        }

        [Fact]
        public void AdButtonWarnsWhileNoAdIsReadyThenPaysThirtyCoinsForAFinishedAd()
        {
            GameManager gameManager = Game.Start();
            PlayerCaps.WriteCaps(100);
            var shop = Game.OpenMenuShop();
            Game.Click(shop.EarnMoneyButton);
            // While no ad is ready the button keeps waiting: no warning after 10 s, then the
            // not-available warning by 17 s.
            Engine.RunSeconds(10f);
            Assert.Empty(Game.Warnings());
            Engine.RunSeconds(7f);
            Assert.Equal(new[] { "ui-ads_not_available" }, Game.Warnings());

            // With an ad ready and finishing, one click pays 100 + 30 = 130 at once.
            Advertisement.SetReadyForTest(ShowResult.Finished);
            Game.Click(shop.EarnMoneyButton);
            Assert.Equal(("130", 130), (shop.CurrentBalance.text, PlayerCaps.GetCaps()));
            // The finished ad opens no new dialog; the single warning on screen is the earlier
            // one.
            Assert.Single(Game.Warnings());
            Assert.Empty(gameManager.GameErrors);
        }

        [Theory]
        [InlineData(ShowResult.Skipped, "ui-ad_was_skipped")]
        [InlineData(ShowResult.Failed, "ui-ads_not_available")]
        public void AnAdNotWatchedToTheEndPaysNothingAndSaysWhy(ShowResult result, string warning)
        {
            Game.Start();
            PlayerCaps.WriteCaps(100);
            var shop = Game.OpenMenuShop();
            // A skipped or failed ad leaves the balance at 100 and shows the matching warning.
            Advertisement.SetReadyForTest(result);
            Game.Click(shop.EarnMoneyButton);
            Assert.Equal(new[] { warning }, Game.Warnings());
            Assert.Equal(("100", 100), (shop.CurrentBalance.text, PlayerCaps.GetCaps()));
        }

        [Fact]
        public void EarnMoneyPanelTriesAgainAfterAWaitThatFailed()
        {
            GameManager gameManager = Game.Start();
            // The earn-money panel is shown on its own, without the shop, and one frame is run
            // before its button is clicked.
            var panel = (UiEarnMoneyPanel)UiMenuPanel.ShowPanel(UiMenuPanel.EarnMoneyPanelPrefabPath);
            Engine.RunFrames(1);
            Game.Click(panel.YesButton.gameObject);
            Engine.RunSeconds(17f);
            Assert.Equal(new[] { "ui-ads_not_available" }, Game.Warnings());

            Advertisement.SetReadyForTest(ShowResult.Finished);
            Game.Click(panel.YesButton.gameObject);
            // After the failed wait, a second Yes with an ad ready pays 30 from a zero balance.
            Assert.Equal(("30", 30), (panel.MoneyAmountLabel.text, PlayerCaps.GetCaps()));
            Assert.Empty(gameManager.GameErrors);
        }

        [Fact]
        public void KillsCraftsScoresAndScreensGoToSignedOutPlayGamesWithoutBreakingTheGame()
        {
            GameManager gameManager = Game.NewGame();
            var player = gameManager.Player;
            // The deer comes from its prefab and needs its player and Init before hits count as
            // kills.
            var deer = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Animals/Deer")).GetComponent<Animal>();
            deer.Player = player;
            deer.Init(gameManager);
            while (!deer.IsDead)
            {
                deer.Hit(new Bayonet());
            }
            Game.PickUp(gameManager, "Wood", 8);
            Game.CraftPlank(gameManager);
            Game.RunUntil(() => player.Inventory.GetAmountResource(new WoodPlankItem()) == 1, 5f);

            // SaveAndReload returns a new GameManager, and the old reference no longer belongs to
            // the running game.
            gameManager = Game.SaveAndReload(gameManager);
            // The hunted count is read back after the reload, so it must survive the save.
            Assert.Equal(2, gameManager.Player.PlayerHunted);
            var hud = Game.Find<PlayerMainHUD>();
            Game.Click(hud.OptionsButton);
            Game.Click(hud.OptionsView.AchievementsButton);
            Game.Click(hud.OptionsView.RatingsButton);
            Game.Click(hud.OptionsView.ExitButton);
            // Two frames pass after Exit before the main menu panel is looked up.
            Engine.RunFrames(2);
            Game.Click(Game.Menu<UiMainMenuPanel>().AchievementsButton);
            Game.Click(Game.Menu<UiMainMenuPanel>().RatingsButton);

            // The social platform is still set while the sign-in never completed.
            Assert.IsType<PlayGamesPlatform>(Social.Active);
            Assert.False(gameManager.SocialManager.GooglePlayServicesController.IsInitialized);
            Assert.Empty(gameManager.GameErrors);
        }

        [Fact]
        public void CloudButtonsStayHiddenAndDoNothingWhileSignedOut()
        {
            GameManager gameManager = Game.NewGame();
            var hud = Game.Find<PlayerMainHUD>();
            Game.Click(hud.OptionsButton);
            Game.Click(hud.OptionsView.SaveButton);
            Assert.False(Game.Find<UiIngameSaveGameView>().SaveToCloudButton.gameObject.activeSelf);
            // A direct cloud save while signed out is called anyway to show that it does nothing
            // and throws nothing.
            gameManager.CloudSaves.Save();
            Game.Click(Game.Find<UiIngameSaveGameView>().BackButton.gameObject);
            Game.Click(hud.OptionsButton);
            Game.Click(hud.OptionsView.ExitButton);
            Engine.RunFrames(2);

            Game.Click(Game.Menu<UiMainMenuPanel>().ContinueGameButton);
            Assert.False(Game.Menu<UiLoadGameInSlotPanel>().LoadFromCloudButton.gameObject.activeSelf);
            // A cloud load while signed out leaves the game on the main menu with no warning.
            gameManager.CloudSaves.LoadGame();
            Engine.RunFrames(5);
            Assert.Equal("MainMenuSceneNew", Application.loadedLevelName);
            Assert.Empty(Game.Warnings());
            Assert.Empty(gameManager.GameErrors);
        }

        [Fact]
        public void ACloudBundleCarriesTheSaveThroughItsBytesAndThePlayGamesClientReportsSignedOut()
        {
            GameManager gameManager = Game.NewGame();
            gameManager.Player.transform.localPosition = new Vector3(12f, 0f, -40f);
            // The bundle wraps the encrypted save string of a player at (12, 0, -40).
            var bundle = new SaveDataBundle(gameManager.SaveLoadManager.SaveGameAndGetEncryptedString(false));
            var savedGames = new GooglePlaySavedGamesController();
            bool? saved = null;
            savedGames.SaveGameWithSelection(bundle, ok => saved = ok);
            var loaded = new List<SaveDataBundle>();
            savedGames.LoadSavedGame(Social.localUser, loaded.Add);
            // The signed-out client answers the save with false and the load with a single null
            // bundle.
            Assert.Equal(false, saved);
            Assert.Equal(new SaveDataBundle[] { null }, loaded);
            // Empty bytes give a null bundle rather than an empty one.
            Assert.Null(SaveDataBundle.FromByteArray(new byte[0]));

            // The player is moved away first, so that only the loaded save can bring the position
            // back.
            gameManager.Player.transform.localPosition = Vector3.zero;
            // The bundle goes through its byte form and back before loading, which proves the
            // bytes carry the save string.
            var back = SaveDataBundle.FromByteArray(SaveDataBundle.ToByteArray(bundle));
            gameManager.SaveLoadManager.LoadGameFromCloudString(back.SaveString);
            Engine.RunFrames(3);
            Assert.Equal((12f, -40f), (gameManager.Player.transform.position.x, gameManager.Player.transform.position.z));
            Assert.Empty(gameManager.GameErrors);
        }

        [Fact]
        public void AnalyticsEventsReachTheirStandInAndFacebookStaysLoggedOutWithoutBreakingTheMenu()
        {
            GameManager gameManager = Game.NewGame();
            var logs = new List<string>();
            // Every log text is collected so that later checks can look for analytics and Facebook
            // messages.
            Application.logMessageReceived += (text, stack, type) => logs.Add(text);
            PlayerCaps.WriteCaps(100);
            Game.Click(Game.OpenShop().MainCategoryButton);
            Game.Click(Game.ShopSlot("item-coffee_pack").BuyButton);
            Game.SaveToSlot(1);
            Assert.Equal(4, gameManager.Player.Inventory.GetAmountResource(new CoffeePack()));
            Assert.DoesNotContain("Analytics System Not Found", logs);

            var hud = Game.Find<PlayerMainHUD>();
            Game.Click(hud.OptionsButton);
            Game.Click(hud.OptionsView.ExitButton);
            Engine.RunFrames(2);
            var menu = Game.Menu<UiMainMenuPanel>();
            Game.Click(menu.FacebookButton);
            // The Facebook click only logs an error response; the logged-out button set stays as
            // it was.
            Assert.Contains(logs, text => text.StartsWith("Error Response"));
            Assert.Equal(new[] { true, false, false, false },
                new[] { menu.FacebookButton, menu.AddFriendsButton, menu.FeedButton, menu.FacebookLogoutButton }.Select(b => b.activeSelf));
            // The same menu instance is still there, so the click did not reload the menu.
            Assert.Same(menu, Game.Menu<UiMainMenuPanel>());
            Assert.Empty(gameManager.GameErrors);
        }
    }

    public static partial class Game
    {
        /// <summary>
        /// Pause menu, then its Shop button.
        /// </summary>
        public static UiIngameShopView OpenShop()
        {
            // This needs a running game with the HUD; the shop view is looked up after the two
            // clicks open it.
            var hud = Find<PlayerMainHUD>();
            Click(hud.OptionsButton);
            Click(hud.OptionsView.ShopButton);
            return Find<UiIngameShopView>();
        }

        /// <summary>
        /// The main menu's shop button (EarnMoneyButton).
        /// </summary>
        public static UiIngameShopView OpenMenuShop()
        {
            // This only works on the main menu, where this button opens the same shop view class.
            Click(Menu<UiMainMenuPanel>().EarnMoneyButton);
            return Find<UiIngameShopView>();
        }

        /// <summary>
        /// The slot of the shop's open tab whose name label reads this text.
        /// </summary>
        public static ShopSlotController ShopSlot(string name)
        {
            // Only slots of the open tab are children at this point; First throws if no label
            // matches.
            return Find<UiIngameShopView>().GetComponentsInChildren<ShopSlotController>().First(s => s.NameLabel.text == name);
        }

        /// <summary>
        /// The texts of the warning dialogs on screen.
        /// </summary>
        public static string[] Warnings()
        {
            // Gives an empty array when no warning dialog is open, and the order follows
            // FindObjectsOfType.
            return UnityEngine.Object.FindObjectsOfType<UiWarningDialogPanel>().Select(w => w.WarningText.text).ToArray();
        }
    }
}
