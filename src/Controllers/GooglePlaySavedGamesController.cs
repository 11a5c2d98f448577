using System;
using System.Globalization;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine.SocialPlatforms;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Reads and writes a SaveDataBundle as a Play Games saved game that the player picks in the
    /// Play Games selection screen. Every failure reaches the callback as null or false.
    /// </summary>
    public class GooglePlaySavedGamesController
    {
        private const string SelectionTitle = "Saved games";
        private const uint MaxDisplayedSavedGames = 6;
        private const string NewSaveFilePrefix = "save_";

        private GameManager _gameManager;

        /// <summary>
        /// The bundle being saved; CloudSaveController sets it before SaveGameWithSelection.
        /// </summary>
        public SaveDataBundle CurrentSave { get; set; }

        private static ISavedGameClient SavedGameClient
        {
            get { return PlayGamesPlatform.Instance.SavedGame; }
        }

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        /// <summary>
        /// Lets the player pick a saved game and reads it. onLoaded gets null when the user is not
        /// signed in, the screen is closed, or the game cannot be opened or read.
        /// </summary>
        public void LoadSavedGame(ILocalUser user, Action<SaveDataBundle> onLoaded)
        {
            if (user == null || !user.authenticated)
            {
                onLoaded(null);
                return;
            }

            SavedGameClient.ShowSelectSavedGameUI(SelectionTitle, MaxDisplayedSavedGames, false, false,
                (status, metadata) =>
                {
                    if (status != SelectUIStatus.SavedGameSelected)
                    {
                        onLoaded(null);
                        return;
                    }

                    Open(metadata.Filename, opened =>
                    {
                        if (opened == null)
                        {
                            onLoaded(null);
                            return;
                        }

                        SavedGameClient.ReadBinaryData(opened, (readStatus, data) =>
                        {
                            // FromByteArray gives null for empty or unreadable data.
                            onLoaded(readStatus == SavedGameRequestStatus.Success
                                ? SaveDataBundle.FromByteArray(data)
                                : null);
                        });
                    });
                });
        }

        /// <summary>
        /// Lets the player pick a saved game, or a new one, and writes the bundle to it. onSaved
        /// gets true only when the write was committed.
        /// </summary>
        public void SaveGameWithSelection(SaveDataBundle bundle, Action<bool> onSaved)
        {
            if (bundle == null)
            {
                onSaved(false);
                return;
            }

            SavedGameClient.ShowSelectSavedGameUI(SelectionTitle, MaxDisplayedSavedGames, true, false,
                (status, metadata) =>
                {
                    if (status != SelectUIStatus.SavedGameSelected)
                    {
                        onSaved(false);
                        return;
                    }

                    // A new save picked in the screen has no file name yet.
                    string filename = string.IsNullOrEmpty(metadata.Filename)
                        ? NewSaveFilePrefix + DateTime.UtcNow.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture)
                        : metadata.Filename;

                    Open(filename, opened =>
                    {
                        if (opened == null)
                        {
                            onSaved(false);
                            return;
                        }

                        SavedGameClient.CommitUpdate(opened, new SavedGameMetadataUpdate(),
                            SaveDataBundle.ToByteArray(bundle),
                            (commitStatus, committed) => onSaved(commitStatus == SavedGameRequestStatus.Success));
                    });
                });
        }

        /// <summary>
        /// Opens the saved game; onOpened gets null when it cannot be opened.
        /// </summary>
        private void Open(string filename, Action<ISavedGameMetadata> onOpened)
        {
            SavedGameClient.OpenWithAutomaticConflictResolution(filename, DataSource.ReadCacheOrNetwork,
                ConflictResolutionStrategy.UseLongestPlaytime,
                (status, metadata) => onOpened(status == SavedGameRequestStatus.Success ? metadata : null));
        }
    }
}
