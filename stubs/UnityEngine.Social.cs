// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms: a local player who signs in at once; scores are kept in memory and printed as the leaderboard.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform active;
        public static ISocialPlatform Active
        {
            get { return active ?? (active = new Local()); }
            set { active = value; }
        }
        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        Texture2D image { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
    }

    // The player of this machine; signing in always succeeds.
    public class LocalUser : ILocalUser
    {
        public bool authenticated { get; internal set; }
        public string userName { get { return Environment.UserName; } }
        public Texture2D image { get { return null; } }
        public virtual void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            if (callback != null) callback(true);
        }
    }

    // A platform with no server: each leaderboard keeps the local player's best score.
    public class Local : ISocialPlatform
    {
        readonly LocalUser user;
        readonly Dictionary<string, long> best = new Dictionary<string, long>();
        public Local() : this(new LocalUser()) { }
        protected Local(LocalUser user) { this.user = user; }
        public ILocalUser localUser { get { return user; } }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = user.authenticated && !string.IsNullOrEmpty(board);
            if (ok && (!best.TryGetValue(board, out long old) || score > old)) best[board] = score;
            if (callback != null) callback(ok);
        }

        /// <summary>
        /// This stub only writes lines to the console, one per leaderboard with the local player's
        /// single best score. Unity's ShowLeaderboardUI opens the platform's leaderboard view
        /// instead.
        /// </summary>
        public void ShowLeaderboardUI()
        {
            if (best.Count == 0) Console.WriteLine("Leaderboard: no scores");
            foreach (string board in best.Keys) ShowLeaderboardUI(board);
        }

        public void ShowLeaderboardUI(string board)
        {
            if (best.TryGetValue(board ?? "", out long score))
                Console.WriteLine("Leaderboard " + board + ": 1. " + user.userName + " " + score);
            else
                Console.WriteLine("Leaderboard " + board + ": no scores");
        }

        public void SignOut() { user.authenticated = false; }
    }
}
