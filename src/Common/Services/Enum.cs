using System;



namespace ActiveRoles.Common.Services
{
    /// <summary>
    /// The numeric values are not in declaration order, with Completed = 2 listed after AdOpReady =
    /// 6, so persisted or compared states depend on these exact numbers and not on position.
    /// </summary>
    public enum ArWorkflowState
    {
        None,
        Creating = 1,
        Executing = 3,
        WaitApproval = 5,
        AdOpReady = 6,
        /// <summary>
        /// Completed is 2, which is lower than Executing (3), so ordering comparisons on this enum
        /// do not follow workflow progress.
        /// </summary>
        Completed = 2,
        Failed = 7
    }

    public enum ArWorkflowOutData
    {
        None,
        NeedUnload,
        AskForApproval
    }

    public enum ArWorkflowInData
    {
        None,
        /// <summary>
        /// One of possible approver's replies
        /// </summary>
        Approve,
        /// <summary>
        /// One of possible approver's replies
        /// </summary>
        Reject,
        /// <summary>
        /// One of possible approver's replies
        /// </summary>
        Cancel,
        /// <summary>
        /// Change workflow should check the parameter after approval completion
        /// </summary>
        AdPassed,
        /// <summary>
        /// Error occured in approval executer module. Change workflow should check the parameter
        /// </summary>
        Error,
    }

    public enum ArWorkflowInSignals
    {
        None,
        /// <summary>
        /// Set in SaveAndRunWorkflow() function to request workflow instance to start execution
        /// (As it already exists when function is called, creation logic cannot be used directly.)
        /// </summary>
        BeginExecution,
        /// <summary>
        /// Actions for the target object/operation were approved
        /// </summary>
        Executing,
        /// <summary>
        /// Workflow is requesting approval for AD action before proceeding with it
        /// </summary>
        RequiredApproval,
        /// <summary>
        /// Several signals carry no doc comment; their meaning comes from the callers.
        /// </summary>
        ApprovalPassed,
        /// <summary>
        /// AD action is approved and it is safe to run it now
        /// </summary>
        AdOperationReady,
        AdOperationPassed,
        Complete,
        /// <summary>
        /// Workflow should enter failure handling logic
        /// </summary>
        Error
    }

    public enum ArsWorkflowExecutionResult
    {
        None,
        SuccessCompleted,
        ErrorCompleted,
        RequiredApproval
    }

    public enum ArsWorkflowType
    {
        ChangeWorkflow,
        AutomationWorkflow
    }

    public enum ArActivityExecutionResult
    {
        NotExecuted,
        Executing,
        Completed
    }

    public enum ArActivityCompletionCause
    {
        None,
        Success,
        Error
    }

    public static class OperationStatus
    {
        /// <summary>
        /// Operation has been canceled, and no further attempts will be made to resume it.
        /// </summary>
        public const string Canceled = "Canceled";

        /// <summary>
        /// Operation has completed successfully.
        /// </summary>
        public const string Completed = "Completed";

        /// <summary>
        /// Operation has been denied.
        /// </summary>
        public const string Denied = "Denied";

        /// <summary>
        /// Operation has completed with an error, and no further attempts will be made to resume it.
        /// </summary>
        public const string Failed = "Failed";

        /// <summary>
        /// Operation is in progress, which means ManagementService should process the operation
        /// in any (if applicable) available way until the operation completes.
        /// </summary>
        public const string InProgress = "InProgress";

        /// <summary>
        /// ManagementService will stop processing the operation, and the operation will stay in progress.
        /// </summary>
        public const string StopPending = "StopPending";

        /// <summary>
        /// Operation has not completed, and it requires user approval to resume it.
        /// </summary>
        public const string Pending = "Pending";
    }

    public static class OperationEvents
    {
        public const string OperationCanceled = "OperationCanceled";
        public const string OperationCompleted = "OperationCompleted";
        public const string OperationDenied = "OperationDenied";
        public const string OperationFailed = "OperationFailed";
    }

    public static class OperationActionNames
    {
        public const string Cancel = "Cancel";
        public const string StopWorkflow = "StopWorkflow";
    }

    public static class TaskTypes
    {
        public const string ApprovalTask = "ApprovalTask";
        public const string NotificationTask = "NotificationTask";
        public const string ScheduledLinkTask = "ScheduledLinkTask";
        public const string WorkflowTask = "WorkflowTask";
    }


    public static class TaskActionNames
    {
        public const string Approve = "Approve";
        public const string Reject = "Reject";
        public const string Cancel = "Cancel";
        public const string Escalate = "Escalate";
        public const string Reassign = "Reassign";
        public const string Cleanup = "Cleanup";
        public const string CancelScheduledLink = "CancelScheduledLink";
        public const string ActivateScheduledLink = "ActivateScheduledLink";
    }

    public static class TaskActionParameterNames
    {
        public const string UserName = "UserName";
        public const string Password = "Password";
        public const string Reason = "Reason";
        public const string WriteEvent = "WriteEvent";
        public const string LdapServer = "LdapServer";
        public const string Cause = "Cause";
        public const string AddedApprovers = "AddedApprovers";

        /// <summary>
        /// A string tag that specifies the caption of the Request For Information form button
        /// held in a workflow approval activity. If multiple approval activities have the same tag,
        /// each RFI form created by any of those activities is shown with the same list of buttons.
        /// </summary>
        public const string RFIButtonName = "RFIButtonName";
    }

    /// <summary>
    /// Replaced by WorkflowSubject; the strings Initiator and Approver keep the same values there.
    /// </summary>
    [System.Obsolete("use ActiveRoles.Common.Services.Configuration.WorkflowSubject instead")]
    public static class CommonParticipantTypes
    {
        public const string Initiator = "Initiator";
        public const string Approver = "Approver";
        public const string NotificationRecipient = "NotificationRecipient";
        public const string TargetUser = "TargetUser";
        public const string TargetGroup = "TargetGroup";
    }

    /// <summary>
    /// PRE and POST both require the ApprovalServer to be running.
    /// </summary>
    public enum ArsWorkflowStages
    {
        /// <summary>
        /// Web service will pass an approval request to the approval manager process before
        /// performing the operation.  In this case the ApprovalServer must be running.
        /// </summary>
        PRE,

        /// <summary>
        /// Web service will perform the operation, and after that perform approval if needed.
        /// In this case the ApprovalServer must be running.
        /// </summary>
        POST
    }

    public static class NotificationActivityEvents
    {
        /// <summary>
        /// These values match the workflow IDs in NotificationTemplateIDs, "OnSuccess", "OnError"
        /// and "OnExecuting", so changing one side breaks the match.
        /// </summary>
        public const string WorkflowCompletedSuccessfully = "OnSuccess";
        public const string WorkflowEncounteredAnError = "OnError";
        public const string OnExecuting = "OnExecuting";
    }

    public enum MailConfigurationType
    {
        SMTP = 0,
        EWS = 1
    }

    public static class MailMessageBodyFormats
    {
        public const string HTML = "HTML";
        public const string Outlook = "Outlook";
        public const string PlainText = "PlainText";
    }

    /// <summary>
    /// The flags are sparse single bits: 1, 2, 16, 32, 4096 and 1 &lt;&lt; 26 = 67108864.
    /// </summary>
    [System.Flags]
    public enum NotificationPreviewRequestFlags
    {
        None = 0,
        ChangeWorkflow = 1,
        AutomationWorkflow = 1 << 1,
        Approval = 1 << 4,
        Activity = 1 << 5,
        Workflow = 1 << 12,
        Preview = 1 << 26,

        /// <summary>
        /// All is Int32.MaxValue, so every non-negative bit is set, including bits that no member
        /// names yet.
        /// </summary>
        All = Int32.MaxValue
    }

    public static class WorkflowRequestTypes
    {
        public const string ApplicationDataSearch = "ApplicationDataSearch";
        public const string ExecuteOperationAction = "ExecuteOperationAction";
        public const string ExecuteTaskAction = "ExecuteTaskAction";
        public const string NotificationTemplatePreview = "NotificationTemplatePreview";
        public const string OperationSearch = "OperationSearch";
        public const string SaveApplicationData = "SaveApplicationData";
        public const string WorkflowTaskSearch = "WorkflowTaskSearch";
    }

    public enum WorkflowObjectFilterOperator
    {
        And,
        Or,
        Not,
        EqualityMatch,
        Substrings,
        GreaterOrEqual,
        LessOrEqual,
        Present,
        /// <summary>
        /// StartsWith and EndsWith are pinned to 10 and 11, leaving a gap after Present (7), so
        /// serialized operator numbers stay fixed.
        /// </summary>
        StartsWith = 10,
        EndsWith = 11
    }

    public enum WorkflowObjectSortDirection
    {
        Ascending,
        Descending
    }

    public enum WorkflowObjectSearchDirection
    {
        NextPage,
        PreviousPage
    }
}
