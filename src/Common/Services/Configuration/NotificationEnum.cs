using System;
using System.Collections.Generic;

using System.Xml.Serialization;


namespace ActiveRoles.Common.Services.Configuration
{
    /// <summary>
    /// None = 0 means no mode; Immediate | Scheduled = 5, for example.
    /// </summary>
    [Flags]
    public enum NotificationModes
    {
        None = 0,
        Immediate = 1,
        Delayed = 2,
        Scheduled = 4,
        InPeriodMiddle = 8
    }


    public static class NotificationTemplateIDs
    {
        /// <summary>
        /// A notification will be sent to task participants when the task is created.
        /// </summary>
        public const string TaskCreated = "TaskCreated";

        /// <summary>
        /// A notification will be sent to task participants when someone approves the task.
        /// </summary>
        public const string TaskApproved = "TaskApproved";

        /// <summary>
        /// A notification will be sent to task participants when someone rejects the task.
        /// </summary>
        public const string TaskRejected = "TaskRejected";

        /// <summary>
        /// A notification will be sent to task participants when the operation completes without
        /// an error.
        /// </summary>
        public const string OperationPerformed = "OperationCompleted";

        /// <summary>
        /// A notification will be sent to task participants when the operation completes with
        /// an error.
        /// </summary>
        public const string OperationFailed = "OperationFailed";

        /// <summary>
        /// A notification will be sent to task participants when the operation is canceled.
        /// </summary>
        public const string OperationCanceled = "OperationCanceled";

        /// <summary>
        /// A notification will be sent to task participants when the task is reassigned.
        /// </summary>
        public const string TaskReassigned = "TaskReassigned";

        /// <summary>
        /// A notification will be sent to task participants when the task is escalated.
        /// </summary>
        public const string TaskEscalated = "TaskEscalatedToLevel1";

        /// <summary>
        /// Notification is sent when a workflow activity completes successfully.
        /// </summary>
        public const string OnActivitySuccess = "OnActivitySuccess";

        /// <summary>
        /// Notification is sent when a workflow activity encounters an error.
        /// </summary>
        public const string OnActivityError = "OnActivityError";

        /// <summary>
        /// Notification is sent to workflow's Notification activity participants, and
        /// a request for approval is sent to an approver participant, when the workflow
        /// begins execution of a subordinate activity.
        /// </summary>
        public const string OnActivityExecuting = "OnExecuting";

        /// <summary>
        /// Notification is sent when the workflow completes successfully.
        /// </summary>
        public const string OnWorkflowSuccess = "OnSuccess";

        /// <summary>
        /// Notification is sent when the workflow encounters an error.
        /// </summary>
        public const string OnWorkflowError = "OnError";

        /// <summary>
        /// Notification is sent when the automation workflow completes successfully.
        /// </summary>
        public const string OnAutomationWorkflowSuccess = "OnSuccess";

        /// <summary>
        /// Notification is sent when the automation workflow encounters an error.
        /// </summary>
        public const string OnAutomationWorkflowError = "OnError";
    }


    /// <summary>
    /// SaveToXml and LoadFromXml are meant to round-trip the same list of templates.
    /// </summary>
    public interface INotificationTemplatesSerializer
    {
        string SaveToXml(IEnumerable<NotificationTemplateInfo> templates);

        List<NotificationTemplateInfo> LoadFromXml(string xmlTemplates);
    }


    /// <summary>
    /// These are plain ints and not an enum, so no range check applies; the values To = 0, Cc = 1
    /// and Bcc = 2 are used directly as address kinds.
    /// </summary>
    public static class MailAddressTypes
    {
        public const int To = 0;
        public const int Cc = 1;
        public const int Bcc = 2;
    }


    /// <summary>
    /// The explicit values 0 and 1 fix the stored numbers.
    /// </summary>
    public enum NotificationScheduleKind
    {
        Daily = 0,
        Hourly = 1
    }
}
