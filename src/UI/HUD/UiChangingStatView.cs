/*
 * One stat bar. Init stores the stat and caches the max as text. Update then redraws the current
 * value and fill each frame, while the max text changes only through FullUpdate.
 */
using Assets.Scripts.Models.PlayerStats;
using UnityEngine;

namespace Assets.Scripts.UI.HUD
{
  public class UiChangingStatView : MonoBehaviour
  {
    public UISprite FillSprite;
    public UILabel CurrentLevelLabel;

    private PlayerStatChanging _stat;
    private string _maxStatLevel;
    private bool _initialized;

    public void Init(PlayerStatChanging changingStat)
    {
      _stat = changingStat;
      _maxStatLevel = _stat.MaxValue.ToString("0");

      _initialized = true;
    }

    private void Update()
    {
      if (_initialized == true)
      {
        CurrentLevelLabel.text = _stat.CurrentValue.ToString("0") + "/" + _maxStatLevel;
        FillSprite.fillAmount = _stat.CurrentValue / _stat.MaxValue;
      }
    }

    /// <summary>
    /// Re-reads the max as well, for when MaxValue changes. It needs Init to have set _stat. For
    /// example, 37.6 of 100 shows "38/100" and a fill of 0.376.
    /// </summary>
    public void FullUpdate()
    {
      _maxStatLevel = _stat.MaxValue.ToString("0");
      CurrentLevelLabel.text = _stat.CurrentValue.ToString("0") + "/" + _maxStatLevel;
      FillSprite.fillAmount = _stat.CurrentValue / _stat.MaxValue;
    }
  }
}
