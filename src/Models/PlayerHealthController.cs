/*
 * Applies damage to the player's health after an armour reduction, and plays a hurt sound with a
 * fading blood overlay. MakeDamage subtracts the damage-resistance points of the boots, vest, hat
 * and pants from 100 to get the percentage of damage taken, then triggers death when health is
 * clamped at its minimum. Every hit restarts the feedback coroutine. The BloodAnimationPlayed flag
 * and the stored coroutine handle let a new hit, or StopDamageEffect, cut a running animation
 * short. Init must run before MakeDamage.
 */
using System.Collections;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Items.ItemEffects;
using UnityEngine;

namespace Assets.Scripts.Models
{
    public class PlayerHealthController : MonoBehaviour
    {
        private PlayerViewController _player;
        private Inventory _inventory;
        public bool BloodAnimationPlayed { get; set; }
        private Coroutine _bloodAnimationCoroutine;

        public void Init(PlayerViewController player)
        {
            _player = player;
            _inventory = player.Inventory;
        }

        public void MakeDamage(float damage)
        {
            // Resistance is the percentage of damage taken: boots with 10 points and a vest with
            // 25 leave 65, so 20 damage removes 20 × 65 × 0.01 = 13 health.
            float damageResistance = 100f;
            if (_inventory.BootsSlot != null && _inventory.BootsSlot.Item != null &&
                _inventory.BootsSlot.Item.ItemEffect is ItemEffectDamageResistance)
            {
                damageResistance -= _inventory.BootsSlot.Item.ItemEffect.EffectPoints;
            }
            if (_inventory.VestSlot != null && _inventory.VestSlot.Item != null &&
                _inventory.VestSlot.Item.ItemEffect is ItemEffectDamageResistance)
            {
                damageResistance -= _inventory.VestSlot.Item.ItemEffect.EffectPoints;
            }
            if (_inventory.HatSlot != null && _inventory.HatSlot.Item != null &&
                _inventory.HatSlot.Item.ItemEffect is ItemEffectDamageResistance)
            {
                damageResistance -= _inventory.HatSlot.Item.ItemEffect.EffectPoints;
            }
            if (_inventory.PantsSlot != null && _inventory.PantsSlot.Item != null &&
                _inventory.PantsSlot.Item.ItemEffect is ItemEffectDamageResistance)
            {
                damageResistance -= _inventory.PantsSlot.Item.ItemEffect.EffectPoints;
            }

            // UpdateStat returns -1 only when health went below its minimum and was clamped, which
            // is the death signal.
            int zeroPointReachRes = _player.PlayerStatsManager.Health.UpdateStat(-damage * damageResistance * 0.01f);
            ShowDamageEffect();
            // The IsDead check keeps a player who is hit again after dying from going through
            // ProcessDeath a second time.
            if (zeroPointReachRes == -1 && !_player.IsDead)
            {
                _player.ProcessDeath();
            }
        }


        private void ShowDamageEffect()
        {
            // A stopped coroutine leaves the sprite at whatever alpha and active state it had
            // reached; the new run resets alpha to 0 before fading in.
            if (BloodAnimationPlayed && _bloodAnimationCoroutine != null)
            {
                BloodAnimationPlayed = false;
                StopCoroutine(_bloodAnimationCoroutine);
            }
            _bloodAnimationCoroutine = StartCoroutine(ShowDamageEffectAnimation());
        }

        public void StopDamageEffect()
        {
            if (BloodAnimationPlayed && _bloodAnimationCoroutine != null)
            {
                BloodAnimationPlayed = false;
                StopCoroutine(_bloodAnimationCoroutine);
            }
        }

        /// <summary>
        /// Fades the blood sprite in over 0.2 s and out over 0.4 s, then hides it. With no sprite,
        /// it plays only the sound and clears the flag at once.
        /// </summary>
        private IEnumerator ShowDamageEffectAnimation()
        {
            BloodAnimationPlayed = true;

            _player.GameManager.SoundManager.PlaySound("player_hurt", null);

            UISprite blood = _player.Interface.MainHud.BloodEffectSprite;
            if (blood != null)
            {
                if (!blood.gameObject.activeSelf)
                {
                    blood.gameObject.SetActive(true);
                }
                blood.alpha = 0;
                TweenAlpha.Begin(blood.gameObject, 0.2f, 1);

                yield return new WaitForSeconds(0.2f);

                TweenAlpha.Begin(blood.gameObject, 0.4f, 0);

                yield return new WaitForSeconds(0.4f);
                _player.Interface.MainHud.BloodEffectSprite.gameObject.SetActive(false);
            }
            BloodAnimationPlayed = false;
        }
    }
}
