/*
 * Wires the in-game HUD to one player. Init receives the game manager and the player view
 * controller, creates the options and craft views through the display manager, starts the child
 * widgets and stat bars, and subscribes each button to a handler here or on the player model. Most
 * handlers toggle panels or buttons. Car mode swaps the on-foot controls for car controls, and the
 * reload button with the ammo widget shows only while the active quick slot holds a pistol or
 * rifle. Update does nothing until Init has run; it then polls for a nearby world item to show the
 * pick-up button, and the C key toggles the craft panel.
 */
using UnityEngine;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.PlayerStats;
using Assets.Scripts.UI.Menu;
using System;
using Assets.Scripts.Multiplayer;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.CraftResources;
using Assets.Scripts.UI.Craft;

namespace Assets.Scripts.UI.HUD
{
  /// <summary>
  /// Implements MPLobbyListener; SetLobbyStatusMessage and HideLobby have empty bodies here.
  /// </summary>
  public class PlayerMainHUD : MonoBehaviour, MPLobbyListener
  {
    public UiOxygenLevelView OxygenLevelView;
    public UiAmmoWidget AmmoWidget;
    public UiChangingStatView HealthView;
    public UiChangingStatView HungerView;
    public UiChangingStatView ThirstView;
    public UiChangingStatView SleepView;
    public UiCarGasWidget GasCarWidget;
    public UiCarControlWidget CarControlWidget;
    public UiFishingWidget FishingWidget;

    public GameObject StatsPanel;
    public GameObject TopPanel;
    public GameObject QuickSlotsPanelGo;
    public GameObject Crosshair;

    public UILabel InteractionLabel;
    public UISprite BloodEffectSprite;

    public InfoLogTextController InfoLog;

    public GameObject InventoryButton;
    public ButtonController UseButton;
    public GameObject LeaveCarButton;
    public GameObject CarLightsButton;

    public GameObject AttackButton;
    public GameObject ReloadButton;
    public GameObject JumpButton;

    public GameObject EquipmentButton;
    public GameObject ShowStatsButton;
    public GameObject CraftButton;
    public GameObject SprintButton;
    public GameObject StatsButton;
    public GameObject MultiplayerButton;
    public GameObject MinusButton;
    public GameObject PlusButton;
    public GameObject FixPlaceHeightButton;
    public GameObject AutoAimButton;
    public GameObject GetItemFromGroundButton;

    public GameObject MultiplayerViewPrefab;

    public GameObject OptionsButton;
    public GameObject OptionsViewPrefab;
    public GameObject OptionsPlacer;

    public GameObject CraftPanelPlacer;
    public GameObject CraftPanelPrefab;
    public CraftController CraftController;
    public CraftPanel CraftPanel { get; set; }

    /// <summary>
    /// Set in Init; every handler below reads _model and _gameManager, so none of them works before
    /// Init.
    /// </summary>
    private Animator _animator;
    private PlayerViewController _model;
    /// <summary>
    /// Gates Update: it stays false until Init has finished its setup.
    /// </summary>
    private bool _initialized;
    /// <summary>
    /// Only a flag flipped by Show, Hide and ToggleView; nothing in this class changes visuals from
    /// it.
    /// </summary>
    private bool _isShowing;
    private GameManager _gameManager;

    /// <summary>
    /// Filled in Init and used as the auto-aim button background colour for the on and off states.
    /// </summary>
    private Color _aimActive;
    private Color _aimInactive;

    #region Getters/Setters

    public UiIngameMultiplayerView MultiplayerPanel { get; set; }

    public UiIngameOptionsView OptionsView { get; set; }

    #endregion

    /// <summary>
    /// Each part needs _model and _gameManager, so those two are stored first. Every handler is
    /// added with +=, so a second call to Init adds each handler a second time.
    /// </summary>
    public void Init(GameManager gameManager, PlayerViewController character)
    {
      _model = character;
      _gameManager = gameManager;

      _animator = GetComponent<Animator>();
      InitCraftPanel();
      CraftController.Init(_gameManager);

      //Изначально скрываем панель настроек
      OptionsView = _gameManager.DisplayManager.ShowView(OptionsViewPrefab, OptionsPlacer) as UiIngameOptionsView;
      OptionsView.Init(_gameManager);
      OptionsView.Hide();

      Hide();
      _initialized = true;

      OxygenLevelView.Init(_model);
      AmmoWidget.Init(_model);

      // Car UI
      UIEventListener.Get(LeaveCarButton).onClick += LeaveCarButtonClicked;
      UIEventListener.Get(CarLightsButton).onClick += CarLightsButtonClicked;

      //Кнопки
      UIEventListener.Get(InventoryButton).onClick += InventoryButtonClicked;
      // Use and Sprint subscribe to onPress, which reports both press and release; the other
      // buttons react to clicks only.
      UIEventListener.Get(UseButton.gameObject).onPress += _model.UseButtonPressed;
      UIEventListener.Get(AttackButton).onClick += _model.AttackButtonClicked;
      UIEventListener.Get(ReloadButton).onClick += _model.ReloadButtonClicked;
      UIEventListener.Get(JumpButton).onClick += _model.JumpButtonClicked;
      UIEventListener.Get(EquipmentButton).onClick += _model.EquipmentButtonClicked;
      UIEventListener.Get(ShowStatsButton).onClick += _model.StatsPanelButtonClicked;
      UIEventListener.Get(StatsButton).onClick += _model.StatsButtonClicked;
      UIEventListener.Get(SprintButton).onPress += _model.SprintButtonPressed;
      UIEventListener.Get(OptionsButton).onClick += OptionsButtonPressed;
      UIEventListener.Get(CraftButton).onClick += CraftButtonClicked;
      UIEventListener.Get(AutoAimButton).onClick += AutoAimButtonClicked;
      UIEventListener.Get(GetItemFromGroundButton).onClick += GetItemFromGroundButtonClicked;
      UIEventListener.Get(PlusButton).onClick += PlusButtonClicked;
      UIEventListener.Get(MinusButton).onClick += MinusButtonClicked;
      UIEventListener.Get(FixPlaceHeightButton).onClick += FixHeightClicked;
      UIEventListener.Get(MultiplayerButton).onClick += MultiplayerButtonClicked;

      // Removed again in OnDestroy; each slot click makes the reload button re-check the active
      // slot.
      _gameManager.Player.OnSlotClickedAction += OnSlotClicked;

      //Статы
      HealthView.Init(_model.PlayerStatsManager.Health);
      HungerView.Init(_model.PlayerStatsManager.Hunger);
      ThirstView.Init(_model.PlayerStatsManager.Thirst);
      SleepView.Init(_model.PlayerStatsManager.Energy);

      GasCarWidget.Init(_model);
      GasCarWidget.gameObject.SetActive(false);

      CarControlWidget.Init(_model);
      FishingWidget.Init(_model);

      // Both colours have alpha 100/255, about 0.39. The inactive colour is (71, 209, 255)/255 and
      // the active one is (255, 40, 40)/255.
      _aimInactive = new Color(71f / 255, 209f / 255, 1, 100f / 255);
      _aimActive = new Color(1, 40f / 255, 40f / 255, 100f / 255);
      // Paints the button to match the mode the model already has, before any click.
      AutoAimButton.GetComponent<ButtonController>().BackgroundSprite.color = _model.AutoAimMode ? _aimActive : _aimInactive;
    }

    /// <summary>
    /// Creates the craft view, passes it first the game manager and then the player model, and
    /// hides it. Init calls this after storing both fields.
    /// </summary>
    private void InitCraftPanel()
    {
      CraftPanel = _gameManager.DisplayManager.ShowView(CraftPanelPrefab, CraftPanelPlacer) as CraftPanel;
      CraftPanel.Init(_gameManager);
      CraftPanel.Init(_model);
      CraftPanel.Hide();
    }

    /// <summary>
    /// Plain toggle driven by the view's own IsShowing state.
    /// </summary>
    public void OptionsButtonPressed(GameObject go)
    {
      if (OptionsView.IsShowing)
      {
        OptionsView.Hide();
      }
      else
      {
        OptionsView.Show();
      }
    }

    void CraftButtonClicked(GameObject go)
    {
      if (CraftPanel.IsShowing)
      {
        CraftPanel.Hide();
      }
      else
      {
        CraftPanel.Show();
      }
    }

    /// <summary>
    /// Opens or closes the inventory and equipment panels together, but reads the state from
    /// InventoryPanel alone. Opening hides auto-aim, sprint, use and the stats panel and refreshes
    /// the inventory contents. Closing shows those controls again.
    /// </summary>
    public void InventoryButtonClicked(GameObject go)
    {
      if (_model.Interface.InventoryPanel.IsShowing)
      {
        AutoAimButton.SetActive(true);
        SprintButton.SetActive(true);
        UseButton.gameObject.SetActive(true);
        StatsPanel.SetActive(true);

        _model.Interface.InventoryPanel.Hide();
        _model.Interface.EquipmentPanel.Hide();
        
      }
      else
      {
        AutoAimButton.SetActive(false);
        SprintButton.SetActive(false);
        UseButton.gameObject.SetActive(false);
        StatsPanel.SetActive(false);

        _model.Interface.InventoryPanel.Show();
        _model.Interface.InventoryPanel.Refresh();
        _model.Interface.EquipmentPanel.Show();
      }
    }

    /// <summary>
    /// Flips the model's mode first, then recolours the button from the new value.
    /// </summary>
    void AutoAimButtonClicked(GameObject go)
    {
      _model.AutoAimMode = !_model.AutoAimMode;
      AutoAimButton.GetComponent<ButtonController>().BackgroundSprite.color = _model.AutoAimMode ? _aimActive : _aimInactive;
    }

    /// <summary>
    /// Pick-up from the ground. If Inventory.Add returns false, nothing else happens and the item
    /// stays in the world. On success the switcher is triggered when the item is one, a log line is
    /// shown, and the world item is removed.
    /// </summary>
    void GetItemFromGroundButtonClicked(GameObject go)
    {
      if (_model.NearWorldItem != null)
      {
        ItemHolder nearestItem = _model.NearWorldItem.Get();
        if (_model.Inventory.Add(nearestItem))
        {

          // The as cast gives null for other item types, and the Unity object check then skips
          // ActivateCondition.
          WorldItemConditionSwitcher itemSwitcher = _model.NearWorldItem as WorldItemConditionSwitcher;
          if (itemSwitcher)
          {
            itemSwitcher.ActivateCondition();
          }

          // The amount and the localised item name are joined, for example "3 " plus the name, and
          // placed into the localised template.
          string message = String.Format(Localization.Get("item_added_to_inventory"),
            nearestItem.Amount + " " + Localization.Get(nearestItem.Item.LocalizedName));
          _model.Interface.MainHud.InfoLog.ShowText(message);
          _model.GameManager.WorldObjectsCreator.RemoveWorldItem(_model.NearWorldItem);
        }
      }

    }

    /// <summary>
    /// Creates the multiplayer view on the first click, with a null placer, and reuses it
    /// afterwards. Each click only shows it; it never hides it.
    /// </summary>
    void MultiplayerButtonClicked(GameObject go)
    {
      if (MultiplayerPanel == null)
      {
        MultiplayerPanel = _gameManager.DisplayManager.ShowView(MultiplayerViewPrefab, null) as UiIngameMultiplayerView;
        MultiplayerPanel.Init(_gameManager);
      }
      MultiplayerPanel.Show();
    }

    /// <summary>
    /// The bound is tested before adding, so the value can end up to 0.2 above 1. Starting from 0,
    /// five presses reach about 1.
    /// </summary>
    void PlusButtonClicked(GameObject go)
    {
      if (_model.ConstructionHeightMod < 1f)
      {
        _model.ConstructionHeightMod += 0.2f;
      }
    }

    /// <summary>
    /// Mirror of PlusButtonClicked: steps of 0.2, tested before subtracting, so it can end up to
    /// 0.2 below -1.
    /// </summary>
    void MinusButtonClicked(GameObject go)
    {
      if (_model.ConstructionHeightMod > -1f)
      {
        _model.ConstructionHeightMod -= 0.2f;
      }
    }

    /// <summary>
    /// Requires the current farming object to carry a FarmingPlacementController; there is no check
    /// for that component.
    /// </summary>
    void FixHeightClicked(GameObject go)
    {
      GameObject farmingObject = _model.CurrentFarmingObject;

      if (farmingObject != null)
      {
        _model.CurrentFarmingObject.GetComponent<FarmingPlacementController>().FixCurrentHeight();
      }
    }
    public void EnableConstructionHelpButtons(bool enableButtons)
    {
      PlusButton.SetActive(enableButtons);
      MinusButton.SetActive(enableButtons);
    }

    public void EnableFixHeightButton(bool enableButton)
    {
      FixPlaceHeightButton.SetActive(enableButton);
    }

    /// <summary>
    /// Show and Hide set only the flag that ToggleView reads.
    /// </summary>
    public void Show()
    {
      _isShowing = true;
    }

    public void Hide()
    {
      _isShowing = false;
    }

    public void ToggleView()
    {
      if (_isShowing)
      {
        Hide();
      }
      else
      {
        Show();
      }
    }

    /// <summary>
    /// The pick-up icon is set only when the button turns on. It is not refreshed while the button
    /// stays active.
    /// </summary>
    private void Update()
    {
      if (_initialized == false)
      {
        return;
      }

      if (_model != null)
      {
        if (_model.NearWorldItem != null)
        {
          if (GetItemFromGroundButton.activeSelf == false)
          {
            GetItemFromGroundButton.SetActive(true);
            ButtonController bController = GetItemFromGroundButton.GetComponent<ButtonController>();
            // Get() is called only to read the icon here; the pick-up handler calls it again when
            // the item is actually taken.
            ItemHolder nearItemHolder = _model.NearWorldItem.Get();
            bController.IconSprite.spriteName = nearItemHolder.Item.IconSprite;
          }

        }
        else
        {
          if (GetItemFromGroundButton.activeSelf == true)
          {
            GetItemFromGroundButton.SetActive(false);
          }
        }

      }

      // Passes null because CraftButtonClicked never uses its argument.
      if (Input.GetKeyDown(KeyCode.C))
      {
        CraftButtonClicked(null);
      }
    }

    /// <summary>
    /// Assumes Init ran: a null _model or _gameManager here throws.
    /// </summary>
    void OnDestroy()
    {
      _model.HealthController.StopDamageEffect();
      _gameManager.Player.OnSlotClickedAction -= OnSlotClicked;
    }

    public void SetLobbyStatusMessage(string message)
    {
    }

    public void HideLobby()
    {
    }

    /// <summary>
    /// The reload button goes through CheckReloadButton, so turning the right buttons on shows
    /// reload only for a pistol or rifle.
    /// </summary>
    public void SetActiveRightButtons(bool active)
    {
      OptionsButton.SetActive(active);
      AttackButton.SetActive(active);
      JumpButton.SetActive(active);
      CheckReloadButton(active);
    }

    /// <summary>
    /// true hides the on-foot controls and shows the fuel, leave, lights and driving widgets; false
    /// does the reverse. On entering, reload and ammo are hidden if reload was visible, and the
    /// lights icon is white while the headlight object is active and black otherwise.
    /// </summary>
    public void SwitchToCarControl(bool inCar)
    {
      TopPanel.SetActive(!inCar);
      AttackButton.SetActive(!inCar);
      JumpButton.SetActive(!inCar);
      SprintButton.SetActive(!inCar);
      UseButton.gameObject.SetActive(!inCar);
      QuickSlotsPanelGo.SetActive(!inCar);
      Crosshair.SetActive(!inCar);

      GasCarWidget.gameObject.SetActive(inCar);
      LeaveCarButton.SetActive(inCar);
      CarLightsButton.SetActive(inCar);
      CarControlWidget.gameObject.SetActive(inCar);
      if (inCar)
      {
        if (ReloadButton.activeSelf)
        {
          ReloadButton.SetActive(false);
          AmmoWidget.SetWidgetActive(false);
        }

        CarLightsButton.GetComponent<ButtonController>().IconSprite.color = _model.CarController.CarHeadlightGo.activeSelf
          ? Color.white
          : Color.black;
      }
    }

    /// <summary>
    /// Toggles the headlight first, then reads its new state to colour the icon.
    /// </summary>
    void CarLightsButtonClicked(GameObject go)
    {
      _model.CarController.SwitchHeadlight();
      CarLightsButton.GetComponent<ButtonController>().IconSprite.color = _model.CarController.CarHeadlightGo.activeSelf
          ? Color.white
          : Color.black;
    }

    /// <summary>
    /// Updates the model first, then the HUD layout for on-foot play.
    /// </summary>
    void LeaveCarButtonClicked(GameObject go)
    {
      _model.SetInCar(false);
      SwitchToCarControl(false);
    }

    void OnSlotClicked(ItemHolder itemHolder)
    {
      CheckReloadButton(true);
    }

    /// <summary>
    /// A false argument always hides both. A true argument shows them only when the whole chain up
    /// to QuickslotsPanel exists and the active slot holds a Pistol or Rifle. For example, a rifle
    /// in the slot shows both; an empty slot or a knife hides both.
    /// </summary>
    void CheckReloadButton(bool setActive)
    {
      if (setActive)
      {
        // Unity object checks: any missing link hides both and returns before ActiveSlot is read.
        if (!_gameManager
          || !_gameManager.Player
          || !_gameManager.Player.Interface
          || !_gameManager.Player.Interface.QuickslotsPanel)
        {
          ReloadButton.SetActive(false);
          AmmoWidget.SetWidgetActive(false);
          return;
        }
        var slot = _gameManager.Player.Interface.QuickslotsPanel.ActiveSlot;
        if (slot != null && slot.Item != null)
          if (slot.Item.Item.WeaponCategory == WeaponCategory.Pistol
            || slot.Item.Item.WeaponCategory == WeaponCategory.Rifle)
          {
            ReloadButton.SetActive(true);
            AmmoWidget.SetWidgetActive(true);
            return;
          }
        ReloadButton.SetActive(false);
        AmmoWidget.SetWidgetActive(false);
      }
      else
      {
        ReloadButton.SetActive(false);
        AmmoWidget.SetWidgetActive(false);
      }
    }
  }
}
