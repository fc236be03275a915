// Stand-in for the Google Play Games plug-in and the engine's Social API that it plugs into: a
// sign-in, achievements kept in memory for the run, and saved games kept in the file named by the
// environment variable PLAY_GAMES_CLOUD_FILE (in memory without it). Sign-in answers signed in
// unless the environment variable PLAY_GAMES_SIGNED_OUT is set. Not the real service.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
    }
}

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>
        /// An unset platform stays null here, so Social.ReportProgress and
        /// Social.ShowAchievementsUI throw a NullReferenceException; Unity instead falls back to
        /// its default local platform when nothing has been set.
        /// </summary>
        public static ISocialPlatform Active { get; set; }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) =>
            Active.ReportProgress(achievementID, progress, callback);
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum DataSource { ReadCacheOrNetwork }

    public class Achievement
    {
        public string Id;
        public bool IsUnlocked;
    }

    public class PlayGamesClientConfiguration
    {
        public bool SavedGamesEnabled { get; private set; }

        public class Builder
        {
            readonly PlayGamesClientConfiguration config = new PlayGamesClientConfiguration();

            public Builder EnableSavedGames()
            {
                config.SavedGamesEnabled = true;
                return this;
            }

            public PlayGamesClientConfiguration Build() => config;
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus { Success, AuthenticationError }
    public enum ConflictResolutionStrategy { UseLongestPlaytime }

    public interface ISavedGameMetadata { }

    public class SavedGameMetadataUpdate
    {
        public string UpdatedDescription { get; private set; }

        public class Builder
        {
            readonly SavedGameMetadataUpdate update = new SavedGameMetadataUpdate();

            public Builder WithUpdatedDescription(string description)
            {
                update.UpdatedDescription = description;
                return this;
            }

            public SavedGameMetadataUpdate Build() => update;
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
    }
}

namespace GooglePlayGames
{
    /// <summary>Answers arrive on the next frame, as the plug-in's do.</summary>
    public class PlayGamesPlatform : ISocialPlatform, ISavedGameClient
    {
        class Snapshot : ISavedGameMetadata
        {
            public string Description;
            public byte[] Data = new byte[0];
        }

        static PlayGamesPlatform instance;
        PlayGamesClientConfiguration configuration;
        bool authenticated;
        readonly Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();
        readonly Dictionary<string, Snapshot> snapshots = new Dictionary<string, Snapshot>();

        public static PlayGamesPlatform Instance => instance ??= new PlayGamesPlatform();

        static string CloudFile => Environment.GetEnvironmentVariable("PLAY_GAMES_CLOUD_FILE");

        /// <summary>Reads the saved games a run before wrote: one "NAME DATA" line each.</summary>
        PlayGamesPlatform()
        {
            if (CloudFile != null && File.Exists(CloudFile))
            {
                foreach (string[] line in File.ReadAllLines(CloudFile).Select(l => l.Split(' ', 2)).Where(l => l.Length == 2))
                {
                    snapshots[line[0]] = new Snapshot { Data = Encoding.ASCII.GetBytes(line[1]) };
                }
            }
        }

        /// <summary>Starts the run signed out, with no achievements, and with only the saved games of the cloud file.</summary>
        internal static void ResetService()
        {
            instance = null;
            UnityEngine.Social.Active = null;
        }

        public static void InitializeInstance(PlayGamesClientConfiguration config) => Instance.configuration = config;

        public static PlayGamesPlatform Activate()
        {
            UnityEngine.Social.Active = Instance;
            return Instance;
        }

        public ISavedGameClient SavedGame => configuration != null && configuration.SavedGamesEnabled ? this : null;

        public void Authenticate(Action<bool> callback)
        {
            authenticated = Environment.GetEnvironmentVariable("PLAY_GAMES_SIGNED_OUT") == null;
            bool answer = authenticated;
            UnityEngine.Engine.Later(() => callback(answer));
        }

        public bool IsAuthenticated() => authenticated;

        /// <summary>The achievements the game's service knows, as its console lists them.</summary>
        public static void DefineAchievements(params string[] ids)
        {
            foreach (string id in ids)
            {
                Instance.achievements[id] = new Achievement { Id = id };
            }
        }

        /// <summary>Null for an id the service doesn't know.</summary>
        public Achievement GetAchievement(string id) => achievements.TryGetValue(id, out var achievement) ? achievement : null;

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (!authenticated)
            {
                UnityEngine.Engine.Later(() => callback(false));
                return;
            }
            Achievement achievement = GetAchievement(achievementID);
            if (achievement == null)
            {
                UnityEngine.Engine.Later(() => callback(false));
                return;
            }
            // Only a report of 100 or more has any effect here, and a lower value still answers
            // true; the plug-in also counts steps toward incremental achievements, which this stub
            // does not model.
            if (progress >= 100 && !achievement.IsUnlocked)
            {
                achievement.IsUnlocked = true;
                UnityEngine.Engine.Print("achievement: " + achievementID);
            }
            UnityEngine.Engine.Later(() => callback(true));
        }

        public void ShowAchievementsUI() => UnityEngine.Engine.Print("achievements shown");

        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!authenticated)
            {
                UnityEngine.Engine.Later(() => callback(SavedGameRequestStatus.AuthenticationError, null));
                return;
            }
            if (!snapshots.TryGetValue(filename, out var snapshot))
            {
                snapshots[filename] = snapshot = new Snapshot();
            }
            UnityEngine.Engine.Later(() => callback(SavedGameRequestStatus.Success, snapshot));
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            var snapshot = (Snapshot)metadata;
            snapshot.Data = updatedBinaryData;
            snapshot.Description = updateForMetadata.UpdatedDescription;
            UnityEngine.Engine.Print("cloud save written: " + Encoding.ASCII.GetString(updatedBinaryData));
            if (CloudFile != null)
            {
                // The cloud file keeps only each name and its data as ASCII text, so a description
                // set by CommitUpdate is gone after the next run reads the file; the real service
                // stores a description with each saved game.
                File.WriteAllLines(CloudFile, snapshots.Select(s => s.Key + " " + Encoding.ASCII.GetString(s.Value.Data)));
            }
            UnityEngine.Engine.Later(() => callback(SavedGameRequestStatus.Success, snapshot));
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            var snapshot = (Snapshot)metadata;
            UnityEngine.Engine.Print("cloud save read: " + Encoding.ASCII.GetString(snapshot.Data));
            byte[] data = snapshot.Data;
            UnityEngine.Engine.Later(() => completedCallback(SavedGameRequestStatus.Success, data));
        }
    }
}
