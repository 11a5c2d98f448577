/*
 * Shows the oxygen bar only while oxygen is below 100, polling every frame. _enabled mirrors the
 * root's active state so that SetActive is called only on a change.
 */
using Assets.Scripts.Models;
using Assets.Scripts.Models.PlayerStats;
using UnityEngine;

namespace Assets.Scripts.UI.HUD
{
  public class UiOxygenLevelView : MonoBehaviour
  {
    public GameObject RootObj;
    public UILabel O2LevelLabel;
    public UISprite StateSprite;

    private PlayerViewController _playerViewController;
    private bool _enabled;

    public void Init(PlayerViewController playerVC)
    {
      _playerViewController = playerVC;
      _enabled = false;
      RootObj.SetActive(false);
    }

    private void Update()
    {
      if (_playerViewController)
      {
        PlayerStatChanging o2Level = _playerViewController.PlayerStatsManager.O2Level;
        // The threshold is the literal 100, not MaxValue. For example, 42.3 of 100 shows "42 /
        // 100" and a fill of 0.423; at 100 or more the bar hides.
        if (o2Level.CurrentValue < 100)
        {
          if (!_enabled)
          {
            _enabled = true;
            RootObj.SetActive(true);
          }
          O2LevelLabel.text = o2Level.CurrentValue.ToString("0") + " / " + o2Level.MaxValue.ToString("0");

          StateSprite.fillAmount = o2Level.CurrentValue / o2Level.MaxValue;
        }
        else
        {
          if (_enabled)
          {
            _enabled = false;
            RootObj.SetActive(false);
          }
        }
      }
    }
  }
}
