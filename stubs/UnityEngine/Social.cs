// Stand-in for Unity's Social API, the sign-in service under GS_SocialManager: the local user signs
// in; scores and achievement progress are logged and succeed; the two UIs log that they would open.
using System;

namespace UnityEngine
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }

    public static class Social
    {
        sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }
            public string userName { get { return authenticated ? "Player" : ""; } }
            /// <summary>
            /// Sign-in always succeeds at once in this stub and marks the user authenticated;
            /// Unity's Social hands it to the active platform, where it can fail.
            /// </summary>
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Debug.Log("Social: signed in");
                if (callback != null) callback(true);
            }
        }

        static LocalUser user = new LocalUser();
        internal static void Reset() { user = new LocalUser(); }
        public static ILocalUser localUser { get { return user; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("Social: score " + score + " to " + board);
            if (callback != null) callback(user.authenticated);
        }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log("Social: achievement " + achievementID + " at " + progress);
            if (callback != null) callback(user.authenticated);
        }
        public static void ShowAchievementsUI() { Debug.Log("Social: achievements UI would open"); }
        public static void ShowLeaderboardUI() { Debug.Log("Social: leaderboard UI would open"); }
    }
}
