// Stand-in for the Unity engine's Social API and the sign-in service behind it: the local user signs in at
// once, and scores and achievements are recorded and printed, not sent anywhere.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Console.WriteLine("Social: signed in");
                callback?.Invoke(true);
            }
        }

        static LocalUser user = new LocalUser();
        static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        static readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

        internal static void Reset()
        {
            user = new LocalUser();
            scores.Clear();
            achievements.Clear();
        }

        public static ILocalUser localUser => user;

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            scores[board] = score;
            Console.WriteLine("Social: score " + score + " reported to " + board);
            callback?.Invoke(true);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            achievements[achievementID] = progress;
            Console.WriteLine("Social: achievement " + achievementID + " at " + progress + "%");
            callback?.Invoke(true);
        }

        /// <summary>
        /// Prints the last score recorded for each board to the console instead of opening the
        /// platform's leaderboard screen as Unity does.
        /// </summary>
        public static void ShowLeaderboardUI() =>
            Console.WriteLine("Social: leaderboards" + string.Concat(scores.Select(s => Environment.NewLine + "  " + s.Key + ": " + s.Value)));

        public static void ShowAchievementsUI() =>
            Console.WriteLine("Social: achievements" + string.Concat(achievements.Select(a => Environment.NewLine + "  " + a.Key + ": " + a.Value + "%")));
    }
}
