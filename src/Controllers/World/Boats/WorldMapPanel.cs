/*
 * Shows the world map of four islands, marks the island of the current scene and, when another
 * island is clicked, charges a travel price from the player's inventory and loads that island's
 * scene. Init wires the click handlers and builds the two price tables, so it must run before any
 * click; Show moves the marker each time the panel opens. Travel needs a save slot: without one a
 * warning opens instead, and the current scene is treated as HarborIsland. CanTravel both checks
 * and pays, trying the coffee price first and the water-and-meat price second, and LoadIsland
 * saves before switching scenes.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Food;
using Assets.Scripts.UI;
using Assets.Scripts.UI.MainMenuControllers;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Boats
{
	public class WorldMapPanel : UIView
	{
		#region Public variables

		public UnityEngine.GameObject CloseWindowButton;
		public UnityEngine.GameObject PlayerPositionMarker;

		public GameObject SmallIsland;
		public UILabel SmallIslandLabel;

		public GameObject HarborIsland;
		public UILabel HarborIslandLabel;

		public GameObject LootIsland;
		public UILabel LootIslandLabel;

		public GameObject SkyWayIsland;
		public UILabel SkyWayIslandLabel;
		#endregion

		#region Private variables

		/// <summary>
		/// Main price: every entry must be affordable at once; the keys are sample items used only
		/// for their type and name.
		/// </summary>
		private Dictionary<ItemBase, int> _travelPrice;
		/// <summary>
		/// Alternative price, checked and charged before the main one.
		/// </summary>
		private Dictionary<ItemBase, int> _travelPriceAlt;

		#endregion

		#region Public and internal methods

		public override void Init(GameManager gameManager)
		{
			base.Init(gameManager);
			Hideable = true;

			UIEventListener.Get(SmallIsland).onClick += OnIslandClicked;
			UIEventListener.Get(HarborIsland).onClick += OnIslandClicked;
			UIEventListener.Get(LootIsland).onClick += OnIslandClicked;
			UIEventListener.Get(SkyWayIsland).onClick += OnIslandClicked;

			UIEventListener.Get(CloseWindowButton).onClick += OnCloseClicked;

			// Places the marker before the first Show.
			RefreshPosition();

			_travelPrice = new Dictionary<ItemBase, int>();
			_travelPrice[new BottledWater()] = 2; // 2 bottled water
			_travelPrice[new MeatGrilled()] = 2; // 2 grilled meat
			_travelPriceAlt = new Dictionary<ItemBase, int>();
			_travelPriceAlt[new CoffeePack()] = 2; // 2 coffee packs

			SmallIslandLabel.text = Localization.Get("isl-SmallIsland");
			HarborIslandLabel.text = Localization.Get("isl-HarborIsland");
			LootIslandLabel.text = Localization.Get("isl-LootIsland");
			SkyWayIslandLabel.text = Localization.Get("isl-SkyWayIsland");
		}

		public override bool Show()
		{
			RefreshPosition();
			return base.Show();
		}

		/// <summary>
		/// If the current scene matches none of the four island names, the marker keeps its last
		/// position.
		/// </summary>
		private void RefreshPosition()
		{
			var curScene = GetCurrentScene();
			if (curScene == "SmallIsland")
			{
				PlayerPositionMarker.transform.localPosition = SmallIsland.transform.localPosition;
			}

			if (curScene == "HarborIsland")
			{
				PlayerPositionMarker.transform.localPosition = HarborIsland.transform.localPosition;
			}

			if (curScene == "LootIsland")
			{
				PlayerPositionMarker.transform.localPosition = LootIsland.transform.localPosition;
			}

			if (curScene == "SkyWayIsland")
			{
				PlayerPositionMarker.transform.localPosition = SkyWayIsland.transform.localPosition;
			}
		}
		#endregion

		#region Private and protected methods

		void OnIslandClicked(UnityEngine.GameObject go)
		{
			var saveSlot = GameManager.SaveLoadManager.GetCurrentSaveSlot();
			if (saveSlot >= 0)
			{
				// The island the player is on takes no price and loads nothing.
				var curScene = GetCurrentScene();
				// && binds tighter than ||, so this is true only when the clicked object is the
				// island whose name equals the current scene.
				var isCurrentIsland = go == SmallIsland && curScene == "SmallIsland" || go == HarborIsland && curScene == "HarborIsland" ||
					go == LootIsland && curScene == "LootIsland" || go == SkyWayIsland && curScene == "SkyWayIsland";
				// CanTravel is skipped by short-circuit for the current island, and every branch
				// below also excludes it, so that click leaves the panel open.
				if (isCurrentIsland || CanTravel())
				{
					if (go == SmallIsland && curScene != "SmallIsland")
					{
						LoadIsland("SmallIsland");
						Hide();
					}
					else if (go == HarborIsland && curScene != "HarborIsland")
					{
						LoadIsland("HarborIsland");
						Hide();
					}
					else if (go == LootIsland && curScene != "LootIsland")
					{
						LoadIsland("LootIsland");
						Hide();
					}
					else if (go == SkyWayIsland && curScene != "SkyWayIsland")
					{
						LoadIsland("SkyWayIsland");
						Hide();
					}
				}
				else
				{
					// Passes 2 for each of three format arguments, the amount used in both price
					// tables.
					var text = string.Format(Localization.Get("ui-you_need_to_have_to_travel"), 2, 2, 2);
					var panel = UiMenuPanel.ShowPanel(WarningDialogPanelPrefabPath) as UiWarningDialogPanel;
					panel.Init(new Dictionary<string, object>() { { "localizedText", text } });
					Hide();
				}
			}
			else
			{
				var panel = UiMenuPanel.ShowPanel(WarningDialogPanelPrefabPath) as UiWarningDialogPanel;
				panel.Init(new Dictionary<string, object>() { { "text", "ui-you_need_save_to_travel" } });
				Hide();
			}
		}

		/// <summary>
		/// A slot of -1 means no save is active; the map then treats the player as on HarborIsland,
		/// whatever scene name is stored.
		/// </summary>
		private string GetCurrentScene()
		{
			var saveSlot = GameManager.SaveLoadManager.GetCurrentSaveSlot();
			var curScene = GameManager.SaveLoadManager.CurrentSceneName;
			if (saveSlot == -1)
			{
				curScene = "HarborIsland";
			}
			return curScene;
		}

		/// <summary>
		/// Saves to the current slot first, then clears the managers and panels behind the loader
		/// screen, sets the target scene and flags an autosave before loading that slot's progress
		/// for the island.
		/// </summary>
		void LoadIsland(string islandName)
		{
			// save current world
			var saveSlot = GameManager.SaveLoadManager.GetCurrentSaveSlot();
			GameManager.SaveLoadManager.SaveProgress(saveSlot, false);
			GameManager.ClearAllSubmanagers();
			GameManager.LoaderScreen.Show();
			UiMenuPanel.ClearAllPanels();
			GameManager.SaveLoadManager.CurrentSceneName = islandName;
			GameManager.SaveLoadManager.NeedAutoSave = true;
			GameManager.SaveLoadManager.LoadProgress(saveSlot, islandName);
		}

		/// <summary>
		/// Has a side effect: a true result means the price is already removed from the inventory.
		/// All entries of a table are checked before paying, so a partial match pays nothing; e.g.
		/// with 3 coffee packs it takes 2 and ignores the food, while with 1 coffee pack, 2 water
		/// and 2 meat it takes the water and meat.
		/// </summary>
		public bool CanTravel()
		{
			var canTravel = true;
			foreach (var kvp in _travelPriceAlt)
			{
				// Counts by item type, while PayTravelPrice matches stacks by item name.
				var itemAmount = GameManager.Player.Inventory.GetAmountResourceByType(kvp.Key.GetType());
				if (itemAmount < kvp.Value)
				{
					canTravel = false;
				}
			}

			if (canTravel)
			{
				PayTravelPrice(_travelPriceAlt);
				return true;
			}

			canTravel = true;
			foreach (var kvp in _travelPrice)
			{
				var itemAmount = GameManager.Player.Inventory.GetAmountResourceByType(kvp.Key.GetType());
				if (itemAmount < kvp.Value)
				{
					canTravel = false;
				}
			}

			if (canTravel)
			{
				PayTravelPrice(_travelPrice);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Takes the amount from as many stacks as it needs: the main slots with a matching name
		/// first, then the quick slots.
		/// </summary>
		void PayTravelPrice(Dictionary<ItemBase, int> price)
		{
			foreach (var kvp in price)
			{
				var needToWithdrawAmount = kvp.Value;
				foreach (var ih in GameManager.Player.Inventory.Slots)
				{
					if (ih != null && ih.Item.Name == kvp.Key.Name)
					{
						// Takes at most what the stack holds: needing 2 from a stack of 1 takes 1
						// here and the remaining 1 from the next matching stack.
						var withdrawAmount = Mathf.Min(ih.Amount, needToWithdrawAmount);
						ih.ChangeAmount(-withdrawAmount);
						needToWithdrawAmount -= withdrawAmount;
					}
				}

				// Quick slots are searched only for what the main slots could not cover.
				if (needToWithdrawAmount != 0)
				{
					foreach (var ih in GameManager.Player.Inventory.QuickSlots)
					{
						if (ih != null && ih.Item.Name == kvp.Key.Name)
						{
							var withdrawAmount = Mathf.Min(ih.Amount, needToWithdrawAmount);
							ih.ChangeAmount(-withdrawAmount);
							needToWithdrawAmount -= withdrawAmount;
						}
					}
				}
			}
		}

		void OnCloseClicked(UnityEngine.GameObject go)
		{
			// Releases the player's current usable object before hiding.
			GameManager.Player.CurrentUsableObject = null;
			Hide();
		}
		#endregion
	}
}
