/*
 * Names the activity success and error notification events as strings.
 */
namespace ActiveRoles.Common.Services
{
    public static class ActivityNotificationEvents
    {
        public const string OnError = "OnActivityError";
        public const string OnSuccess = "OnActivitySuccess";
    }

}
