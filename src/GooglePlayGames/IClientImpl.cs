/*
 * Defines the internal contract a Play Games client implementation fulfils: building platform
 * configuration and token clients, fetching player stats asynchronously, and placing popups.
 */
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.Events;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    /// <summary>
    /// Reports progress for an id as a double, then invokes an Action&lt;bool&gt; with the outcome.
    /// </summary>
    internal delegate void ReportProgress(string id, double progress,
                                        Action<bool> callback);

    internal interface IClientImpl
    {

        GooglePlayGames.Native.PInvoke.PlatformConfiguration
            CreatePlatformConfiguration(PlayGamesClientConfiguration clientConfig);


        TokenClient CreateTokenClient(bool reset);

        // These are the calls that a client implmentation must implement.
        void GetPlayerStats(IntPtr apiClientPtr,
            Action<CommonStatusCodes, PlayerStats> callback);

        void SetGravityForPopups(IntPtr apiClient, Gravity gravity);
  }
}
