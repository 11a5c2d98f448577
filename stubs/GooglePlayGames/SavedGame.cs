// Stand-in for Google Play Games saved games (GooglePlayGames.BasicApi.SavedGame): with the user
// signed out, picking, opening, reading and writing a saved game all report an authentication error.
using System;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus
    {
        Success,
        AuthenticationError
    }

    public enum SelectUIStatus
    {
        SavedGameSelected,
        AuthenticationError
    }

    public enum DataSource
    {
        ReadCacheOrNetwork
    }

    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime
    }

    /// <summary>A saved game's description; Filename is empty for a new save picked in the UI.</summary>
    public interface ISavedGameMetadata
    {
        string Filename { get; }
    }

    /// <summary>Changes to a saved game's description made with a commit (none here).</summary>
    public struct SavedGameMetadataUpdate
    {
    }

    public interface ISavedGameClient
    {
        void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI,
            bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback);

        void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> callback);

        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate update, byte[] data,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }

    /// <summary>Every call answers with an authentication error and no data.</summary>
    internal sealed class SignedOutSavedGameClient : ISavedGameClient
    {
        public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI,
            bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback)
        {
            callback(SelectUIStatus.AuthenticationError, null);
        }

        public void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            callback(SavedGameRequestStatus.AuthenticationError, null);
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> callback)
        {
            callback(SavedGameRequestStatus.AuthenticationError, null);
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate update, byte[] data,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            callback(SavedGameRequestStatus.AuthenticationError, null);
        }
    }
}
