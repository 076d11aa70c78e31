/*
 * Holds relative Web UI paths; those containing {0} are composite format strings that expect one
 * argument, such as an item, run or review id.
 */
using System;

namespace ActiveRoles.Common.Services.Configuration
{
    /// <summary>
    /// Class hosts ActiveRoles WebUI constants.
    /// </summary>
    public class WebUIConstants
    {
        public static string OperationDetailsURL = @"Approval/SearchResult.aspx?TaskID=QUICK_SEARCH&itemID={0}";
        public static string TaskDetailsURL = @"Approval/SearchResult.aspx?TaskID=TASK_BY_ID&itemID={0}";
        /// <summary>
        /// Unlike the task links around it, this one takes no argument.
        /// </summary>
        public static string PendingTasksURL = @"Approval/SearchResult.aspx?TaskID=TASKS_TO_COMPLETE";
        /// <summary>
        /// The approve, reject and escalate links differ from TaskDetailsURL only by the Action
        /// parameter.
        /// </summary>
        public static string ApproveTaskURL = @"Approval/SearchResult.aspx?TaskID=TASK_BY_ID&itemID={0}&Action=approve";
        public static string RejectTaskURL = @"Approval/SearchResult.aspx?TaskID=TASK_BY_ID&itemID={0}&Action=reject";
        public static string EscalateTaskURL = @"Approval/SearchResult.aspx?TaskID=TASK_BY_ID&itemID={0}&Action=escalate";
        public static string RunHistoryURL = @"ARS/Dialogs/RunHistoryFragment.aspx?runId={0}";
        public static string AttestationReviewsURL = @"SelfService/Attestation/ReviewGroupsToCertify.aspx";
        public static string CurrentAttestationReviewURL = @"SelfService/Attestation/ReviewGroupsToCertify.aspx?review={0}";
        /// <summary>
        /// Static fields initialize in textual order, so this gets the value of
        /// AttestationReviewsURL; since neither is readonly, a later reassignment of one does not
        /// change the other.
        /// </summary>
        public static string AttestationReviewURL = AttestationReviewsURL;
    }

}
