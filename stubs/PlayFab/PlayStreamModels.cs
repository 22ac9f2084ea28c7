// Stand-in for the PlayFab client SDK (a sign-in and analytics service), not the real SDK: it talks
// to no server, creates no account and keeps everything in memory. Only what src calls, with the
// SDK's names.
// The base class and enums that src/PlayFab/PlayStreamModels/PlayStreamModels.cs needs; that file
// uses the enums only as field types, so each holds just a few of the SDK's values.

namespace PlayFab.PlayStreamModels
{
    /// <summary>Base of every PlayStream event data class.</summary>
    public abstract class PlayStreamEventBase
    {
    }

    public enum AlertLevel
    {
        Warning,
        Alert,
        Critical,
    }

    public enum AlertStates
    {
        Triggered,
        Recovered,
        ManuallyClosed,
    }

    public enum MetricUnit
    {
        Value,
        Count,
        Percent,
        Milliseconds,
    }

    public enum Region
    {
        USCentral,
        USEast,
        EUWest,
    }

    public enum NewsStatus
    {
        None,
        Unpublished,
        Published,
        Archived,
    }

    public enum StatisticResetIntervalOption
    {
        Never,
        Hour,
        Day,
        Week,
        Month,
    }

    public enum ContinentCode
    {
        AF,
        AN,
        AS,
        EU,
        NA,
        OC,
        SA,
    }

    public enum CountryCode
    {
        AF,
        AX,
        AL,
    }

    public enum PushNotificationPlatform
    {
        ApplePushNotificationService,
        GoogleCloudMessaging,
    }

    public enum LoginIdentityProvider
    {
        Unknown,
        PlayFab,
        Custom,
    }
}
