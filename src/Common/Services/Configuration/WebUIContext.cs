/*
 * Builds web interface links for notification tokens from a base address plus an operation or task
 * ID fixed at construction. Each property first checks that the flags allow its group of tokens:
 * operation, task or workflow. It then normalizes the base address and resolves a relative path
 * from WebUIConstants against it. Failures are logged and produce an empty link. The approve,
 * reject and escalate links return ApprovalLinkIds placeholders instead when approval by links is
 * on. Values are recomputed on every read, and each URL is passed through
 * MailMessageTemplate.Encode.
 */
using System;
using System.Diagnostics;

namespace ActiveRoles.Common.Services.Configuration
{
    public class WebUIContext
    {
        public WebUIContext( NotificationPreviewRequestFlags flags, string operationID,
            string taskID, string webInterfaceUrl, bool approvalByLinks )
        {
            this.flags = flags;
            this.operationID = operationID;
            this.taskID = taskID;
            this.webInterfaceUrl = webInterfaceUrl;
            this.approvalByLinks = approvalByLinks;
        }

        public string OperationDetailsURL
        {
            get
            {
                // Disallowed operation tokens or a missing base address give an empty string
                // without any logging.
                if ( !NotificationPreviewRequestFlagsHelper.IsOperationTokensAvaiable( flags ) || string.IsNullOrEmpty( webInterfaceUrl ) )
                    return string.Empty;

                string baseUrl = webInterfaceUrl.Trim();
                if ( baseUrl.EndsWith( "/" ) == false )
                    baseUrl = baseUrl + "/";

                string url = string.Empty;
                try
                {
                    // A base that is not absolute, such as "ui/", throws here. The catch turns
                    // that into a logged error and an empty link.
                    Uri webInterfaceAddress = new Uri( baseUrl, UriKind.Absolute );
                    Uri operationDetailsUri = new Uri( webInterfaceAddress,
                        string.Format( WebUIConstants.OperationDetailsURL, operationID ) );
                    url = operationDetailsUri.ToString();
                }

                catch ( Exception e )
                {
                    Trace.TraceError( "[WebUIContext.OperationDetailsURL]: {0}", e.Message );
                }

                return MailMessageTemplate.Encode( url );
            }
        }

        public string TaskDetailsURL
        {
            get
            {
                // Task links depend only on the task-token flag. A null taskID is formatted as an
                // empty string, not rejected.
                if ( !NotificationPreviewRequestFlagsHelper.IsTaskTokensAvaiable( flags )
                    || string.IsNullOrEmpty( webInterfaceUrl ) )
                    return string.Empty;

                string baseUrl = webInterfaceUrl.Trim();
                if ( baseUrl.EndsWith( "/" ) == false )
                    baseUrl = baseUrl + "/";

                string url = string.Empty;
                try
                {
                    Uri webInterfaceAddress = new Uri( baseUrl, UriKind.Absolute );
                    Uri taskDetailsUri = new Uri( webInterfaceAddress,
                        string.Format( WebUIConstants.TaskDetailsURL, taskID ) );
                    url = taskDetailsUri.ToString();
                }
                catch ( Exception e )
                {
                    Trace.TraceError( "[WebUIContext.TaskDetailsURL]: {0}", e.Message );
                }

                return MailMessageTemplate.Encode( url );
            }
        }

        public string PendingTasksURL
        {
            get
            {
                // This link carries no ID. Only the flag and the base address decide whether it is
                // produced.
                if ( !NotificationPreviewRequestFlagsHelper.IsTaskTokensAvaiable( flags ) )
                    return string.Empty;

                if ( string.IsNullOrEmpty( webInterfaceUrl ) )
                    return string.Empty;

                string baseUrl = webInterfaceUrl.Trim();
                if ( baseUrl.EndsWith( "/" ) == false )
                    baseUrl = baseUrl + "/";

                string url = string.Empty;
                try
                {
                    Uri webInterfaceAddress = new Uri( baseUrl, UriKind.Absolute );
                    Uri pendingTasksUri = new Uri( webInterfaceAddress,
                        WebUIConstants.PendingTasksURL );
                    url = pendingTasksUri.ToString();
                }
                catch ( Exception e )
                {
                    Trace.TraceError( "[WebUIContext.PendingTasksURL]: {0}", e.Message );
                }

                return MailMessageTemplate.Encode( url );
            }
        }

        public string ApproveTaskURL
        {
            get
            {
                if ( !NotificationPreviewRequestFlagsHelper.IsTaskTokensAvaiable( flags ) )
                    return string.Empty;

                // The placeholder is returned before the base address is checked and is not
                // encoded. With links enabled, the base address plays no part in this token.
                if ( approvalByLinks )
                    return ApprovalLinkIds.ApproveLink;

                if ( string.IsNullOrEmpty( webInterfaceUrl ) )
                    return string.Empty;

                string baseUrl = webInterfaceUrl.Trim();
                if ( baseUrl.EndsWith( "/" ) == false )
                    baseUrl = baseUrl + "/";

                string url = string.Empty;
                try
                {
                    Uri webInterfaceAddress = new Uri( baseUrl, UriKind.Absolute );
                    Uri approveTaskUri = new Uri( webInterfaceAddress,
                        string.Format( WebUIConstants.ApproveTaskURL, taskID ) );
                    url = approveTaskUri.ToString();
                }
                catch ( Exception e )
                {
                    Trace.TraceError( "[WebUIContext.ApproveTaskURL]: {0}", e.Message );
                }

                return MailMessageTemplate.Encode( url );
            }
        }

        public string RejectTaskURL
        {
            get
            {
                if ( !NotificationPreviewRequestFlagsHelper.IsTaskTokensAvaiable( flags ) )
                    return string.Empty;

                // Follows the same order as ApproveTaskURL: flags, then the link placeholder, then
                // the web address.
                if ( approvalByLinks )
                    return ApprovalLinkIds.RejectLink;

                if ( string.IsNullOrEmpty( webInterfaceUrl ) )
                    return string.Empty;

                string baseUrl = webInterfaceUrl.Trim();
                if ( baseUrl.EndsWith( "/" ) == false )
                    baseUrl = baseUrl + "/";

                string url = string.Empty;
                try
                {
                    Uri webInterfaceAddress = new Uri( baseUrl, UriKind.Absolute );
                    Uri rejectTaskUri = new Uri( webInterfaceAddress,
                        string.Format( WebUIConstants.RejectTaskURL, taskID ) );
                    url = rejectTaskUri.ToString();
                }
                catch ( Exception e )
                {
                    Trace.TraceError( "[WebUIContext.RejectTaskURL]: {0}", e.Message );
                }

                return MailMessageTemplate.Encode( url );
            }
        }

        public string EscalateTaskURL
        {
            get
            {
                if ( !NotificationPreviewRequestFlagsHelper.IsTaskTokensAvaiable( flags ) )
                    return string.Empty;

                // Follows the same order as ApproveTaskURL, with the escalate placeholder.
                if ( approvalByLinks )
                    return ApprovalLinkIds.EscalateLink;

                if ( string.IsNullOrEmpty( webInterfaceUrl ) )
                    return string.Empty;

                string baseUrl = webInterfaceUrl.Trim();
                if ( baseUrl.EndsWith( "/" ) == false )
                    baseUrl = baseUrl + "/";

                string url = string.Empty;
                try
                {
                    Uri webInterfaceAddress = new Uri( baseUrl, UriKind.Absolute );
                    Uri escalateTaskUri = new Uri( webInterfaceAddress,
                        string.Format( WebUIConstants.EscalateTaskURL, taskID ) );
                    url = escalateTaskUri.ToString();
                }
                catch ( Exception e )
                {
                    Trace.TraceError( "[WebUIContext.EscalateTaskURL]: {0}", e.Message );
                }

                return MailMessageTemplate.Encode( url );
            }
        }

        public string WorkflowRunHistoryURL
        {
            get
            {
                // Run history is controlled by the workflow-token flag, but the path is formatted
                // with the operation ID rather than the task ID.
                if ( !NotificationPreviewRequestFlagsHelper.IsWorkflowTokensAvaiable( flags ) || string.IsNullOrEmpty( webInterfaceUrl ) )
                    return string.Empty;

                string baseUrl = webInterfaceUrl.Trim();
                if ( baseUrl.EndsWith( "/" ) == false )
                    baseUrl = baseUrl + "/";

                string url = string.Empty;
                try
                {
                    Uri webInterfaceAddress = new Uri( baseUrl, UriKind.Absolute );
                    Uri runHistoryUri = new Uri( webInterfaceAddress,
                        string.Format( WebUIConstants.RunHistoryURL, operationID ) );
                    url = runHistoryUri.ToString();
                }

                catch ( Exception e )
                {
                    Trace.TraceError( "[WebUIContext.WorkflowRunHistoryURL]: {0}", e.Message );
                }

                return MailMessageTemplate.Encode( url );
            }
        }

        private readonly string operationID;
        private readonly string taskID;
        private readonly string webInterfaceUrl;
        private readonly bool approvalByLinks;
        private readonly NotificationPreviewRequestFlags flags;
    }
}
