/*
 * Tests building and placing through the construction manager, the player's hand and save and
 * load. Each test starts a fresh game with Game.NewGame, acts through Game and Engine helpers that
 * equip items, click HUD buttons and advance frames, and then checks state; most end by asserting
 * that GameErrors is empty. Four tests call Game.SaveAndReload and carry on with the GameManager
 * it returns, so every lookup after that point goes through the new manager. BuildHouse supplies
 * the fixed house on square (8, 12) that three of the tests build on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Mechanics;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Construction;
using Assets.Scripts.Models.MapConstructions;
using Assets.Scripts.Multiplayer.JsonMessages;
using Assets.Scripts.Multiplayer.JsonMessages.InternalData;
using Assets.Scripts.UI.InventoryControllers;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Physics.Raycast hits nothing here, so where the player's aim would reach a
    /// foundation spot, a stage slot, a door or a placed object, the tests call what that hit
    /// reaches: ConstructionManager's foundation and part handlers, IMoveable.Grab/Place and
    /// IBaseInteractive.Use.
    /// </summary>
    public class BuildingTests
    {
        [Fact]
        public void BuildingRisesStageByStageAndIsRebuiltAfterLoad()
        {
            GameManager gameManager = Game.NewGame();
            var player = gameManager.Player;
            // Equipping a foundation in quick slot 1 and running one frame must yield a
            // construction template and construction mode; one press of the plus button is then
            // expected to set ConstructionHeightMod to 0.2, compared to three decimals.
            Game.Equip(1, "Wood Foundation", 1);
            Engine.RunFrames(1);
            Assert.NotNull(player.ConstructionTemplate);
            Assert.True(player.PlayerConstructionController.IsConstructionMode);
            Game.Click(player.Interface.MainHud.PlusButton);
            Assert.Equal(0.2f, player.ConstructionHeightMod, 3);

            // Aimed at nothing: no foundation, no item spent.
            Attack(player);
            Assert.Empty(gameManager.ConstructionManager.ConstructionSquares);
            Assert.Equal(1, player.Inventory.QuickSlots[1].Amount);

            // Every foundation kind, as the host's world brings it, beside the house.
            var built = Game.AllItems<ConstructionItem>(i => !string.IsNullOrEmpty(i.ConstructionPrefab));
            // Only construction items that have a prefab take part. Foundations are split off by
            // ConstructionType, and the rest become parts in catalogue order, which is the order
            // later used to check the stages.
            var foundations = built.Where(i => i.ConstructionType == ConstructionObjectType.Foundation).ToList();
            // The message has the same shape as the host's world list. Square i sits at PosX = 40
            // + 8i (40, 48, 56, ...) with PosZ left at its default and no stages, so the squares
            // stay apart from each other and from the house at (8, 12).
            gameManager.ConstructionManager.RebuildMapConstructions(new JM_CreateConstructions
            {
                Constructions = foundations.Select((item, i) => new ConstructionSquareCreateCommand
                {
                    PosX = 40 + 8 * i, Height = 1f, FoundationItemId = item.Name, StagesList = new List<Dictionary<string, string>>()
                }).ToList()
            });
            var square = BuildHouse(gameManager);
            // (9.5, 13) lies inside the four-unit square whose corner is (8, 12), so IsPlaceBusy
            // must report that spot as taken.
            Assert.True(gameManager.ConstructionManager.IsPlaceBusy(new Vector3(9.5f, 0f, 13f)));
            // There are three stages: the ground stage, the stage raised by the door wall and the
            // stage raised by the ceiling.
            Assert.Equal(3, gameManager.ConstructionManager.SqToContrLink[square].StagesControllers.Count);

            // Every other part with a prefab, taken in hand and built into its slot on the top stage,
            // raises one more stage.
            var parts = built.Except(foundations).ToList();
            foreach (var item in parts)
            {
                // Equipping each part must produce a template, which shows the item can be built
                // from the hand.
                Game.Equip(1, item.Name, 1);
                Assert.NotNull(player.ConstructionTemplate);
                // Index Count - 1 is the current top stage, so part i lands on stage 2 + i and
                // raises the count to 4 + i. Walls go into the UWall slot, ceilings into the
                // Ceiling slot, and any other type is added as Stairs.
                gameManager.ConstructionManager.AddConstructionPart(square, gameManager.ConstructionManager.SqToContrLink[square].StagesControllers.Count - 1, item.Name,
                    item.ConstructionType == ConstructionObjectType.Wall ? ConstructionPartType.UWall : item.ConstructionType == ConstructionObjectType.Ceiling ? ConstructionPartType.Ceiling : ConstructionPartType.Stairs);
            }
            Assert.Empty(gameManager.GameErrors);

            // SaveAndReload returns a new GameManager; everything after this line reads from it.
            gameManager = Game.SaveAndReload(gameManager);
            var constructions = gameManager.ConstructionManager;
            // Squares come back in creation order: the rebuilt foundations first and the house's
            // Wood Foundation last. Each square is mapped to its controller's FoundationItemId.
            Assert.Equal(foundations.Select(i => i.Name).Append("Wood Foundation"), constructions.ConstructionSquares.Select(s => constructions.SqToContrLink[s].FoundationItemId));
            var foundation = constructions.SqToContrLink[constructions.GetSquare(8, 12)];
            var stages = foundation.StagesControllers;
            Assert.Equal(3 + parts.Count, stages.Count);
            for (int i = 0; i < parts.Count; i++)
            {
                // Each of these stages holds only one part, so the ?? chain picks whichever slot
                // was filled.
                var part = stages[2 + i].UWall ?? stages[2 + i].Ceiling ?? stages[2 + i].Stairs;
                Assert.Equal(parts[i].Name, part.GetComponent<ConstructionPartMarker>().ConstructionItemId);
            }
            // The controller sits in the middle of the square, at (8 + 2, 12 + 2) and at the
            // height 5 that BuildHouse gave. Stage 2, the first stage that holds a part, is
            // expected at y = 13.
            Assert.Equal(new Vector3(10f, 5f, 14f), foundation.transform.position);
            Assert.Equal(13f, stages[2].transform.position.y);
            Assert.Equal("Wood Wall Door", stages[0].UWall.GetComponent<ConstructionPartMarker>().ConstructionItemId);
            Assert.Equal("Wood Ceiling", stages[1].Ceiling.GetComponent<ConstructionPartMarker>().ConstructionItemId);
            // The door wall brings a RotatedDoor child, and the DWallCollider of its stage stays
            // disabled.
            Assert.NotNull(stages[0].UWall.GetComponentInChildren<RotatedDoor>());
            Assert.False(stages[0].DWallCollider.enabled);

            // The other player's removal of the door wall leaves its slot closed outside
            // construction mode.
            constructions.DestroyConstructionPart(new JM_DestroyConstructionPart
            {
                ConstructionParts = new List<ConstructionPartChangeCommand> { new ConstructionPartChangeCommand { PosX = 8, PosZ = 12, Stage = 0, PartId = (int)ConstructionPartType.UWall } }
            });
            // The message finds the part by square corner, stage index and the slot enum cast to
            // int. After it, the UWall slot is empty and both wall colliders of stage 0 are
            // disabled.
            Assert.Null(stages[0].UWall);
            Assert.False(stages[0].UWallCollider.enabled);
            Assert.False(stages[0].DWallCollider.enabled);
            Assert.Empty(gameManager.GameErrors);
        }

        [Fact]
        public void FoundationDestroyedByTheOtherPlayerIsNotSavedAgain()
        {
            GameManager gameManager = Game.NewGame();
            // The square is removed by a destroy message at its corner, as the other player's
            // removal arrives.
            BuildHouse(gameManager);
            gameManager.ConstructionManager.DestroyMapConstructions(new JM_DestroyConstructions
            {
                Constructions = new List<ConstructionSquareDestroyCommand> { new ConstructionSquareDestroyCommand { PosX = 8, PosZ = 12 } }
            });

            gameManager = Game.SaveAndReload(gameManager);
            // After the reload there is neither a recorded square nor a foundation controller in
            // the scene.
            Assert.Empty(gameManager.ConstructionManager.ConstructionSquares);
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<ConstructionFoundationController>());
            Assert.Empty(gameManager.GameErrors);
        }

        [Theory]
        [InlineData(5.3f, 1.2f, 6f, 2f)]
        [InlineData(-1.2f, 9.9f, -2f, 10f)]
        [InlineData(-4.5f, -3.5f, -6f, -2f)]
        [InlineData(-4f, -8f, -2f, -6f)]
        public void FoundationSnapsToTheMiddleOfTheFourUnitSquareAimedAt(float x, float z, float snappedX, float snappedZ)
        {
            // Each axis snaps to the middle of its four-unit cell, with the cell start taken as
            // the floor. For example, x = 5.3 lies in [4, 8) and snaps to 6, and x = -4.5 lies in
            // [-8, -4) and snaps to -6. A value on a boundary, such as -4 or -8, belongs to the
            // cell that starts there, so -4 gives -2 and -8 gives -6. The height 3.7 passes
            // through unchanged.
            var snapped = ConstructionManager.GetConstrItemPos(new WoodFoundation(), new Vector3(x, 3.7f, z));

            Assert.Equal(new Vector3(snappedX, 3.7f, snappedZ), snapped);

            // The square is recorded at the same origin, and the spot aimed at is then busy.
            var constructions = new GameObject("Constructions").AddComponent<ConstructionManager>();
            // A bare ConstructionManager records the square by its corner, which is the snapped
            // middle minus 2. For example, (5.3, 1.2) gives the corner (4, 0).
            var square = constructions.PlaceFoundation(new Vector3(x, 3.7f, z));
            Assert.Equal(new Vector2(snappedX - 2f, snappedZ - 2f), new Vector2(square.PosX, square.PosZ));
            Assert.True(constructions.IsPlaceBusy(new Vector3(x, 0f, z)));
        }

        [Fact]
        public void PlacedObjectsComeFromTheHandAreCarriedAndComeBackAfterLoad()
        {
            GameManager gameManager = Game.NewGame();
            var player = gameManager.Player;
            // Slot 1 holds two camp fires. The template survives the first placement and is
            // destroyed with the second, when the slot empties.
            Game.Equip(1, "Camp Fire", 2);
            var template = player.CurrentGroundPlacementObject;
            Assert.NotNull(template.GetComponent<GroundPlacementItemController>());
            Game.PlaceAt(player, new Vector3(10f, 2f, 20f));
            // Unity's == counts a destroyed object as null, so these checks follow the template's
            // destruction, which Assert.Null on the reference would not.
            Assert.True(template != null);
            Game.PlaceAt(player, new Vector3(14f, 2f, 20f));
            Assert.True(template == null);
            Assert.Null(player.Inventory.QuickSlots[1]);
            Game.Equip(2, "Bed", 1);
            Game.PlaceAt(player, new Vector3(20f, 2f, 30f));

            // Holding use with nothing aimed carries nothing; the aimed bed is grabbed and dropped.
            player.Interface.MainHud.UseButton.gameObject.SendMessage("OnPress", true);
            Engine.RunSeconds(1.2f);
            player.Interface.MainHud.UseButton.gameObject.SendMessage("OnPress", false);
            Engine.RunFrames(1);
            Assert.Equal(0f, player.Interface.MainHud.UseButton.FillSprite.fillAmount);
            var bed = UnityEngine.Object.FindObjectOfType<BedInteractive>();
            // Grab returns true once the bed is taken. The player moves before Place, so the bed
            // drops at the player's DropObjectSpawnPlace, whose x matches the player's 25.
            Assert.True(bed.Grab(player));
            player.transform.position = new Vector3(25f, 2f, 35f);
            Engine.RunFrames(1);
            Assert.True(bed.Place());
            var dropped = bed.transform.position;
            Assert.Equal(player.DropObjectSpawnPlace.transform.position, dropped);
            Assert.Equal(25f, dropped.x);

            // Every placeable item is held as its template and placed in a row further on.
            var placeables = Game.AllItems<ItemBase>(i => !string.IsNullOrEmpty(i.GroundPlacementTemplatePrefab));
            for (int i = 0; i < placeables.Count; i++)
            {
                // Each placeable goes through slot 3 and is placed at x = 40 + 3i (40, 43, 46,
                // ...), apart from the fires and the bed.
                Game.Equip(3, placeables[i].Name, 1);
                Assert.NotNull(player.CurrentGroundPlacementObject.GetComponent<GroundPlacementItemController>());
                Game.PlaceAt(player, new Vector3(40f + 3f * i, 2f, 60f));
            }
            Assert.Empty(gameManager.GameErrors);

            gameManager = Game.SaveAndReload(gameManager);
            // The x < 40 filter leaves out any camp fire from the placeables row, so only the
            // fires at 10 and 14 remain.
            var fires = UnityEngine.Object.FindObjectsOfType<CampFireInteractive>().Select(f => f.transform.position.x).Where(x => x < 40f).OrderBy(x => x);
            Assert.Equal(new[] { 10f, 14f }, fires);
            Assert.Contains(dropped, UnityEngine.Object.FindObjectsOfType<BedInteractive>().Select(b => b.transform.position));
            // PlacedItems values are item names. Both sides are sorted, so only the counts of each
            // name matter: every placeable plus the bed and the two camp fires.
            Assert.Equal(placeables.Select(i => i.Name).Concat(new[] { "Bed", "Camp Fire", "Camp Fire" }).OrderBy(n => n), gameManager.GroundPlacedItemsController.PlacedItems.Values.OrderBy(n => n));
            Assert.Empty(gameManager.GameErrors);
        }

        [Fact]
        public void RestoredObjectsKeepTheirSavedHpAndContentsOverTheirStart()
        {
            GameManager gameManager = Game.NewGame();
            var player = gameManager.Player;
            Game.Equip(1, "Camp Fire", 1);
            Game.PlaceAt(player, new Vector3(10f, 2f, 20f));
            Game.Equip(2, "Bed", 1);
            Game.PlaceAt(player, new Vector3(20f, 2f, 30f));
            // Before the save, three wood go into the fire's SourceInventory and the bed takes one
            // crowbar hit.
            UnityEngine.Object.FindObjectOfType<CampFireInteractive>().SourceInventory.Add(Game.Item("Wood", 3));
            var crowbar = Game.Item("Crowbar");
            UnityEngine.Object.FindObjectOfType<BedInteractive>().Hit(crowbar);

            gameManager = Game.SaveAndReload(gameManager);
            // The test expects the bed to start at 250 hp, so after the reload it must hold 250
            // minus the crowbar's DamagePoints.
            Assert.Equal(250f - crowbar.Item.DamagePoints, UnityEngine.Object.FindObjectOfType<BedInteractive>().GetHp());
            Assert.True(UnityEngine.Object.FindObjectOfType<CampFireInteractive>().Use(gameManager.Player));
            var panel = UnityEngine.Object.FindObjectOfType<ItemConvertPanel>();
            Assert.True(panel.IsShowing);
            Assert.Equal("Wood", panel.Slots[0].Item.Item.Name);
            Assert.Equal(3, panel.Slots[0].Item.Amount);
            Assert.Empty(gameManager.GameErrors);
        }

        [Fact]
        public void DoorOpensAndClosesAndALockedObjectRefuses()
        {
            // The callback adds a locked UsableObject named Hatch to the scene that NewGame
            // builds.
            GameManager gameManager = Game.NewGame(() => new GameObject("Hatch").AddComponent<UsableObject>().Locked = true);
            BuildHouse(gameManager);
            var door = UnityEngine.Object.FindObjectOfType<RotatedDoor>();
            // _isOpened is private, so it is read by reflection. Each Use toggles it: the first
            // opens the door and the second closes it.
            var isOpened = typeof(RotatedDoor).GetField("_isOpened", BindingFlags.NonPublic | BindingFlags.Instance);

            Assert.True(door.Use(gameManager.Player));
            Assert.True((bool)isOpened.GetValue(door));
            Assert.True(door.Use(gameManager.Player));
            Assert.False((bool)isOpened.GetValue(door));

            var hatch = UnityEngine.Object.FindObjectOfType<UsableObject>();
            // Use returns false while the hatch is locked and true once it is unlocked.
            Assert.False(hatch.Use(gameManager.Player));
            hatch.Locked = false;
            Assert.True(hatch.Use(gameManager.Player));
            Assert.Empty(gameManager.GameErrors);
        }

        /// <summary>
        /// The helper waits one full second after the click, so the swing is over before the
        /// asserts run.
        /// </summary>
        private static void Attack(PlayerViewController player)
        {
            Game.Click(player.Interface.MainHud.AttackButton);
            Engine.RunSeconds(1f);
        }

        /// <summary>
        /// A wooden foundation on square (8, 12) at height 5, a door wall on its ground stage and a
        /// ceiling on the stage that wall raised: what the aimed hits (or the other player's
        /// messages) reach.
        /// </summary>
        private static ConstructionSquare BuildHouse(GameManager gameManager)
        {
            var constructions = gameManager.ConstructionManager;
            // The foundation is created from a message with its corner at (8, 12) and height 5.
            constructions.CreateFoundation(new JM_CreateFoundation { PosX = 8, PosZ = 12, Height = 5f });
            var square = constructions.GetSquare(8, 12);
            // The door wall goes on stage 0, which raises stage 1 for the ceiling. The frame that
            // follows lets the new parts run before the caller checks them.
            constructions.AddConstructionPart(square, 0, "Wood Wall Door", ConstructionPartType.UWall);
            constructions.AddConstructionPart(square, 1, "Wood Ceiling", ConstructionPartType.Ceiling);
            Engine.RunFrames(1);
            return square;
        }
    }
}
