// Stand-in for Unity's Social API and the sign-in services behind it (Google Play Games, Game
// Center): not rebuilt. The local user signs in at once; reports and the leaderboard are logged.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform { }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Debug.Write("Social: local user signed in");
                callback(true);
            }
        }
        static ILocalUser user = new LocalUser();
        public static ILocalUser localUser { get { return user; } }
        internal static void Reset() { user = new LocalUser(); }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Write("Social: achievement " + achievementID + " progress " + progress);
            callback(true);
        }
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Write("Social: score " + score + " on " + board);
            callback(true);
        }
        public static void ShowLeaderboardUI() { Debug.Write("Social: leaderboard shown"); }
    }
}
