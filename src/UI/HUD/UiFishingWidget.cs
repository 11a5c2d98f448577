/*
 * Fishing indicator: the caller feeds a position, and the marker moves and shifts colour by its
 * distance from the centre. The widget never shows itself, and Update hides it while the player is
 * under water.
 */
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.UI.HUD
{
  public class UiFishingWidget : MonoBehaviour
  {
    public GameObject RootObj;
    public UILabel DescrLabel;
    public UISprite PosSprite;

    public Color AcceptColor;
    public Color WrongColor;

    private Transform _spriteTransform;
    private PlayerViewController _playerViewController;

    public void Init(PlayerViewController playerVc)
    {
      _playerViewController = playerVc;
      RootObj.SetActive(false);
      _spriteTransform = PosSprite.gameObject.transform;
    }

    /// <summary>
    /// Clamps to -1..1 and moves the marker up to 140 units along local x. The colour runs from
    /// AcceptColor at 0 to WrongColor at ±1. For example, 0.5 gives x = 70 and a half blend; 2 is
    /// clamped to 1, giving x = 140.
    /// </summary>
    public void SetSpritePos(float pos)
    {
      //pos = -1..1

      if (pos < -1f) pos = -1f;
      if (pos > 1f) pos = 1f;

      _spriteTransform.localPosition = new Vector3(pos * 140f, 0f, 0f);
      PosSprite.color = Color.Lerp(AcceptColor, WrongColor, Mathf.Abs(pos));
    }

    private void Update()
    {
      if (_playerViewController.IsUnderWater && RootObj.activeSelf)
      {
        SetWidgetActive(false);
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
