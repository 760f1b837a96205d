// Stand-ins for the outside services the scripts call: sign-in and leaderboards (Social), the
// saved-games client (GooglePlayGames), the Facebook SDK, the cross-platform input axes and the
// unbiased clock. Sign-in always succeeds here; the one saved-game slot is kept in a file beside
// the player prefs file.
using System;
using System.Collections.Generic;
using System.IO;
using GooglePlayGames.BasicApi.SavedGame;

namespace UnityEngine
{
    public class LocalUser
    {
        public bool authenticated { get; private set; }

        /// <summary>
        /// Sign-in always succeeds at once here, while in Unity the active social platform decides
        /// and may report failure.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }
    }

    public static class Social
    {
        public static LocalUser localUser = new LocalUser();
        public static readonly List<string> reportedScores = new List<string>();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            reportedScores.Add(board + ": " + score);
            callback(true);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum DataSource { ReadCacheOrNetwork }

    public class PlayGamesClientConfiguration
    {
        public bool savedGames { get; private set; }

        public class Builder
        {
            readonly PlayGamesClientConfiguration config = new PlayGamesClientConfiguration();
            public Builder EnableSavedGames() { config.savedGames = true; return this; }
            public PlayGamesClientConfiguration Build() => config;
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus { Success }

    public enum ConflictResolutionStrategy { UseUnmerged }

    public interface ISavedGameMetadata
    {
        string Description { get; }
    }

    public class SavedGameMetadataUpdate
    {
        public string description;

        public class Builder
        {
            readonly SavedGameMetadataUpdate update = new SavedGameMetadataUpdate();
            /// <summary>
            /// The played time is dropped here, while the Play Games builder stores it in the
            /// update.
            /// </summary>
            public Builder WithUpdatedPlayedTime(TimeSpan time) => this;
            public Builder WithUpdatedDescription(string text) { update.description = text; return this; }
            public SavedGameMetadataUpdate Build() => update;
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, BasicApi.DataSource source, ConflictResolutionStrategy strategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate update, byte[] data, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> callback);
    }
}

namespace GooglePlayGames
{
    /// <summary>
    /// The saved-games slot in a file beside the player prefs file: a description line, then the
    /// data as base64.
    /// </summary>
    public class SavedGameFile : ISavedGameClient, ISavedGameMetadata
    {
        public string Description { get; private set; } = string.Empty;
        byte[] data = new byte[0];

        public static string path => Path.Combine(Path.GetDirectoryName(Path.GetFullPath(UnityEngine.PlayerPrefs.path)), "savedgame.txt");

        /// <summary>
        /// The name, source and strategy are ignored, so every name opens the one slot and Success
        /// always comes back, unlike the Play Games client.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, BasicApi.DataSource source, ConflictResolutionStrategy strategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            Description = string.Empty;
            data = new byte[0];
            if (File.Exists(path))
            {
                string[] lines = File.ReadAllLines(path);
                Description = lines[0];
                data = Convert.FromBase64String(lines[1]);
            }
            callback(SavedGameRequestStatus.Success, this);
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate update, byte[] bytes, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            Description = update.description;
            data = bytes;
            File.WriteAllLines(path, new[] { Description, Convert.ToBase64String(data) });
            callback(SavedGameRequestStatus.Success, this);
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> callback) => callback(SavedGameRequestStatus.Success, data);
    }

    public class PlayGamesPlatform
    {
        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance { get; private set; }
        public ISavedGameClient SavedGame { get; private set; }

        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration config)
        {
            Instance = new PlayGamesPlatform { SavedGame = config.savedGames ? new SavedGameFile() : null };
        }

        /// <summary>
        /// Here this only returns the instance; in Play Games, Activate also makes the platform
        /// Unity's active social platform.
        /// </summary>
        public static PlayGamesPlatform Activate() => Instance;

        public void ShowLeaderboardUI(string board)
        {
            UnityEngine.Debug.Log("LEADERBOARD " + board + ": " + string.Join(", ", UnityEngine.Social.reportedScores));
        }
    }
}

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static int activations;

        /// <summary>
        /// Initialisation ends at once and the hide callback is never kept, unlike the Facebook
        /// SDK, which finishes later.
        /// </summary>
        public static void Init(Action onInit, Action<bool> onHideUnity, string authResponse)
        {
            IsInitialized = true;
            onInit();
        }

        public static void ActivateApp() => activations++;
    }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static void SetAxis(string name, float value) => axes[name] = value;
        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0f;
    }
}

public class UnbiasedTime
{
    public static UnbiasedTime Instance { get; } = new UnbiasedTime();
    public DateTime Now() => DateTime.Now;
}
