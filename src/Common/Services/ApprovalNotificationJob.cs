/*
 * Carries the event type, operation and approval task for one notification.
 */
namespace ActiveRoles.Common.Services
{
    public class ApprovalNotificationJob
    {
        public string EventType { get; set; }
        public Operation Operation { get; set; }
        public ApprovalTask ApprovalTask { get; set; }
    }
}
