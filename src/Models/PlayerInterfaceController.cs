/*
 * Builds and owns the player's HUD and panels. Init stores the player and game manager, and
 * SetupInterface then creates the main HUD, finds the quickslot panel inside it, and opens six
 * panels through DisplayManager.ShowView. Each of the six is initialised and hidden at once, so it
 * starts closed. Other code reaches the panels through the read-only properties. OnDestroy
 * destroys the GameObject of every panel that was created.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.UI.CarUi;
using Assets.Scripts.UI.Farming;
using Assets.Scripts.UI.HUD;
using Assets.Scripts.UI.InventoryControllers;
using Assets.Scripts.UI.Menu;
using UnityEngine;

namespace Assets.Scripts.Models
{
    public class PlayerInterfaceController : MonoBehaviour
    {
        private GameManager _gameManager;
        private PlayerViewController _player;

        public EquipmentPanel EquipmentPanel { get; private set; }
        public InventoryPanel InventoryPanel { get; private set; }
        public InventoryPanel InventoryBoxPanel { get; private set; }
        public GardenBedPanel GardenBedPanel { get; private set; }
        public CarConditionPanel CarConditionPanel { get; private set; }
        public QuickslotsPanel QuickslotsPanel { get; private set; }
        public PlayerMainHUD MainHud { get; private set; }
        public UiCharacterStatsPanel StatsPanel { get; private set; }

        public void Init(PlayerViewController player)
        {
            _player = player;
            _gameManager = player.GameManager;
            SetupInterface();
        }

        private void SetupInterface()
        {
            // The HUD is added under the first registered UIRoot, so a UIRoot must exist in the
            // scene before Init runs.
            MainHud =
                _gameManager.ResourcesManager.AddChild(UIRoot.list[0].gameObject, GameResourcesPaths.MainHudPrefab)
                    .GetComponent<PlayerMainHUD>();
            MainHud.Init(_gameManager, _player);

            // The quickslot panel is found inside the HUD prefab rather than created on its own,
            // so MainHud must be set up first.
            QuickslotsPanel = MainHud.GetComponentInChildren<QuickslotsPanel>();
            QuickslotsPanel.Init(_gameManager);
            QuickslotsPanel.SetInventory(_player.Inventory);

            // ShowView creates and displays the view, and the as-cast yields null if the result is
            // not an InventoryPanel; Hide right after Init leaves the panel closed until something
            // shows it.
            InventoryPanel =
                _gameManager.DisplayManager.ShowView(GameResourcesPaths.InventoryPanelPrefab, null) as InventoryPanel;
            InventoryPanel.Init(_gameManager);
            InventoryPanel.SetInventory(_player.Inventory);
            InventoryPanel.Hide();

            InventoryBoxPanel =
                _gameManager.DisplayManager.ShowView(GameResourcesPaths.InventoryBoxPanelPrefab, null) as InventoryPanel;
            // Unlike InventoryPanel, the box panel is initialised here without any inventory.
            InventoryBoxPanel.Init(_gameManager);
            InventoryBoxPanel.Hide();

            EquipmentPanel =
                _gameManager.DisplayManager.ShowView(GameResourcesPaths.EquipmentPanelPrefab, null) as EquipmentPanel;
            EquipmentPanel.Init(_gameManager);
            EquipmentPanel.Hide();

            // The stats, garden bed and car condition prefabs are looked up by key in
            // GameResourcesPaths.Paths, while the earlier panels use dedicated path fields.
            StatsPanel =
                _gameManager.DisplayManager.ShowView(GameResourcesPaths.Paths["CharacterStatsPanel"], null) as UiCharacterStatsPanel;
            StatsPanel.Init(_gameManager);
            StatsPanel.Hide();

            GardenBedPanel =
                _gameManager.DisplayManager.ShowView(GameResourcesPaths.Paths["GardenBedPanel"], null) as GardenBedPanel;
            GardenBedPanel.Init(_gameManager);
            GardenBedPanel.Hide();

            CarConditionPanel =
                _gameManager.DisplayManager.ShowView(GameResourcesPaths.Paths["CarConditionPanel"], null) as CarConditionPanel;
            CarConditionPanel.Init(_gameManager);
            CarConditionPanel.Hide();
        }

        /// <summary>
        /// Each panel is null-checked, because SetupInterface may not have run or a cast may have
        /// produced null.
        /// </summary>
        private void OnDestroy()
        {
            if (InventoryPanel != null)
            {
                Destroy(InventoryPanel.gameObject);
            }
            if (InventoryBoxPanel != null)
            {
                Destroy(InventoryBoxPanel.gameObject);
            }
            if (QuickslotsPanel != null)
            {
                Destroy(QuickslotsPanel.gameObject);
            }
            if (MainHud != null)
            {
                Destroy(MainHud.gameObject);
            }
            if (EquipmentPanel != null)
            {
                Destroy(EquipmentPanel.gameObject);
            }
            if (StatsPanel != null)
            {
                Destroy(StatsPanel.gameObject);
            }
            if (GardenBedPanel != null)
            {
                Destroy(GardenBedPanel.gameObject);
            }
            if (CarConditionPanel != null)
            {
                Destroy(CarConditionPanel.gameObject);
            }
        }
    }
}
