// Stand-in for the ironSource ads SDK: a rewarded video is ready once initialized; showing one prints it and reports it watched through IronSourceEvents.
using System;
using System.Collections.Generic;

public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedvideo";
}

public class IronSourcePlacement { }

public class IronSourceError { }

public class IronSource
{
    public static IronSource Agent { get; } = new IronSource();

    readonly List<string> adUnits = new List<string>();
    string appKey, userId;

    public string getAdvertiserId() { return ""; } // no advertising id on this machine

    public void validateIntegration() { Console.Error.WriteLine("IronSource: integration is the local stand-in"); }

    public void setUserId(string id) { userId = id; }

    public void init(string appKey, params string[] units)
    {
        this.appKey = appKey;
        adUnits.AddRange(units);
        if (adUnits.Contains(IronSourceAdUnits.REWARDED_VIDEO)) IronSourceEvents.AvailabilityChanged(true);
    }

    public bool isRewardedVideoAvailable() { return appKey != null && adUnits.Contains(IronSourceAdUnits.REWARDED_VIDEO); }

    // The video "plays" at once: the events fire before this returns.
    public void showRewardedVideo(string placementName)
    {
        if (!isRewardedVideoAvailable())
        {
            IronSourceEvents.ShowFailed(new IronSourceError());
            return;
        }
        Console.WriteLine("[Ad] ironSource rewarded video shown, placement " + placementName);
        // As on a phone, the app is paused while the ad is in front and resumed before the events arrive.
        UnityEngine.Engine.SendToAll("OnApplicationPause", true);
        UnityEngine.Engine.SendToAll("OnApplicationPause", false);
        IronSourceEvents.Watched(new IronSourcePlacement());
    }

    public void onApplicationPause(bool isPaused) { } // ads here do not depend on the app being in front
}

public static class IronSourceEvents
{
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;

    internal static void AvailabilityChanged(bool available) { Raise(onRewardedVideoAvailabilityChangedEvent, available); }
    internal static void ShowFailed(IronSourceError error) { Raise(onRewardedVideoAdShowFailedEvent, error); }

    // A video watched to the end: opened, started, ended, rewarded, closed.
    internal static void Watched(IronSourcePlacement placement)
    {
        Raise(onRewardedVideoAdOpenedEvent);
        Raise(onRewardedVideoAdStartedEvent);
        Raise(onRewardedVideoAdEndedEvent);
        Raise(onRewardedVideoAdRewardedEvent, placement);
        Raise(onRewardedVideoAdClosedEvent);
    }

    static void Raise(Action e) { foreach (Action h in Live(e)) h(); }
    static void Raise<T>(Action<T> e, T arg) { foreach (Action<T> h in Live(e)) h(arg); }

    // Handlers of destroyed objects (e.g. a manager left from an earlier engine) are skipped.
    static IEnumerable<Delegate> Live(Delegate e)
    {
        if (e == null) yield break;
        foreach (Delegate h in e.GetInvocationList())
            if (!(h.Target is UnityEngine.Object o) || o != null) yield return h;
    }
}
