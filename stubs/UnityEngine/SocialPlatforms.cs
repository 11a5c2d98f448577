// Stand-in for the Unity engine's social API (UnityEngine.Social, UnityEngine.SocialPlatforms): the
// user stays signed out and every report fails (false to its callback).
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        private static ISocialPlatform _active;

        /// <summary>The platform the calls go to; a signed-out one until a platform is activated.</summary>
        public static ISocialPlatform Active
        {
            get
            {
                if (_active == null)
                {
                    _active = new Local();
                }
                return _active;
            }
            set { _active = value; }
        }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
    }

    /// <summary>A user who is not signed in.</summary>
    internal sealed class SignedOutUser : ILocalUser
    {
        public bool authenticated
        {
            get { return false; }
        }

        public string userName
        {
            get { return string.Empty; }
        }
    }

    /// <summary>The engine's default platform: signed out, reports fail.</summary>
    internal sealed class Local : ISocialPlatform
    {
        private readonly ILocalUser _localUser = new SignedOutUser();

        public ILocalUser localUser
        {
            get { return _localUser; }
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (callback != null)
            {
                callback(false);
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform
    {
        public static void ResetAllAchievements(Action<bool> callback)
        {
            if (callback != null)
            {
                callback(false);
            }
        }
    }
}
