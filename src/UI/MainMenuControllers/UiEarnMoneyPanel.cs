/*
 * Menu panel that shows the player's caps and offers an ad in return for 30 more. Yes starts a
 * coroutine that waits for the ad helper to initialize and then for the placement to be ready;
 * each wait polls once a second for up to 15 seconds, and then the ad is shown through the Unity
 * Ads API. The result callback adds the reward and updates the label, or shows a warning dialog
 * when the ad was skipped or failed. Back stops any wait in progress and returns to the main menu.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.UI.MainMenuControllers
{
    public class UiEarnMoneyPanel : UiMenuPanel
    {
        /// <summary>
        /// Caps added for each ad watched to the end.
        /// </summary>
        private const int MoneyToWatch = 30;

        public UILabel MoneyAmountLabel;
        public UiMenuButton YesButton;
        public UiMenuButton BackButton;
        private bool _disablePause;
        private bool _earnPressed;

        /// <summary>
        /// Empty means the default placement; it is turned into null before the Advertisement
        /// calls.
        /// </summary>
        private string _zoneID = string.Empty;
        private float _startTime;
        /// <summary>
        /// Seconds each wait may last. With the one-second poll below, a wait checks about 15 times
        /// before it gives up.
        /// </summary>
        private float _timeout = 15.0f;
        private float _yieldTime = 1.0f;

        private void Start()
        {
            Init();
        }

        public override void Init(Dictionary<string, object> param = null)
        {
            base.Init(param);

            UIEventListener.Get(YesButton.gameObject).onClick = YesButtonClicked;
            UIEventListener.Get(BackButton.gameObject).onClick = BackButtonClicked;

            // With this false, the ad is shown with pause turned on.
            _disablePause = false;
            MoneyAmountLabel.text = PlayerCaps.GetCaps().ToString();
        }

        /// <summary>
        /// _earnPressed is set when a request starts and cleared when its wait ends. While it is
        /// set, a press shows the not-available dialog instead of a new request.
        /// </summary>
        private void YesButtonClicked(GameObject go)
        {
            if (!_earnPressed)
            {
                StartCoroutine(ShowAddCoroutine());
            }
            else
            {
                var d = ShowPanel(WarningDialogPanelPrefabPath) as UiWarningDialogPanel;
                d.Init(new Dictionary<string, object>()
                {
                    {"text", "ui-ads_not_available"}
                });
            }
            
        }

        private void BackButtonClicked(GameObject go)
        {
            // Stops a wait in progress so that no ad or warning appears after leaving the panel.
            StopAllCoroutines();

            ShowPanel(MainMenuPrefabPath);
            Hide();
        }

        private IEnumerator ShowAddCoroutine()
        {
            _earnPressed = true;
            var zoneName = string.IsNullOrEmpty(_zoneID) ? "the default ad placement zone" : _zoneID;
            // Timer for the first wait; it is reset before the second one.
            _startTime = Time.time;

            while (!UnityAdsHelper.isInitialized)
            {
                if (Time.time - _startTime > _timeout)
                {
                    Debug.LogWarning("Unity Ads failed to initialize in a timely manner. Ad will not be shown on load.");

                    var errorWindow = ShowPanel(WarningDialogPanelPrefabPath) as UiWarningDialogPanel;

                    errorWindow.Init(param: new Dictionary<string, object>
                    {
                        {"text", "ui-ads_not_available"}
                    });

                    _earnPressed = false;
                    yield break;
                }
                yield return new WaitForSeconds(_yieldTime);
            }

            _startTime = Time.time;

            while (!UnityAdsHelper.isReady(_zoneID))
            {
                if (Time.time - _startTime > _timeout)
                {
                    Debug.LogWarning(string.Format("The process of showing ads on load for {0} has timed out. Ad was not shown.", zoneName));
                    var errorWindow = ShowPanel(WarningDialogPanelPrefabPath) as UiWarningDialogPanel;

                    errorWindow.Init(param: new Dictionary<string, object>
                    {
                        {"text", "ui-ads_not_available"}
                    });

                    _earnPressed = false;
                    yield break;
                }
                yield return new WaitForSeconds(_yieldTime);
            }

            Debug.Log(string.Format("Ads for {0} are available and ready. Showing ad now...", zoneName));

            // An empty id becomes null, so the final check and Show both use the default
            // placement.
            if (string.IsNullOrEmpty(_zoneID))
            {
                _zoneID = null;
            }

            // A last readiness check made against the ads API itself, separate from the helper's
            // check.
            if (!UnityEngine.Advertisements.Advertisement.isReady(_zoneID))
            {
                Debug.LogWarning(string.Format("Unable to show ad. The ad placement zone ({0}) is not ready.", _zoneID == null ? "default" : _zoneID ));

                var errorWindow = ShowPanel(WarningDialogPanelPrefabPath) as UiWarningDialogPanel;

                errorWindow.Init(param: new Dictionary<string, object>
                {
                    {"text", "ui-ads_not_available"}
                });

                _earnPressed = false;
                yield break;
            }

            var options = new UnityEngine.Advertisements.ShowOptions();
            options.pause = !_disablePause;
            options.resultCallback = EarnMoneyPanelHandleShowResult;

            UnityEngine.Advertisements.Advertisement.Show(_zoneID, options);

            // Cleared as soon as Show is called, not when the result callback arrives.
            _earnPressed = false;
        }

        private void EarnMoneyPanelHandleShowResult(Assets.UnityAds.Scripts.ShowResult result)
        {
            // Only Finished gives a reward. The caps are read again at that point, so a stored 100
            // becomes 130 and is written back.
            switch (result)
            {
                case Assets.UnityAds.Scripts.ShowResult.Finished:
                    int caps = PlayerCaps.GetCaps();
                    caps += MoneyToWatch;
                    PlayerCaps.WriteCaps(caps);
                    MoneyAmountLabel.text = caps.ToString();
                    break;
                case Assets.UnityAds.Scripts.ShowResult.Skipped:
                    var skipDialog = ShowPanel(WarningDialogPanelPrefabPath) as UiWarningDialogPanel;
                    skipDialog.Init(new Dictionary<string, object>()
                    {
                        {"text", "ui-ad_was_skipped"}
                    });
                    Debug.Log("The ad was skipped before reaching the end.");
                    break;
                case Assets.UnityAds.Scripts.ShowResult.Failed:
                    var errorDialog = ShowPanel(WarningDialogPanelPrefabPath) as UiWarningDialogPanel;
                    errorDialog.Init(new Dictionary<string, object>()
                    {
                        {"text", "ui-ads_not_available"}
                    });
                    Debug.LogError("The ad failed to be shown.");
                    break;
            }
        }
    }
}
