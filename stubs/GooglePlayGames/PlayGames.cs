// Stand-in for the Google Play Games plug-in (a sign-in and leaderboard service, not rebuilt): the
// local player signs in at once, unless the host says sign-in fails; reported scores are kept in
// memory, the best per player, and LoadScores ranks them best first (null while not signed in),
// answering in the next frame as the service answers later.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            /// <summary>
            /// Here EnableSavedGames changes nothing and Build returns an empty configuration,
            /// whereas the real builder records the saved-games option.
            /// </summary>
            public Builder EnableSavedGames() { return this; }
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        class Score : IScore
        {
            public string userID { get; set; }
            public int rank { get; set; }
            public long value;
        }

        class LocalUser : ILocalUser
        {
            public string id { get { return playerId; } }
            public bool authenticated { get; set; }

            public void Authenticate(Action<bool> callback) { Authenticate((ok, error) => callback(ok)); }

            public void Authenticate(Action<bool, string> callback)
            {
                authenticated = !signInFails;
                callback(authenticated, authenticated ? null : "sign-in failed");
            }
        }

        internal static string playerId = "player";
        internal static bool signInFails;
        internal static readonly Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();
        internal static readonly List<string> shownLeaderboards = new List<string>();

        internal static void Reset()
        {
            Instance = null;
            playerId = "player";
            signInFails = false;
            boards.Clear();
            shownLeaderboards.Clear();
        }

        public static bool DebugLogEnabled { get; set; }
        public static PlayGamesPlatform Instance { get; private set; }

        readonly LocalUser user = new LocalUser();

        /// <summary>
        /// The configuration argument is ignored.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (Instance == null) Instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            if (Instance == null) Instance = new PlayGamesPlatform();
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return user; } }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (user.authenticated)
            {
                Dictionary<string, long> scores;
                if (!boards.TryGetValue(board, out scores)) boards[board] = scores = new Dictionary<string, long>();
                long best;
                if (!scores.TryGetValue(playerId, out best) || score > best) scores[playerId] = score;
            }
            callback(user.authenticated);
        }

        public void LoadScores(string leaderboardID, Action<IScore[]> callback)
        {
            if (!user.authenticated)
            {
                Engine.answers.Add(() => callback(null));
                return;
            }
            Dictionary<string, long> scores;
            if (!boards.TryGetValue(leaderboardID, out scores)) scores = new Dictionary<string, long>();
            int rank = 0;
            IScore[] ranked = scores.OrderByDescending(s => s.Value)
                .Select(s => (IScore)new Score { userID = s.Key, value = s.Value, rank = ++rank }).ToArray();
            Engine.answers.Add(() => callback(ranked));
        }

        /// <summary>
        /// Only records the id, while the real plug-in opens its leaderboard screen.
        /// </summary>
        public void ShowLeaderboardUI(string leaderboardId) { shownLeaderboards.Add(leaderboardId); }
    }
}
