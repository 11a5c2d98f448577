/*
 * Connects the game's save system to Google Play saved games: LoadGame fetches the cloud bundle
 * and passes its save string to the SaveLoadManager, while Save wraps the string from
 * SaveGameAndGetEncryptedString in a SaveDataBundle and hands it to the cloud controller, which
 * reports back to OnLevelSaved. Both do nothing unless the GooglePlayServicesController is
 * initialised, and Initialize must run first.
 */
using System.Collections.Generic;
using Assets.Scripts.UI.MainMenuControllers;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Assets.Scripts.Controllers
{
    public class CloudSaveController : MonoBehaviour
    {
        /// <summary>
        /// Static, so one saved-games controller is shared by every instance and is created only by
        /// the first Initialize call; later calls just store their GameManager.
        /// </summary>
        private static GooglePlaySavedGamesController _googleCloudSaveSystem;

        private GameManager _gameManager = null;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            if (_googleCloudSaveSystem == null)
            {
                _googleCloudSaveSystem = new GooglePlaySavedGamesController();
                _googleCloudSaveSystem.Initialize(_gameManager);
            }
        }

        public void LoadGame()
        {
            if (_gameManager.SocialManager.GooglePlayServicesController.IsInitialized)
            {
                _googleCloudSaveSystem.LoadSavedGame(Social.localUser,
                    saveBundle =>
                    {
                        // A null bundle is ignored, which leaves the current game unchanged.
                        if (saveBundle != null)
                        {
                            _gameManager.SaveLoadManager.LoadGameFromCloudString(saveBundle.SaveString);
                        }
                    });
            }
        }

        //do save
        public void Save()
        {
            if (_gameManager.SocialManager.GooglePlayServicesController.IsInitialized)
            {
                _googleCloudSaveSystem.CurrentSave =
                    new SaveDataBundle(_gameManager.SaveLoadManager.SaveGameAndGetEncryptedString(false));

                if (_googleCloudSaveSystem != null && _googleCloudSaveSystem.CurrentSave != null)
                {
                    _googleCloudSaveSystem.SaveGameWithSelection(_googleCloudSaveSystem.CurrentSave, OnLevelSaved);
                }
            }
        }

        //comes back after GPGS save decision made
        private void OnLevelSaved(bool success)
        {
            // Failed saves end silently; only a success opens the warning dialog with the
            // "ui-cloud_save_successful" text.
            if (!success)
            {
                return;
            }

            var warningPanel =
                UiMenuPanel.ShowPanel(UiMenuPanel.WarningDialogPanelPrefabPath) as UiWarningDialogPanel;
            warningPanel.Init(new Dictionary<string, object> {{"text", "ui-cloud_save_successful"}});
        }
    }
}
