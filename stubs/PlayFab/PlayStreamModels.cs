// Stand-in for the PlayFab client SDK (a sign-in and analytics service), not the real SDK: it talks
// to no server, creates no account and keeps everything in memory. Only what src calls, with the
// SDK's names.
// The base class and enums that src/PlayFab/PlayStreamModels/PlayStreamModels.cs needs; that file
// uses the enums only as field types, so they hold no values.

namespace PlayFab.PlayStreamModels
{
    /// <summary>Base of every PlayStream event data class.</summary>
    public abstract class PlayStreamEventBase
    {
    }

    public enum AlertLevel
    {
    }

    public enum AlertStates
    {
    }

    public enum MetricUnit
    {
    }

    public enum Region
    {
    }

    public enum NewsStatus
    {
    }

    public enum StatisticResetIntervalOption
    {
    }

    public enum ContinentCode
    {
    }

    public enum CountryCode
    {
    }

    public enum PushNotificationPlatform
    {
    }

    public enum LoginIdentityProvider
    {
    }
}
