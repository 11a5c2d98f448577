/*
 * Shows the car's fuel while the player has a car controller. Update polls each frame: it shows or
 * hides the root only on a change, and writes a "current/max" label and a fill ratio.
 */
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.UI.HUD
{
  public class UiCarGasWidget : MonoBehaviour
  {
    public GameObject RootObj;
    public UILabel GasAmountLabel;
    public UISprite IconSprite;
    public UISprite FilledSprite;

    private PlayerViewController _playerViewController;

    public void Init(PlayerViewController playerVc)
    {
      _playerViewController = playerVc;
      RootObj.SetActive(false);
    }

    private void Update()
    {
      if (_playerViewController != null && _playerViewController.CarController != null)
      {
        if (RootObj.activeSelf == false)
        {
          RootObj.SetActive(true);

        }
        // At zero or below, the label and fill are forced to 0 so no negative ratio is drawn. For
        // example, GasLevel 12.4 with max 40 shows "12/40" and a fill of 0.31.
        if (_playerViewController.CarController.GasLevel > 0)
        {
          GasAmountLabel.text = _playerViewController.CarController.GasLevel.ToString("F0") + "/" + _playerViewController.CarController.MaxGasLevel.ToString("F0");
          FilledSprite.fillAmount = _playerViewController.CarController.GasLevel / _playerViewController.CarController.MaxGasLevel;
        }
        else
        {
          GasAmountLabel.text = 0 + "/" + _playerViewController.CarController.MaxGasLevel.ToString();
          FilledSprite.fillAmount = 0;
        }
      }
      else
      {
        if (RootObj.activeSelf == true)
        {
          RootObj.SetActive(false);
        }
      }
    }

    public void SetWidgetActive(bool active)
    {

      RootObj.SetActive(active);
    }

    void OnDestroy()
    {
    }

  }
}
