/*
 * Equipment view with four body slots and a drop place. Init sets the layout flags, then sets up
 * each slot with the player's inventory, a name and a type, and draws it; UpdateView redraws all
 * four. While the player is dead and the panel is showing, Update marks it not showing and
 * destroys its game object.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;
using Assets.Scripts.Models.PlayerStats;

namespace Assets.Scripts.UI.InventoryControllers
{
  public class EquipmentPanel : UIView
  {

    public DropPlaceController DropPlace;

    public EquipmentSlotController HatSlot;
    public EquipmentSlotController VestSlot;
    public EquipmentSlotController PantsSlot;
    public EquipmentSlotController BootsSlot;

    public override void Init(GameManager gameManager)
    {
      base.Init(gameManager);

      // Layout flags on the UIView base, set after base.Init.
      CenterSideSingle = false;
      LeftSideSingle = true;
      Hideable = true;

      DropPlace.Init(gameManager);

      // Each slot is given its name and type after Init and drawn last, so UpdateView sees the
      // final type.
      HatSlot.Init(gameManager, gameManager.Player.Inventory, this);
      HatSlot.SlotName = "Helmet";
      HatSlot.SlotType = EquipmentSlotType.Head;
      HatSlot.UpdateView();

      VestSlot.Init(gameManager, gameManager.Player.Inventory, this);
      VestSlot.SlotName = "Vest";
      VestSlot.SlotType = EquipmentSlotType.Vest;
      VestSlot.UpdateView();

      PantsSlot.Init(gameManager, gameManager.Player.Inventory, this);
      PantsSlot.SlotName = "Pants";
      PantsSlot.SlotType = EquipmentSlotType.Pants;
      PantsSlot.UpdateView();

      BootsSlot.Init(gameManager, gameManager.Player.Inventory, this);
      BootsSlot.SlotName = "Boots";
      BootsSlot.SlotType = EquipmentSlotType.Boots;
      BootsSlot.UpdateView();
    }

    public void UpdateView()
    {
      HatSlot.UpdateView();
      VestSlot.UpdateView();
      PantsSlot.UpdateView();
      BootsSlot.UpdateView();
    }

    void Update()
    {
      // Reads the base GameManager, so Update needs Init to have run. Once destroyed, the panel is
      // gone for good rather than hidden.
      if (GameManager.Player.IsDead && IsShowing == true)
      {
        IsShowing = false;
        Destroy(gameObject);
      }
    }
  }
}
