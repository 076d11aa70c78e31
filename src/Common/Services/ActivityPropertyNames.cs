/*
 * Holds string keys for activity properties: whether the activity has a target, error count and
 * message, the modified flag, operation status, version, and the target object's DN and GUID.
 */
namespace ActiveRoles.Common.Services
{
    public static class ActivityPropertyNames
    {
        public const string IsActivityWithTarget = "IsActivityWithTarget";
        public const string ErrorCount = "ErrorCount";
        public const string ErrorMessage = "ErrorMessage";
        public const string Modified = "Modified";
        public const string OperationStatus = "OperationStatus";
        public const string TargetObjectDn = "TargetObjectDn";
        public const string TargetObjectGuid = "TargetObjectGuid";
        public const string Version = "Version";
    }
}
