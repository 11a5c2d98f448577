using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// On the pistol and rifle in-hand models. Plays the hands' shot and reload animations. The
    /// shot itself (sound, ray, one round spent) is PlayerAttackController's, and the rounds are
    /// moved into the magazine by PlayerViewController.ReloadActionFinished when the reload clip
    /// fires its OnReloadFinished event.
    /// </summary>
    public class GunController : MonoBehaviour
    {
        /// <summary>
        /// Pistol shot: the hands play "ShotSingle".
        /// </summary>
        public void Attack(PlayerViewController pvc)
        {
            pvc.PlayerAttackController.SetHandsWithPistolAnimation("ShotSingle");
        }

        /// <summary>
        /// Rifle shot: one round per attack, so the hands play "ShotSingle".
        /// </summary>
        public void RifleAttack(PlayerViewController pvc)
        {
            pvc.PlayerAttackController.SetHandsWithRifleAnimation("ShotSingle");
        }

        /// <summary>
        /// Starts the pistol reload only when the magazine has room and the inventory holds
        /// rounds for it.
        /// </summary>
        public void GunReload(PlayerViewController pvc)
        {
            if (HasRoundsToLoad(pvc))
            {
                pvc.PlayerAttackController.SetHandsWithPistolAnimation("Reload");
            }
        }

        /// <summary>
        /// Same check as GunReload, with the rifle's reload sound.
        /// </summary>
        public void RifleReload(PlayerViewController pvc)
        {
            if (HasRoundsToLoad(pvc))
            {
                pvc.PlayerAttackController.SetHandsWithRifleAnimation("Reload");
                pvc.GameManager.SoundManager.PlaySound("rifle_reload");
            }
        }

        /// <summary>
        /// The weapon is the one in the active quickslot, as in ReloadActionFinished. For example,
        /// 12 of 30 loaded with 5 rounds in the inventory is true; 30 of 30, or no rounds, is false.
        /// </summary>
        private bool HasRoundsToLoad(PlayerViewController pvc)
        {
            var slot = pvc.Interface.QuickslotsPanel.ActiveSlot;
            if (slot == null || slot.Item == null)
            {
                return false;
            }
            var weapon = slot.Item.Item as WeaponItem;
            if (weapon == null || slot.Item.AmmoAmount >= weapon.MaxAmmo)
            {
                return false;
            }
            return pvc.Inventory.GetAmountResource(weapon.AmmoItem) > 0;
        }
    }
}
