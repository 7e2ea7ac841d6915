// Stand-in for Google Play Games (GooglePlayGames.*) and the Java-binding types that src/GooglePlayGames and src/Com name: the local player of UnityEngine.Social.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : Local
    {
        static PlayGamesPlatform instance;
        readonly PlayGamesClientConfiguration config;
        int codes;

        PlayGamesPlatform(PlayGamesClientConfiguration config) { this.config = config; }

        public static PlayGamesPlatform Instance
        {
            get { return instance ?? (instance = new PlayGamesPlatform(new PlayGamesClientConfiguration.Builder().Build())); }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration config) { instance = new PlayGamesPlatform(config); }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        // A one-time code, only when the configuration asked for one and the player is signed in.
        public string GetServerAuthCode()
        {
            if (!config.IsRequestingAuthCode || !localUser.authenticated) return null;
            // The code is made up from a local counter, whereas the plugin returns the code that
            // Google issued at sign-in.
            return "local-auth-code-" + (++codes);
        }
    }

    public interface TokenClient { }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public bool IsRequestingAuthCode { get; private set; }

        public class Builder
        {
            bool authCode;
            /// <summary>
            /// forceRefresh is ignored in this stub, while the plugin passes it on so that sign-in
            /// also returns a fresh refresh token.
            /// </summary>
            public Builder RequestServerAuthCode(bool forceRefresh)
            {
                authCode = true;
                return this;
            }
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration { IsRequestingAuthCode = authCode };
            }
        }
    }

    public enum CommonStatusCodes { Success = 0 }

    public class PlayerStats { }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation { }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration { }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }
    public class GoogleApiClient { }
    public class PendingResult<R> { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface PlayerStats { }
    public class Stats_LoadPlayerStatsResultObject { }
}
