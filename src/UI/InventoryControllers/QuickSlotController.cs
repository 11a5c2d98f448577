/*
 * Binds one quick-slot widget to one index in the inventory's QuickSlots list and keeps the
 * widget's icon, labels, category badge and fill bar in step with the ItemHolder stored there.
 * Init must run first, because it stores the inventory, the owning panel, the index and the
 * starting icon height that every later call reads. UpdateView redraws from the panel's ActiveSlot
 * and the stored holder, empties a holder whose Amount reaches 0, and passes the item (or null) to
 * the player's slot callback. A click uses the item through the player, and drag and drop swap
 * holders with inventory slots, other quick slots or equipment slots.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Common;
using UnityEngine;

namespace Assets.Scripts.UI.InventoryControllers
{
    public class QuickSlotController : MonoBehaviour
    {
        public UILabel ItemNameLabel;
        public UILabel ItemAmountLabel;
        public UISprite ItemIcon;
        public UISprite CategoryIcon;
        public GameObject DurabilityObject;
        public UISprite DurabilityProgress;
        public string SlotName;

        /// <summary>
        /// Raised on each click that gets past the underwater check, before the item is used;
        /// QuickslotsPanel subscribes here to make this slot the active one.
        /// </summary>
        public System.Action<QuickSlotController> OnClickAction;
        /// <summary>
        /// Raised only after a successful swap or move, once both slots have been redrawn.
        /// </summary>
        public System.Action<QuickSlotController> OnDropAction;
        public System.Action<QuickSlotController> OnUpdateViewAction;

        private GameManager _gameManager;
        private GameObject _dragObject;
        private QuickslotsPanel _panel;
        /// <summary>
        /// Holds whether the panel's ActiveSlot was this slot at the last UpdateView. The empty
        /// branch of UpdateView reads it to decide whether to clear hand objects, and
        /// CheckSelectedState reads it to decide whether to release the selection.
        /// </summary>
        private bool _selected;

        /// <summary>
        /// Icon height captured in Init and applied again on each redraw, so every sprite is sized
        /// to the same height.
        /// </summary>
        private int _startSpriteHeight;

        public Inventory Inventory { get; private set; }

        /// <summary>
        /// Slot ID in inventory
        /// </summary>
        public int InventoryQuickSlotId { get; private set; }

        /// <summary>
        /// Reads and writes straight through to the shared inventory list, so every view of the
        /// same index sees the change. Each set clears _selected and calls CheckSelectedState,
        /// which releases the panel selection if it pointed here and then redraws.
        /// </summary>
        public ItemHolder Item
        {
            get
            {
                return Inventory.QuickSlots[InventoryQuickSlotId];
            }
            set
            {
                
                Inventory.QuickSlots[InventoryQuickSlotId] = value;
                
                _selected = false;
                CheckSelectedState();
            }
        }

        public void Init(GameManager gameManager, Inventory inventory, QuickslotsPanel panel, int quickslotsSlotId)
        {
            _gameManager = gameManager;
            InventoryQuickSlotId = quickslotsSlotId;
            Inventory = inventory;
            _panel = panel;
            // Read before any redraw has resized the icon.
            _startSpriteHeight = ItemIcon.height;
            DurabilityObject.SetActive(false);
        }

        public void UpdateView()
        {
            // Without a panel, the tint and _selected keep their previous values.
            if (_panel != null)
            {
                if (_panel.ActiveSlot == this)
                {
                    ItemIcon.color = Color.green;
                    _selected = true;
                }
                else
                {
                    ItemIcon.color = Color.white;
                    _selected = false;
                }
            }
            if (Item != null)
            {
                // The player's callback hears about the current item on every redraw, not only on
                // clicks.
                if (_gameManager.Player.OnSlotClickedAction != null)
                {
                    _gameManager.Player.OnSlotClickedAction(Item);
                }

                // A stack used down to 0 is emptied through the setter, which releases the panel
                // selection if it was here. The follow-up redraw takes the empty branch, and the
                // return keeps the stale holder from being drawn.
                if (Item.Amount == 0)
                {
                    Item = null;
                    UpdateView();
                    return;
                }

                ItemIcon.enabled = true;
                ItemIcon.spriteName = Item.Item.IconSprite;

                if (!string.IsNullOrEmpty(Item.Item.CategorySprite))
                {
                    CategoryIcon.gameObject.SetActive(true);
                    CategoryIcon.spriteName = Item.Item.CategorySprite;
                    // The category badge is scaled to a fixed height of 60.
                    GameHelper.SetSpriteSizeByHeight(CategoryIcon, 60);
                }
                else
                {
                    CategoryIcon.gameObject.SetActive(false);
                }

                ItemNameLabel.text = Localization.Get(Item.Item.LocalizedName);
                ItemAmountLabel.text = Item.Amount.ToString();
                GameHelper.SetSpriteSizeByHeight(ItemIcon, _startSpriteHeight);

                // Weapons and tools show the bar only when both maximum and current durability are
                // set, since -1 in either means no durability. Example: 30 of 120 gives a fill of
                // 0.25.
                if ((Item.Item.Category == ItemCategory.Weapon || Item.Item.Category == ItemCategory.Tool) && Item.Item.Durability != -1 && Item.Item.CurrentDurability != -1)
                {
                    DurabilityObject.SetActive(true);
                    DurabilityProgress.fillAmount = Item.Item.CurrentDurability / (float)Item.Item.Durability;
                }
                else if (DurabilityObject != null && Item.Item is FluidCanItem)
                {
                    FluidCanItem fluidCan = Item.Item as FluidCanItem;
                    DurabilityObject.SetActive(true);
                    DurabilityProgress.fillAmount = fluidCan.FluidAmount / fluidCan.MaxFluidAmount;
                }
                else if (DurabilityObject != null && Item.Item is MechItem)
                {
                    MechItem mech = Item.Item as MechItem;
                    DurabilityObject.SetActive(true);
                    // Condition is read as a percentage, so 75 fills the bar to 0.75.
                    DurabilityProgress.fillAmount = mech.Condition/100f;
                }
                else
                {
                    DurabilityObject.SetActive(false);
                }
            }
            else
            {
                ItemIcon.enabled = false;
                ItemNameLabel.text = string.Empty;
                ItemAmountLabel.text = string.Empty;

                DurabilityObject.SetActive(false);

                if (CategoryIcon.gameObject != null)
                {
                    CategoryIcon.gameObject.SetActive(false);
                }

                // Only a slot that was active at the start of this redraw removes the held objects
                // when it turns empty.
                if (_selected)
                {
                    ClearHandObjects();
                }

                // Passing null tells the player's callback that the slot is empty.
                if (_gameManager.Player.OnSlotClickedAction != null)
                {
                    _gameManager.Player.OnSlotClickedAction(null);
                }
            }
        }
        
        /// <summary>
        /// Spawns the inventory panel's draggable prefab as a child of this slot, at its origin
        /// with unit scale, and hands it the current holder. The object lives until OnDragEnd
        /// destroys it.
        /// </summary>
        private void InstantiateDragObject()
        {
            _dragObject = Instantiate(_gameManager.Player.Interface.InventoryPanel.DraggableItemPrefab);
            _dragObject.transform.parent = transform;
            _dragObject.transform.localPosition = Vector3.zero;
            _dragObject.transform.localScale = Vector3.one;
            InventoryDraggableItem draggableItem = _dragObject.GetComponent<InventoryDraggableItem>();
            draggableItem.Init(Item);
        }

        /// <summary>
        /// NGUI event message; nothing is spawned for an empty slot, and the other drag handlers
        /// return early in that case.
        /// </summary>
        private void OnDragStart()
        {
            if (Item == null)
                return;
            InstantiateDragObject();
        }

        private void OnDrag(Vector2 delta)
        {
            if (Item == null)
                return;
            Vector3 pos = _dragObject.transform.localPosition;
            // Drag deltas arrive in screen pixels. Multiplying by the UI root's
            // pixelSizeAdjustment turns them into the UI's local units, so the dragged icon
            // follows the pointer at any resolution.
            float pixelSizeAdjustment = _gameManager.DisplayManager.UIRoot.pixelSizeAdjustment;
            pos.x += delta.x * pixelSizeAdjustment;
            pos.y += delta.y * pixelSizeAdjustment;
            _dragObject.transform.localPosition = pos;
        }

        private void OnDragEnd()
        {
            if (Item == null)
                return;
            Destroy(_dragObject);
        }

        /// <summary>
        /// Runs on the slot under the pointer, with go being the dragged object. Only the first
        /// matching source kind is handled. Inventory and quick slots swap holders even when this
        /// slot is empty, while an equipment item only moves in when this slot is empty. A source
        /// with no item changes nothing.
        /// </summary>
        private void OnDrop(GameObject go)
        {
            InventorySlotController inventorySlot = go.GetComponent<InventorySlotController>();
            if (inventorySlot != null && inventorySlot.Item != null)
            {
                // This slot's holder is saved first, because each Item assignment writes straight
                // into its inventory list.
                ItemHolder tempItem = Item;
                Item = inventorySlot.Item;
                inventorySlot.Item = tempItem;

                _selected = false;
                CheckSelectedState();

                inventorySlot.UpdateView();
                UpdateView();

                if (OnDropAction != null)
                {
                    OnDropAction(this);
                }
                return;
            }
            QuickSlotController quickSlot = go.GetComponent<QuickSlotController>();
            if (quickSlot != null && quickSlot.Item != null)
            {
                ItemHolder tempItem = Item;
                Item = quickSlot.Item;
                quickSlot.Item = tempItem;

                _selected = false;
                CheckSelectedState();

                UpdateView();
                quickSlot.UpdateView();
                
                if (OnDropAction != null)
                {
                    OnDropAction(this);
                }

                return;
            }

            EquipmentSlotController equipmentSlot = go.GetComponent<EquipmentSlotController>();
            if (equipmentSlot != null && equipmentSlot.Item != null)
            {
                // An equipment item never replaces an occupied quick slot; such a drop is ignored.
                if (Item != null)
                    return;

                Item = equipmentSlot.Item;
                equipmentSlot.Item = null;

                _selected = false;
                CheckSelectedState();

                UpdateView();
                equipmentSlot.UpdateView();

                if (OnDropAction != null)
                {
                    OnDropAction(this);
                }
            }

            
        }

        /// <summary>
        /// Does nothing while _selected is true. Otherwise, if the panel still marks this slot as
        /// active, it clears that mark and the player's hand placers, then redraws.
        /// </summary>
        private void CheckSelectedState()
        {
            if (!_selected)
            {
                if (_panel.ActiveSlot == this) // Deactivate selected item
                {
                    _panel.ActiveSlot = null;
                    _gameManager.Player.ClearHandObjPlacers();
                }

                UpdateView();
            }
        }

        /// <summary>
        /// Underwater, an item that cannot be used there makes the click do nothing at all, so the
        /// slot does not become active either. An empty slot still raises OnClickAction and then
        /// clears hand objects.
        /// </summary>
        private void OnClick()
        {
            if (_gameManager.Player.IsUnderWater)
            {
                if (Item != null && Item.Item != null && !Item.Item.CanUseUnderwater)
                    return;
            }

            // Raised before use, so the panel marks this slot as active and redraws every slot
            // first.
            if (OnClickAction != null)
            {
                OnClickAction(this);
            }

            

            if (Item != null && Item.Item != null)
            {
                // If use brings Amount to 0, this redraw empties the slot, so Item can be null on
                // the next lines.
                _gameManager.Player.UseItem(Item);
                UpdateView();

                // A slot emptied by use records null for both values.
                _gameManager.Player.PrevSelectedItem = Item == null ? null : Item.Item;
                _gameManager.Player.PrevSelectedItemHolder = Item;
            }
            else
            {
               ClearHandObjects();
            }
        }

        /// <summary>
        /// Removes whatever the player holds. Each existing melee, rifle, pistol, ground-placement
        /// or farming object is destroyed and its hand rig hidden; the fishing rod is deactivated
        /// every time, and ammo listeners get a null weapon with 0 and 0.
        /// </summary>
        private void ClearHandObjects()
        {
            _gameManager.Player.PrevSelectedItemHolder = null;
            _gameManager.Player.PrevSelectedItem = null;

            if (_gameManager.Player.CurrentMeleeWeapon != null)
            {
                Destroy(_gameManager.Player.CurrentMeleeWeapon);
                _gameManager.Player.PlayerAttackController.HandsWithMelee.SetActive(false);
            }
                

            if (_gameManager.Player.CurrentRifleWeapon != null)
            {
                Destroy(_gameManager.Player.CurrentRifleWeapon);
                _gameManager.Player.PlayerAttackController.HandsWithRifle.SetActive(false);
            }
            

            if (_gameManager.Player.CurrentPistolWeapon != null)
            {
                Destroy(_gameManager.Player.CurrentPistolWeapon);
                _gameManager.Player.PlayerAttackController.HandsWithPistol.SetActive(false);
            }
                

            if (_gameManager.Player.CurrentGroundPlacementObject != null)
            {
                Destroy(_gameManager.Player.CurrentGroundPlacementObject);
                _gameManager.Player.PlayerAttackController.HandsWithMelee.SetActive(false);
            }
                

            if (_gameManager.Player.CurrentFarmingObject != null)
            {
                Destroy(_gameManager.Player.CurrentFarmingObject);
                // The farming object also hides the HUD's fix-height button.
                _gameManager.Player.Interface.MainHud.EnableFixHeightButton(false);
                _gameManager.Player.PlayerAttackController.HandsWithMelee.SetActive(false);
            }
                
            _gameManager.Player.PlayerAttackController.FishingRod.Activate(false);

            if (_gameManager.Player.PlayerAttackController.OnAmmoChange != null)
                _gameManager.Player.PlayerAttackController.OnAmmoChange(null, 0, 0);
        }
    }
}
