/*
 * Holds payload classes for PlayFab PlayStream title events, derived from PlayStreamEventBase, and
 * the [Serializable] value types they refer to. They have public fields and no logic, so filling
 * and reading them is left to the code that handles events. Nullable fields let a missing value
 * stay null, while non-nullable ones fall back to their type's default and cannot be told apart
 * from an explicit default.
 */
using System;
using System.Collections.Generic;

namespace PlayFab.PlayStreamModels
{
    /// <summary>
    /// Level and AlertState are nullable, so an event without them stays null instead of taking the
    /// enum's first member.
    /// </summary>
    public class TitleHighErrorRateEventData : PlayStreamEventBase
    {
        public string GraphUrl;
        public string AlertEventId;
        public string API;
        public string ErrorCode;
        public AlertLevel? Level;
        public AlertStates? AlertState;
    }

    /// <summary>
    /// The email address and reset id are plain strings with no format check here.
    /// </summary>
    public class TitleInitiatedPlayerPasswordResetEventData : PlayStreamEventBase
    {
        public string PlayerId;
        public string PlayerRecoveryEmailAddress;
        public string PasswordResetId;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// Previous and new price and value are nullable doubles, so either side can be left unset.
    /// </summary>
    public class TitleLimitChangedEventData : PlayStreamEventBase
    {
        public string LimitId;
        public string LimitDisplayName;
        public MetricUnit? Unit;
        public string TransactionId;
        public double? PreviousPriceUSD;
        public double? PreviousValue;
        public double? PriceUSD;
        public double? Value;
    }

    /// <summary>
    /// MinFreeGameSlots and MaxGamesPerHost are plain ints, so a missing value reads as 0, the same
    /// as an explicit zero.
    /// </summary>
    public class TitleModifiedGameBuildEventData : PlayStreamEventBase
    {
        public string BuildId;
        public List<Region> Regions;
        public int MinFreeGameSlots;
        public int MaxGamesPerHost;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// DateCreated is not nullable and falls back to DateTime.MinValue when unset, while Status can
    /// be null.
    /// </summary>
    public class TitleNewsUpdatedEventData : PlayStreamEventBase
    {
        public string NewsId;
        public string NewsTitle;
        public DateTime DateCreated;
        public NewsStatus? Status;
    }

    public class TitlePermissionsPolicyChangedEventData : PlayStreamEventBase
    {
        public string PolicyName;
        public string NewPolicy;
        public string UserId;
        public string DeveloperId;
    }

    public class TitlePublishedCloudScriptEventData : PlayStreamEventBase
    {
        public int Revision;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// Adds level names and the acting UserId and DeveloperId to the fields of
    /// TitleLimitChangedEventData.
    /// </summary>
    public class TitleRequestedLimitChangeEventData : PlayStreamEventBase
    {
        public string LimitId;
        public string LimitDisplayName;
        public MetricUnit? Unit;
        public string TransactionId;
        public string PreviousLevelName;
        public double? PreviousPriceUSD;
        public double? PreviousValue;
        public string LevelName;
        public double? PriceUSD;
        public double? Value;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// ScheduledTask is a NameId here, while the started and updated task events use
    /// NameIdentifier. The two types have the same fields but are separate classes and cannot be
    /// assigned to each other.
    /// </summary>
    public class TitleScheduledCloudScriptExecutedEventData : PlayStreamEventBase
    {
        public NameId ScheduledTask;
        public string FunctionName;
        public ExecuteCloudScriptResult CloudScriptExecutionResult;
    }

    /// <summary>
    /// Disabled, Deleted and ExpiryDate are nullable, so an unchanged setting can be left out.
    /// </summary>
    public class TitleSecretKeyEventData : PlayStreamEventBase
    {
        public string SecretKeyId;
        public string SecretKeyName;
        public bool? Disabled;
        public DateTime? ExpiryDate;
        public bool? Deleted;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// Parameter is typed object and holds whatever value the event carries.
    /// </summary>
    public class TitleStartedTaskEventData : PlayStreamEventBase
    {
        public NameIdentifier ScheduledTask;
        public string TaskType;
        public object Parameter;
        public string TaskInstanceId;
        public string ScheduledByUserId;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// StatisticVersion is uint here but int in PlayerStatistic.
    /// </summary>
    public class TitleStatisticVersionChangedEventData : PlayStreamEventBase
    {
        public string StatisticName;
        public uint StatisticVersion;
        public StatisticResetIntervalOption? ScheduledResetInterval;
        public DateTime? ScheduledResetTime;
    }

    /// <summary>
    /// Deleted is a plain bool here, unlike the nullable one in TitleSecretKeyEventData.
    /// </summary>
    public class TitleStoreUpdatedEventData : PlayStreamEventBase
    {
        public string CatalogVersion;
        public string StoreId;
        public bool Deleted;
        public string UserId;
        public string DeveloperId;
    }

    public class TitleUpdatedTaskEventData : PlayStreamEventBase
    {
        public NameIdentifier ScheduledTask;
        public bool HasRenamed;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// [Serializable] marks these nested types for .NET and Unity serialization.
    /// </summary>
    [Serializable]
    public class CouponGrantedInventoryItem
    {
        public string InstanceId;
        public string ItemId;
        public string CatalogVersion;
    }

    [Serializable]
    public class LogStatement
    {
        /// <summary>
        /// Level is a free string rather than an enum, and Data is an untyped object.
        /// </summary>
        public string Level;
        public string Message;
        public object Data;
    }

    [Serializable]
    public class ScriptExecutionError
    {
        public string Error;
        public string Message;
        public string StackTrace;
    }

    /// <summary>
    /// Pairs the function's result and logs with cost figures. MemoryConsumedBytes is a uint, so it
    /// cannot exceed 4,294,967,295.
    /// </summary>
    [Serializable]
    public class ExecuteCloudScriptResult
    {
        public string FunctionName;
        public int Revision;
        public object FunctionResult;
        public List<LogStatement> Logs;
        public double ExecutionTimeSeconds;
        public double ProcessorTimeSeconds;
        public uint MemoryConsumedBytes;
        public int APIRequestsIssued;
        public int HttpRequestsIssued;
        public ScriptExecutionError Error;
    }

    /// <summary>
    /// ContinentCode and CountryCode are not nullable here but are nullable in EventLocation;
    /// Latitude and Longitude are nullable in both.
    /// </summary>
    [Serializable]
    public class PlayerLocation
    {
        public ContinentCode ContinentCode;
        public CountryCode CountryCode;
        public string City;
        public double? Latitude;
        public double? Longitude;
    }

    /// <summary>
    /// AttributedAt is not nullable and reads as DateTime.MinValue when unset.
    /// </summary>
    [Serializable]
    public class AdCampaignAttribution
    {
        public string Platform;
        public string CampaignId;
        public DateTime AttributedAt;
    }

    [Serializable]
    public class PushNotificationRegistration
    {
        public PushNotificationPlatform? Platform;
        public string NotificationEndpointARN;
    }

    /// <summary>
    /// Platform is nullable, so an account without a known provider stays null.
    /// </summary>
    [Serializable]
    public class PlayerLinkedAccount
    {
        public LoginIdentityProvider? Platform;
        public string PlatformUserId;
        public string Username;
        public string Email;
    }

    [Serializable]
    public class PlayerStatistic
    {
        public string Id;
        public int StatisticVersion;
        public int StatisticValue;
        public string Name;
    }

    [Serializable]
    public class NameIdentifier
    {
        public string Name;
        public string Id;
    }

    /// <summary>
    /// Every flag is a plain bool, so an unset flag reads as false.
    /// </summary>
    [Serializable]
    public class APISettings
    {
        public bool AllowClientToAddVirtualCurrency;
        public bool AllowClientToSubtractVirtualCurrency;
        public bool AllowClientToPostPlayerStatistics;
        public bool AllowClientToStartGames;
        public bool AllowServerToDeleteUsers;
        public bool UseSandboxPayments;
        public bool UseExternalGameServerProvider;
        public bool AllowNonUniquePlayerDisplayNames;
    }

    [Serializable]
    public class EventLocation
    {
        public ContinentCode? ContinentCode;
        public CountryCode? CountryCode;
        public string City;
        public double? Latitude;
        public double? Longitude;
    }

    [Serializable]
    public class NameId
    {
        public string Name;
        public string Id;
    }

    /// <summary>
    /// The parent trigger and event ids link this event to the one that caused it.
    /// </summary>
    [Serializable]
    public class PlayStreamEventHistory
    {
        public string ParentTriggerId;
        public string ParentEventId;
        public bool TriggeredEvents;
    }
}
