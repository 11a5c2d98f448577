/*
 * Drives inventory, quick slots, clothing, crafting, blueprints and loot containers through the
 * handlers the UI calls, using NGUI messages sent by the Game helpers. Most items arrive through
 * Game.PickUp, which drops a stack at the player's feet and presses the pick-up button. Because
 * the starting bayonet and coffee fill slots 0 and 1, new pick-ups land from slot 2 on. Several
 * tests save and reload to check that state comes back, and each ends by asserting no game errors.
 * The second Game part holds the helpers these tests add.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.CraftResources;
using Assets.Scripts.Controllers.Loot;
using Assets.Scripts.Controllers.World.Airplanes;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Animals;
using Assets.Scripts.Models.Items.Common;
using Assets.Scripts.Models.Items.Food;
using Assets.Scripts.Models.Items.Resource;
using Assets.Scripts.Models.Items.Weapon;
using Assets.Scripts.Models.MultiplayerWorld;
using Assets.Scripts.UI.Craft;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    public class ItemsTests
    {
        /// <summary>
        /// Starts from a bayonet in slot 0 and three coffee packs in slot 1. The coffee is split
        /// into a box with the amount dialog, stacked back, swapped, dropped and picked up again.
        /// The test also checks that the durability bar follows the item.
        /// </summary>
        [Fact]
        public void InventoryPicksUpStacksSwapsSplitsIntoABoxAndDrops()
        {
            InventoryBox box = null;
            // The extras callback creates the box in the island scene and hands it out through
            // this variable.
            GameManager gameManager = Game.NewGame(() => box = new GameObject("Box").AddComponent<InventoryBox>());
            var player = gameManager.Player;
            var slots = player.Interface.InventoryPanel.Slots;
            var boxSlots = player.Interface.InventoryBoxPanel.Slots;
            Game.Click(player.Interface.MainHud.InventoryButton);
            // What the use button's ray would reach when the player looks at the box.
            Assert.True(box.Use(player));

            Game.Drag(slots[1].gameObject, boxSlots[0].gameObject);
            var dialog = player.Interface.InventoryBoxPanel.MoveToInvPanel;
            Assert.True(dialog.RootObject.activeSelf);
            // Of a stack of three, a scroll value of 0.2 moves none, so the box slot stays empty.
            // The 0.4 below moves one and leaves two.
            dialog.ScrollBar.value = 0.2f;
            dialog.OnOkClicked();
            Assert.Null(boxSlots[0].Item);
            Game.Drag(slots[1].gameObject, boxSlots[0].gameObject);
            dialog.ScrollBar.value = 0.4f;
            dialog.OnOkClicked();
            Assert.Equal("2", slots[1].ItemAmountLabel.text);
            Assert.Equal("1", boxSlots[0].ItemAmountLabel.text);

            // The single coffee returns from the box to an empty inventory slot.
            Game.Drag(boxSlots[0].gameObject, slots[5].gameObject);
            Assert.Null(boxSlots[0].Item);
            // Dropping a stack onto the same kind merges them: 1 + 2 makes 3 in slot 1 and empties
            // slot 5.
            Game.Drag(slots[5].gameObject, slots[1].gameObject);
            Assert.Equal("3", slots[1].ItemAmountLabel.text);
            Assert.Null(slots[5].Item);
            // Dropping onto a different kind swaps the two slots.
            Game.Drag(slots[0].gameObject, slots[1].gameObject);
            Assert.Equal("CoffeePack", slots[0].Item.Item.Name);
            Assert.Equal("Bayonet", slots[1].Item.Item.Name);

            // The drop place throws the whole stack of three into the world.
            Game.Drag(slots[0].gameObject, player.Interface.EquipmentPanel.DropPlace.gameObject);
            Assert.Equal(string.Empty, slots[0].ItemAmountLabel.text);
            var dropped = Game.Find<WorldItem>();
            Assert.Equal(3, dropped.Amount);
            var pickUp = player.Interface.MainHud.GetItemFromGroundButton;
            // The pick-up button appears only once the dropped item is near, so the test waits for
            // it.
            Game.RunUntil(() => pickUp.activeSelf, 5f);
            Game.Click(pickUp);
            Assert.Equal(3, player.Inventory.GetAmountResource(new CoffeePack()));
            // Unity's overloaded == reports a destroyed object as null, so this checks that the
            // picked-up world item was destroyed, which Assert.Null would not see.
            Assert.True(dropped == null);

            // The hatchet lands in slot 2 and shows its durability bar.
            Game.PickUp(gameManager, "Stone Hatchet", 1);
            Assert.True(slots[2].DurabilityObject.activeSelf);
            // Swapping the coffee into slot 2 hides the bar.
            Game.Drag(slots[0].gameObject, slots[2].gameObject);
            Assert.Equal(("CoffeePack", false), (slots[2].Item.Item.Name, slots[2].DurabilityObject.activeSelf));

            // In a loaded game, a pickup that switches a condition stores the value it is set up with.
            gameManager = Game.SaveAndReload(gameManager);
            player = gameManager.Player;
            pickUp = player.Interface.MainHud.GetItemFromGroundButton;
            // The condition starts true, so the pickup's false value shows up as a change.
            gameManager.SaveLoadManager.SetConditionState("CaveOpened", true);
            var switcher = new GameObject("Switcher").AddComponent<WorldItemConditionSwitcher>();
            (switcher.ItemType, switcher.Amount, switcher.Condition, switcher.ValueToSet) = ("CoffeePack", 1, "CaveOpened", false);
            switcher.transform.position = player.transform.position;
            // The switcher is registered by hand, then the test waits until it is the player's
            // near item.
            WorldObjectsPool.AddWorldItem(switcher);
            Game.RunUntil(() => pickUp.activeSelf && player.NearWorldItem == switcher, 5f);
            Game.Click(pickUp);
            // The three coffee packs saved before the reload plus this one make four.
            Assert.Equal(4, player.Inventory.GetAmountResource(new CoffeePack()));
            Assert.False(gameManager.SaveLoadManager.GetConditionState("CaveOpened"));
            Assert.Empty(gameManager.GameErrors);
        }

        /// <summary>
        /// Quick slots act by item kind. Food is eaten one at a time and a weapon is held. A
        /// ground-placed object and a construction piece each set their own template, and tapping
        /// an empty slot clears the hands. Dropping the held item clears both the template and the
        /// active slot.
        /// </summary>
        [Fact]
        public void QuickSlotsEatEquipAndHoldTemplatesAndEmptyingClearsTheHands()
        {
            GameManager gameManager = Game.NewGame();
            var player = gameManager.Player;
            var slots = player.Interface.InventoryPanel.Slots;
            var quick = player.Interface.QuickslotsPanel.QuickSlots;
            Game.PickUp(gameManager, "Inventory Box", 1);
            Game.PickUp(gameManager, "Wood Foundation", 1);
            // Slots 0 to 3 hold the bayonet, coffee, box and foundation, and each goes to the
            // quick slot with the same index.
            for (int i = 0; i < 4; i++)
            {
                Game.Drag(slots[i].gameObject, quick[i].gameObject);
            }

            // Tapping the coffee eats one, taking it from 3 to 2.
            Game.Click(quick[1].gameObject);
            Assert.Equal("2", quick[1].ItemAmountLabel.text);
            Game.Click(quick[0].gameObject);
            Assert.True(player.CurrentMeleeWeapon != null);
            // Quick slot 4 is empty, so tapping it puts the weapon away.
            Game.Click(quick[4].gameObject);
            Assert.True(player.CurrentMeleeWeapon == null);
            Game.Click(quick[2].gameObject);
            Assert.True(player.CurrentGroundPlacementObject != null);
            // Switching to the foundation replaces the box's ground template with a construction
            // template.
            Game.Click(quick[3].gameObject);
            Assert.True(player.CurrentGroundPlacementObject == null);
            Assert.True(player.ConstructionTemplate != null);

            Game.Drag(quick[3].gameObject, player.Interface.EquipmentPanel.DropPlace.gameObject);
            Assert.Null(quick[3].Item);
            Assert.True(player.ConstructionTemplate == null);
            Assert.Null(player.Interface.QuickslotsPanel.ActiveSlot);
            Assert.Empty(gameManager.GameErrors);
        }

        /// <summary>
        /// Clothing slots check the item kind: a cap dragged to the vest slot stays in the
        /// inventory. Once worn, the hat and vest show their damage resistance and reduce damage
        /// taken.
        /// </summary>
        [Fact]
        public void ClothingSlotsTakeOnlyTheirKindShowAndApplyResistance()
        {
            GameManager gameManager = Game.NewGame();
            var player = gameManager.Player;
            var slots = player.Interface.InventoryPanel.Slots;
            var equipment = player.Interface.EquipmentPanel;
            Game.PickUp(gameManager, "Cap", 1);
            Game.PickUp(gameManager, "Vest", 1);
            Game.Click(player.Interface.MainHud.InventoryButton);

            // The cap sits in slot 2 and the vest in slot 3.
            Game.Drag(slots[2].gameObject, equipment.VestSlot.gameObject);
            Assert.Equal("Cap", slots[2].Item.Item.Name);
            Assert.Null(player.Inventory.VestSlot);
            Game.Drag(slots[2].gameObject, equipment.HatSlot.gameObject);
            Game.Drag(slots[3].gameObject, equipment.VestSlot.gameObject);
            Assert.Null(slots[2].Item);
            Assert.Equal("Effect: Damage Res. +3", equipment.HatSlot.DescriptionLabel.text);
            Assert.Equal("Effect: Damage Res. +15", equipment.VestSlot.DescriptionLabel.text);

            var health = player.PlayerStatsManager.Health;
            float before = health.CurrentValue;
            player.MakeDamage(10f);
            // A hit of 10 costs 8.2 health with +3 and +15 worn. That is a cut of 1.8, or 18% of
            // the hit, matching the sum of the two resistances taken as percentages.
            Assert.Equal(before - 8.2f, health.CurrentValue, 3);
            Assert.Empty(gameManager.GameErrors);
        }

        /// <summary>
        /// Eight wood in three stacks (2 in quick slot 0, 4 in slot 2 and 2 in slot 3) pays for a
        /// plank. The inventory stacks are emptied first and the rest stays in the quick slot. The
        /// plank appears only after the scaled craft time, together with craft points.
        /// </summary>
        [Fact]
        public void CraftingByCategoryTakesIngredientsFromEveryStackAndGivesTheItemAfterItsTime()
        {
            GameManager gameManager = Game.NewGame();
            var player = gameManager.Player;
            var hud = player.Interface.MainHud;
            var quick = player.Interface.QuickslotsPanel.QuickSlots;
            var slots = player.Interface.InventoryPanel.Slots;
            Game.PickUp(gameManager, "Wood", 2);
            Game.Drag(slots[2].gameObject, quick[0].gameObject);
            Game.PickUp(gameManager, "Wood", 2);
            Game.Drag(slots[2].gameObject, quick[1].gameObject);
            Game.PickUp(gameManager, "Wood", 4);
            Game.Drag(quick[1].gameObject, slots[3].gameObject);
            Game.Click(hud.CraftButton);
            var panel = hud.CraftPanel;
            Game.Click(panel.ResourceCategoryButton.gameObject);
            // Rows are matched by their label text, which here reads as the item key.
            var plank = Game.CraftRow(panel, "item-wood_plank");
            Assert.True(plank.gameObject.activeSelf);
            // The true flag in CraftRows finds the hatchet row even though the resource tab has
            // made it inactive.
            Assert.False(Game.CraftRow(panel, new StoneHatchetItem(-1).LocalizedName).gameObject.activeSelf);

            var craft = player.PlayerStatsManager.UpgradableStats["Craft"];
            float points = craft.CurrentValue;
            // The cost is 6 wood times the price coefficient, rounded up; a coefficient of 1 gives
            // 6 and leaves 2.
            int cost = Mathf.CeilToInt(6 * panel.CraftPriceCoeff);
            Game.Click(plank.gameObject);
            // Two clicks on the row craft one plank, since the wood drops by only one cost.
            Game.Click(plank.gameObject);
            Assert.Equal(8 - cost, player.Inventory.GetAmountResource(new WoodResource()));
            Assert.Equal((8 - cost).ToString(), quick[0].ItemAmountLabel.text);
            Assert.Null(slots[2].Item);
            Assert.Null(slots[3].Item);

            // Just before the scaled three seconds end there is no plank yet; 0.3 seconds more
            // passes the end.
            Engine.RunSeconds(3 * panel.CraftTimeCoeff - 0.2f);
            Assert.Equal(0, player.Inventory.GetAmountResource(new WoodPlankItem()));
            Engine.RunSeconds(0.3f);
            Assert.Equal(1, player.Inventory.GetAmountResource(new WoodPlankItem()));
            Assert.True(craft.CurrentValue > points);
            Assert.Empty(gameManager.GameErrors);
        }

        /// <summary>
        /// A blueprint used from a quick slot adds the bear rug craft row and is used up. A second
        /// blueprint is left unused, so the row exists once, and still once after a reload.
        /// </summary>
        [Fact]
        public void ABlueprintAddsItsCraftRowOnceAndTheRowIsSaved()
        {
            GameManager gameManager = Game.NewGame();
            var player = gameManager.Player;
            var slots = player.Interface.InventoryPanel.Slots;
            var quick = player.Interface.QuickslotsPanel.QuickSlots;
            Game.PickUp(gameManager, "BearRugRecipe", 1);
            Game.PickUp(gameManager, "BearRugRecipe", 1);
            Game.Drag(slots[2].gameObject, quick[0].gameObject);
            Game.Drag(slots[3].gameObject, quick[1].gameObject);

            Game.Click(quick[0].gameObject);
            Game.Click(quick[1].gameObject);
            Assert.Null(quick[0].Item);
            Assert.Equal(1, quick[1].Item.Amount);
            Assert.Single(Game.CraftRows(player.Interface.MainHud.CraftPanel, "bear_rug"));

            gameManager = Game.SaveAndReload(gameManager);
            Assert.Single(Game.CraftRows(gameManager.Player.Interface.MainHud.CraftPanel, "bear_rug"));
            Assert.Empty(gameManager.GameErrors);
        }

        /// <summary>
        /// A plank craft started before saving finishes after the load, while the wood stays at 8
        /// minus the cost, so the ingredients were taken only once.
        /// </summary>
        [Fact]
        public void ACraftInProgressResumesAfterLoadWithoutTakingIngredientsTwice()
        {
            GameManager gameManager = Game.NewGame();
            Game.PickUp(gameManager, "Wood", 8);
            var cost = Game.CraftPlank(gameManager);

            gameManager = Game.SaveAndReload(gameManager);
            var inventory = gameManager.Player.Inventory;
            Assert.Equal(8 - cost, inventory.GetAmountResource(new WoodResource()));
            Game.RunUntil(() => inventory.GetAmountResource(new WoodPlankItem()) == 1, 5f);
            Assert.Equal(8 - cost, inventory.GetAmountResource(new WoodResource()));
            Assert.Empty(gameManager.GameErrors);
        }

        /// <summary>
        /// After six wood moves to quick slot 0, eleven boxes are picked up but only ten fit, and
        /// the eleventh stays on the ground. A plank crafted with the inventory full is dropped as
        /// a world item instead.
        /// </summary>
        [Fact]
        public void AFullInventoryRefusesAPickUpAndACraftedItemIsDropped()
        {
            GameManager gameManager = Game.NewGame();
            var player = gameManager.Player;
            Game.PickUp(gameManager, "Wood", 6);
            Game.Drag(player.Interface.InventoryPanel.Slots[2].gameObject, player.Interface.QuickslotsPanel.QuickSlots[0].gameObject);
            for (int i = 2; i <= 12; i++)
            {
                Game.PickUp(gameManager, "Inventory Box", 1);
            }

            Assert.Equal(10, player.Inventory.GetAmountResource(new InventoryBoxItem()));
            // The only world item left is the refused eleventh box.
            Assert.Single(UnityEngine.Object.FindObjectsOfType<WorldItem>());
            Game.CraftPlank(gameManager);
            Game.RunUntil(() => UnityEngine.Object.FindObjectsOfType<WorldItem>().Any(item => item.ItemType == "Wood Plank"), 5f);
            Assert.Equal(0, player.Inventory.GetAmountResource(new WoodPlankItem()));
            Assert.Empty(gameManager.GameErrors);
        }

        /// <summary>
        /// A crate built under a LootManager object carries a LootInventoryBox with bottled water.
        /// The water moves into the inventory and a tap on use closes the box panel. A placed box
        /// then takes all three coffee packs.
        /// </summary>
        [Fact]
        public void ALootCrateAndAPlacedBoxOpenInTheBoxPanelAndItemsMoveBothWays()
        {
            GameObject crateSpot = null;
            GameManager gameManager = Game.NewGame(() =>
            {
                crateSpot = new GameObject("Crate");
                crateSpot.transform.SetParent(new GameObject("Loot", typeof(LootManager)).transform, false);
            });
            var player = gameManager.Player;
            var hud = player.Interface.MainHud;
            var slots = player.Interface.InventoryPanel.Slots;
            var boxPanel = player.Interface.InventoryBoxPanel;

            // By the time the island is built, the crate spot has a LootInventoryBox.
            Assert.True(crateSpot.GetComponent<LootInventoryBox>().Use(player));
            Assert.True(boxPanel.IsShowing);
            Assert.Equal("item-bottled_water", boxPanel.Slots[0].ItemNameLabel.text);
            Game.Click(hud.InventoryButton);
            Game.Drag(boxPanel.Slots[0].gameObject, slots[5].gameObject);
            // A crate holds one or two bottles; for two the player is asked how many and takes both.
            var moveToInv = player.Interface.InventoryPanel.MoveToInvPanel;
            if (moveToInv.RootObject.activeSelf)
            {
                moveToInv.ScrollBar.value = 1f;
                moveToInv.OnOkClicked();
            }
            Assert.Equal("item-bottled_water", slots[5].ItemNameLabel.text);
            Assert.Null(boxPanel.Slots[0].Item);
            Game.Click(hud.InventoryButton);
            // A tap on the use button closes the open box panel.
            Game.Press(hud.UseButton.gameObject);
            Assert.False(boxPanel.IsShowing);

            Game.PickUp(gameManager, "Inventory Box", 1);
            Game.Drag(slots[2].gameObject, player.Interface.QuickslotsPanel.QuickSlots[0].gameObject);
            Game.Click(player.Interface.QuickslotsPanel.QuickSlots[0].gameObject);
            // With the box template held, attack places it.
            Game.Click(hud.AttackButton);
            // The loot crate is also an InventoryBox, so it is excluded to find the placed one.
            var placed = UnityEngine.Object.FindObjectsOfType<InventoryBox>().Single(box => !(box is LootInventoryBox));
            Assert.True(placed.Use(player));
            Game.Click(hud.InventoryButton);
            Game.Drag(slots[1].gameObject, boxPanel.Slots[3].gameObject);
            // A scroll value of 1 moves the whole stack of three.
            boxPanel.MoveToInvPanel.ScrollBar.value = 1f;
            boxPanel.MoveToInvPanel.OnOkClicked();
            Assert.Equal("3", boxPanel.Slots[3].ItemAmountLabel.text);
            Assert.Equal(0, player.Inventory.GetAmountResource(new CoffeePack()));
            Assert.Empty(gameManager.GameErrors);
        }

        /// <summary>
        /// An air drop from the passing plane opens with bottled water and raises luck only the
        /// first time it is opened. A deer killed with the bayonet leaves a carcass box holding
        /// meat and cloth.
        /// </summary>
        [Fact]
        public void AnAirDropAndAnAnimalsCarcassOpenInTheBoxPanelAndTheDropGivesLuck()
        {
            GameManager gameManager = Game.NewGame(Game.AirplaneController);
            var player = gameManager.Player;
            var boxPanel = player.Interface.InventoryBoxPanel;
            var luck = player.PlayerStatsManager.UpgradableStats["Luck"];
            float luckBefore = luck.CurrentValue;

            // The drop exists only after the plane has passed, so the test waits up to 20 seconds
            // for any InventoryBox.
            Game.RunUntil(() => Game.Find<InventoryBox>() != null, 20f);
            var drop = Game.Find<InventoryBox>();
            Assert.True(drop.Use(player));
            Assert.Equal("item-bottled_water", boxPanel.Slots[0].ItemNameLabel.text);
            Assert.True(luck.CurrentValue > luckBefore);
            Game.Press(player.Interface.MainHud.UseButton.gameObject);
            luckBefore = luck.CurrentValue;
            drop.Use(player);
            // Opening the same drop again adds no luck.
            Assert.Equal(luckBefore, luck.CurrentValue);
            Game.Press(player.Interface.MainHud.UseButton.gameObject);

            var deer = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/Animals/Deer")).GetComponent<Animal>();
            // The instantiated deer is given the player and initialized before it can take hits.
            deer.Player = player;
            deer.Init(gameManager);
            // The loop ends only once bayonet hits have killed the deer.
            while (!deer.IsDead)
            {
                deer.Hit(new Bayonet());
            }
            Assert.True(deer.GetComponent<InventoryBox>().Use(player));
            Assert.Equal("item-meat", boxPanel.Slots[0].ItemNameLabel.text);
            Assert.Equal("item-cloth", boxPanel.Slots[1].ItemNameLabel.text);
            Assert.Empty(gameManager.GameErrors);
        }
    }

    public static partial class Game
    {
        /// <summary>
        /// The island's "AirplaneController" with its plane, whose one light group has no lights.
        /// </summary>
        public static void AirplaneController()
        {
            var plane = new GameObject("Airplane").AddComponent<PassingAirplane>();
            var lights = plane.LightsController = plane.gameObject.AddComponent<AirplaneLightsController>();
            // All three light slots share one group component, so day and night switching works on
            // the same list.
            lights.DayLights = lights.NightLights = lights.NightLights2 = plane.gameObject.AddComponent<AirplaneLightGroupController>();
            lights.DayLights.Lights = new List<GameObject>();
            new GameObject("AirplaneController").AddComponent<PassingAirplaneManager>().AirplaneModel = plane;
        }

        /// <summary>
        /// A short tap: NGUI's press and release, a frame apart.
        /// </summary>
        public static void Press(GameObject button)
        {
            button.SendMessage("OnPress", true);
            Engine.RunFrames(1);
            button.SendMessage("OnPress", false);
            Engine.RunFrames(1);
        }

        /// <summary>
        /// Opens the craft panel on its Resource tab and clicks the wood plank row; gives the wood
        /// that one plank costs.
        /// </summary>
        public static int CraftPlank(GameManager gameManager)
        {
            var hud = gameManager.Player.Interface.MainHud;
            Click(hud.CraftButton);
            Click(hud.CraftPanel.ResourceCategoryButton.gameObject);
            Click(CraftRow(hud.CraftPanel, "item-wood_plank").gameObject);
            // The cost uses the same rounded-up formula as the tests, so callers can check the
            // wood left over.
            return Mathf.CeilToInt(6 * hud.CraftPanel.CraftPriceCoeff);
        }

        /// <summary>
        /// The craft panel's row whose name label reads this text.
        /// </summary>
        public static CraftSlotController CraftRow(CraftPanel panel, string name)
        {
            // First throws when no row matches, which fails the test at once.
            return CraftRows(panel, name).First();
        }

        public static CraftSlotController[] CraftRows(CraftPanel panel, string name)
        {
            // The true argument includes inactive rows, so rows hidden by the chosen category are
            // still found.
            return panel.Grid.GetComponentsInChildren<CraftSlotController>(true).Where(row => row.NameLabel.text == name).ToArray();
        }

        /// <summary>
        /// Drops a stack at the player's feet, as any drop does, and takes it with the HUD's
        /// pick-up button once the item reports itself near.
        /// </summary>
        public static void PickUp(GameManager gameManager, string itemName, int amount)
        {
            var player = gameManager.Player;
            // Creating the item at the player's own position puts it in reach at once.
            gameManager.WorldObjectsCreator.CreateWorldItem(FactoryManager.ItemHolderFactory.GetItem(itemName, amount), player.transform.position);
            var button = player.Interface.MainHud.GetItemFromGroundButton;
            // Waiting for both the button and a near item covers the frames before the item
            // reports itself.
            RunUntil(() => button.activeSelf && player.NearWorldItem != null, 5f);
            Click(button);
        }

        /// <summary>
        /// The messages NGUI's camera sends when a finger drags from one widget and lets go over
        /// another.
        /// </summary>
        public static void Drag(GameObject from, GameObject to)
        {
            from.SendMessage("OnDragStart");
            from.SendMessage("OnDrag", new Vector2(10f, 10f));
            from.SendMessage("OnDragEnd");
            // OnDrop receives the dragged object, so the target slot can tell where the stack came
            // from.
            to.SendMessage("OnDrop", from);
            Engine.RunFrames(1);
        }
    }
}
