/*
 * On-screen steering and pedal buttons for driving. Init subscribes the four buttons to onPress,
 * which reports both press and release: a press sets a modifier on the player's car controller and
 * a release sets it back to 0. Update shows the root while the player has a car controller and
 * hides it otherwise, calling SetActive only on a change.
 */
using UnityEngine;
using Assets.Scripts.Models;
using Assets.Scripts.Models.PlayerStats;

namespace Assets.Scripts.UI.HUD
{
  public class UiCarControlWidget : MonoBehaviour
  {

    public GameObject RootObj;
    public GameObject LeftTurnButton;
    public GameObject RightTurnButton;
    public GameObject AccelButton;
    public GameObject BrakeButton;

    private PlayerViewController _playerViewController;

    public void Init(PlayerViewController playerVc)
    {
      _playerViewController = playerVc;
      RootObj.SetActive(false);
      UIEventListener.Get(LeftTurnButton).onPress += OnLeftTurnPressed;
      UIEventListener.Get(RightTurnButton).onPress += OnRightTurnPressed;
      UIEventListener.Get(AccelButton).onPress += OnCarAccelPressed;
      UIEventListener.Get(BrakeButton).onPress += OnCarBrakePressed;
    }

    private void Update()
    {

      // SetActive is called only when the state actually changes, not every frame.
      if (_playerViewController != null && _playerViewController.CarController != null && _playerViewController)
      {
        if (RootObj.activeSelf == false)
        {
          RootObj.SetActive(true);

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

    /// <summary>
    /// Left and right share SteeringModifier, so releasing either one sets it to 0. For example,
    /// hold left, press right, then release right, and steering is 0 while left is still held.
    /// </summary>
    void OnLeftTurnPressed(GameObject go, bool pressed)
    {
      if (pressed)
      {
        _playerViewController.CarController.SteeringModifier = -0.1f;
      }
      else
      {
        _playerViewController.CarController.SteeringModifier = 0f;
      }
    }

    void OnRightTurnPressed(GameObject go, bool pressed)
    {
      if (pressed)
      {
        _playerViewController.CarController.SteeringModifier = 0.1f;
      }
      else
      {
        _playerViewController.CarController.SteeringModifier = 0f;
      }
    }

    void OnCarAccelPressed(GameObject go, bool pressed)
    {
      // With no gas, or when CanDrive is false, a press is ignored; a release always lets go.
      if (pressed && (_playerViewController.CarController.GasLevel <= 0f || !_playerViewController.CarController.CanDrive()))
      {
        //Дефолтик на всякий случай
        return;
      }
      // Forward is +1. A release reaches this point even with no gas, so the car always stops
      // accelerating.
      if (pressed)
      {
        _playerViewController.CarController.AccelModifier = 1f;
      }
      else
      {
        _playerViewController.CarController.AccelModifier = 0f;
      }
    }

    /// <summary>
    /// Same gas and CanDrive guard as the accelerator, but it sets AccelModifier to -1. Brake and
    /// accelerator share that field, so releasing either sets it to 0.
    /// </summary>
    void OnCarBrakePressed(GameObject go, bool pressed)
    {
      if (pressed && (_playerViewController.CarController.GasLevel <= 0f || !_playerViewController.CarController.CanDrive()))
      {
        //Дефолтик на всякий случай
        return;
      }
      if (pressed)
      {
        _playerViewController.CarController.AccelModifier = -1f;
      }
      else
      {
        _playerViewController.CarController.AccelModifier = 0f;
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
