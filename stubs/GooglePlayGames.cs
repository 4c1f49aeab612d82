// Stand-in for the Google Play Games sign-in and leaderboard service: Activate makes it Social's
// platform, Authenticate signs the local player in unless a test has set the player to refuse,
// scores are kept as the best for each leaderboard.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        /// <summary>Set only by a test's own call: the player turns the sign-in down.</summary>
        public static bool refuseSignIn;

        readonly Player player = new Player();
        readonly Dictionary<string, long> best = new Dictionary<string, long>();

        public ILocalUser localUser => player;

        public static void Activate() => Social.Active = Instance;

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            lock (best)
                best[board] = Math.Max(score, best.GetValueOrDefault(board));
            Debug.Log("Play Games: score " + score + " reported to " + board);
            callback(true);
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            lock (best)
                Debug.Log("Play Games: leaderboard " + leaderboardId + " shown, best " + best.GetValueOrDefault(leaderboardId));
        }

        public void SignOut() => player.authenticated = false;

        class Player : ILocalUser
        {
            public bool authenticated { get; set; }
            public string userName => authenticated ? "Player" : "";

            public void Authenticate(Action<bool> callback)
            {
                authenticated = !refuseSignIn;
                callback(authenticated);
            }
        }
    }
}
