using System;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Defines where data should be fetched from.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Read from the cache, or from the network if the the cached data is
        /// unavailable or stale.
        /// </summary>
        ReadCacheOrNetwork,

        /// <summary>
        /// Always read the data from the network.
        /// </summary>
        ReadNetworkOnly,
    }

    /// <summary>
    /// Defines where popups are placed on the screen.
    /// </summary>
    public enum Gravity
    {
        /// Define to put the toasts and the game center popup on the top of the screen.
        TOP = 48,   //  Gravity.TOP
        /// Define to put the toasts and the game center popup on the bottom of the screen.
        BOTTOM = 80,    // Gravity.BOTTOM
        /// Define to put the toasts and the game center popup on the left of the screen.
        LEFT = 3,   // Gravity.LEFT
        /// Define to put the toasts and the game center popup on the right of the screen.
        RIGHT = 5,  // Gravity.RIGHT
        /// Define to put the toasts and the game center popup on the center of the screen horizontally.
        CENTER_HORIZONTAL = 1   // Gravity.CENTER_HORIZONTAL
    }

    /// <summary>
    /// Delegate for handling incoming invitations.
    /// </summary>
    /// <param name="invitation">Invitation.</param>
    /// <param name="shouldAutoAccept">If set to <c>true</c> should automatically 
    /// accept this invitation.</param>
    public delegate void InvitationReceivedDelegate(Invitation invitation,
                                                    bool shouldAutoAccept);


    /// <summary>
    /// Time span for leaderboard display.
    /// </summary>
    //     (java:com.google.android.gms.games.leaderboard.Leaderboards.TIME_SPAN_*)
    public enum LeaderboardTimeSpan
    {
        /// <summary>
        /// Display only the current day's scores.
        /// </summary>
        Daily = 1, //  TIME_SPAN_DAILY

        /// <summary>
        /// Display only the current week's scores.
        /// </summary>
        Weekly = 2, // TIME_SPAN_WEEKLY

        /// <summary>
        /// Display all time scores.
        /// </summary>
        AllTime = 3 // TIME_SPAN_ALL_TIME
    }


    /// <summary>
    /// Preset leaderboard collection for display.
    /// </summary>
    public enum LeaderboardCollection
    {
        /// <summary>
        /// Display only the public scores.
        /// </summary>
        Public = 1,  //  COLLECTION_PUBLIC

        /// <summary>
        /// Display only the scores of the user's social circle.
        /// </summary>
        Social = 2 // COLLECTION_SOCIAL
    }


    /// <summary>
    /// Defines rank selection for display.
    /// </summary>
    public enum LeaderboardStart
    {
        /// <summary>
        /// Display top score based on the selected criteria.
        /// </summary>
        TopScores = 1,

        /// <summary>
        /// Display scores with rank centered on player.
        /// </summary>
        PlayerCentered = 2
    }


    /// <summary>
    /// Defines the overlay state of the video capture overlay can be in
    /// </summary>
    public enum VideoCaptureOverlayState
    {
        /// <summary>
        /// An unknown state
        /// </summary>
        Unknown = -1, //VideoCaptureOverlayState.Unknown

        /// <summary>
        /// The overlay has been shown.
        /// </summary>
        Shown = 1,  //  VideoCaptureOverlayState.Shown

        /// <summary>
        /// The overlay is in a requested state to start capturing.
        /// </summary>
        Started = 2,    //  VideoCaptureOverlayState.Started

        /// <summary>
        /// The overlay is in a requested state to stop capturing.
        /// </summary>
        Stopped = 3,    //  VideoCaptureOverlayState.Stopped

        /// <summary>
        /// The overlay has been dismissed by the player.
        /// </summary>
        Dismissed = 4   //  VideoCaptureOverlayState.Dismissed
    }
    
    
    /// <summary>
    /// Defines the mode of the video capture can be in
    /// </summary>
    public enum VideoCaptureMode
    {
        /// <summary>
        /// Video Capture mode not known
        /// </summary>
        Unknown = -1,   //VideoCaptureMode.Unknown

        /// <summary>
        /// Writing the video to a file
        /// </summary>
        File = 0,   //VideoCaptureMode.File

        /// <summary>
        /// Streaming the video via RTMP
        /// </summary>
        Stream = 1  //VideoCaptureMode.Stream
    }

    /// <summary>
    /// Defins the video quality levels for capture
    /// </summary>
    public enum VideoQualityLevel
    {
        /// <summary>
        /// Unknown video quality level
        /// </summary>
        Unknown = -1,   //VideoQualityLevel.Unknown

        /// <summary>
        /// Standard definition (up to 640x480)
        /// </summary>
        SD = 0, //VideoQualityLevel.SD

        /// <summary>
        /// High definition (up to 1280x720)
        /// </summary>
        HD = 1, //VideoQualityLevel.HD

        /// <summary>
        /// Extra high definition (up to 1920x1080)
        /// </summary>
        XHD = 2,    //VideoQualityLevel.XHD

        /// <summary>
        /// Full HD (up to 2560x1440)
        /// </summary>
        FullHD = 3  //VideoQualityLevel.FulLHD
    }
}
