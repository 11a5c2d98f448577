using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Keyboard controls of PC mode, where FpsControlsNew reads no touches: W A S D or the arrows
    /// move, and keys reach the same player and HUD handlers as the on-screen buttons. Space
    /// (jump) is handled by PlayerViewController and C (craft) by PlayerMainHUD.
    /// </summary>
    public class KeyboardInputController : MonoBehaviour
    {
        private const KeyCode AttackKey = KeyCode.F;
        private const KeyCode UseKey = KeyCode.E;
        private const KeyCode ReloadKey = KeyCode.R;
        private const KeyCode InventoryKey = KeyCode.I;
        private const KeyCode EquipmentKey = KeyCode.O;
        private const KeyCode StatsKey = KeyCode.K;
        private const KeyCode SprintKey = KeyCode.LeftShift;

        /// <summary>
        /// Keys 1 to 9 select the quickslots in order, as far as the panel has slots.
        /// </summary>
        private const int MaxQuickSlotKeys = 9;

        /// <summary>
        /// Called by the player every frame while PC mode is on and the player is awake and alive.
        /// In a car the HUD hides the walking buttons, so only the panel keys work there.
        /// </summary>
        public void ProcessInput(PlayerViewController pvc)
        {
            if (!pvc.InCar)
            {
                ProcessMovement(pvc);
                ProcessActions(pvc);
                ProcessQuickSlots(pvc);
            }

            if (Input.GetKeyDown(InventoryKey))
            {
                // The HUD handler opens inventory and equipment together and hides the buttons
                // that the open panels cover, as the inventory button does.
                pvc.Interface.MainHud.InventoryButtonClicked(null);
            }
            if (Input.GetKeyDown(EquipmentKey))
            {
                pvc.EquipmentButtonClicked(null);
            }
            if (Input.GetKeyDown(StatsKey))
            {
                pvc.StatsPanelButtonClicked(null);
            }
        }

        /// <summary>
        /// Writes the move input that the left finger gives on touch screens: full deflection per
        /// axis, and a diagonal scaled back to length 1. While sprinting, FpsControlsNew forces
        /// forward input itself, so nothing is written.
        /// </summary>
        private void ProcessMovement(PlayerViewController pvc)
        {
            if (pvc.MoveController.RunMode)
            {
                return;
            }

            var input = Vector2.zero;
            if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
            {
                input.y += 1f;
            }
            if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
            {
                input.y -= 1f;
            }
            if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
            {
                input.x += 1f;
            }
            if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
            {
                input.x -= 1f;
            }
            if (input.sqrMagnitude > 1f)
            {
                input = input.normalized;
            }
            pvc.MoveController.LeftFingerInput = input;
        }

        /// <summary>
        /// Use and sprint follow the key's press and release, like their on-screen buttons, so
        /// holding the use key for a second grabs or drops a moveable object.
        /// </summary>
        private void ProcessActions(PlayerViewController pvc)
        {
            if (Input.GetKeyDown(AttackKey))
            {
                pvc.AttackButtonClicked(null);
            }

            if (Input.GetKeyDown(UseKey))
            {
                pvc.UseButtonPressed(null, true);
            }
            else if (Input.GetKeyUp(UseKey))
            {
                pvc.UseButtonPressed(null, false);
            }

            if (Input.GetKeyDown(ReloadKey) && IsFirearmInHand(pvc))
            {
                pvc.ReloadButtonClicked(null);
            }

            if (Input.GetKeyDown(SprintKey))
            {
                pvc.SprintButtonPressed(null, true);
            }
            else if (Input.GetKeyUp(SprintKey))
            {
                pvc.SprintButtonPressed(null, false);
            }
        }

        /// <summary>
        /// The key sends the slot the same OnClick message that a tap does.
        /// </summary>
        private void ProcessQuickSlots(PlayerViewController pvc)
        {
            var quickSlots = pvc.Interface.QuickslotsPanel.QuickSlots;
            for (int i = 0; i < quickSlots.Count && i < MaxQuickSlotKeys; i++)
            {
                if (Input.GetKeyDown(KeyCode.Alpha1 + i))
                {
                    quickSlots[i].SendMessage("OnClick");
                    return;
                }
            }
        }

        /// <summary>
        /// The reload handler reads the active item as a WeaponItem, and the HUD shows its button
        /// only for a pistol or a rifle.
        /// </summary>
        private bool IsFirearmInHand(PlayerViewController pvc)
        {
            var slot = pvc.Interface.QuickslotsPanel.ActiveSlot;
            if (slot == null || slot.Item == null)
            {
                return false;
            }
            var category = slot.Item.Item.WeaponCategory;
            return category == WeaponCategory.Pistol || category == WeaponCategory.Rifle;
        }
    }
}
