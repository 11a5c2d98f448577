/*
 * Shows the loaded and carried ammo for the current weapon. It is driven only by the attack
 * controller's OnAmmoChange event, which Init subscribes and OnDestroy removes.
 */
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.UI.HUD
{
  public class UiAmmoWidget : MonoBehaviour
  {
    public GameObject RootObj;
    public UILabel AmmoLabel;
    public UISprite IconSprite;
    public UISprite FilledSprite;

    private PlayerViewController _playerViewController;
    private int _inventoryAmmo;

    public void Init(PlayerViewController playerVc)
    {
      _playerViewController = playerVc;
      RootObj.SetActive(false);

      _playerViewController.PlayerAttackController.OnAmmoChange += OnAmmoChange;
    }

    /// <summary>
    /// A negative fullAmmo keeps the stored carried count. For example, after a carried count of 30
    /// was stored, (rifle, 5, -1) shows "5/30" and fills 5/MaxAmmo of the bar. A null weapon hides
    /// the widget.
    /// </summary>
    void OnAmmoChange(WeaponItem weaponItem, int ammo, int fullAmmo)
    {
      if (fullAmmo >= 0)
        _inventoryAmmo = fullAmmo;
      if (weaponItem != null)
      {
        IconSprite.spriteName = weaponItem.AmmoItem.IconSprite;
        AmmoLabel.text = ammo.ToString() + "/" + _inventoryAmmo.ToString();
        GameHelper.SetSpriteSizeByHeight(IconSprite, 100);
        FilledSprite.fillAmount = (float)ammo / (float)weaponItem.MaxAmmo;
        RootObj.SetActive(true);
      }
      else
      {
        RootObj.SetActive(false);
      }
    }

    public void SetWidgetActive(bool active)
    {
      RootObj.SetActive(active);
    }

    void OnDestroy()
    {
      _playerViewController.PlayerAttackController.OnAmmoChange -= OnAmmoChange;
    }

  }
}
