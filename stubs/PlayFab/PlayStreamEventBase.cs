// Stand-in for the PlayFab SDK's PlayFab.PlayStreamModels.PlayStreamEventBase and the enums that src/PlayFab/PlayStreamModels uses.
namespace PlayFab.PlayStreamModels
{
    public class PlayStreamEventBase
    {
    }

    public enum NewsStatus { None, Unpublished, Published, Archived }

    public enum MetricUnit { Value, Count, Percent, Milliseconds }

    public enum StatisticResetIntervalOption { Never, Hour, Day, Week, Month }

    public enum LoginIdentityProvider { Unknown, PlayFab, Custom, Facebook }

    public enum PushNotificationPlatform { ApplePushNotificationService, GoogleCloudMessaging }
}
