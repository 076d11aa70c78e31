/*
 * Names the string values used for AttestationReview.Status and for review events. Status checks
 * use plain string equality, so these literals must match the stored text exactly. Events lists
 * the four event names in a fixed order inside a ReadOnlyCollection.
 */
using System;
using System.Collections.ObjectModel;

namespace ActiveRoles.Common.Services.Configuration
{
    [Obsolete]
    public class AttestationReviewStatus
    {
        public const string Ongoing = "Ongoing";
        public const string Finished = "Finished";
        public const string Error = "Error";
    }

    #region AttestationReviewEvents

    [Obsolete]
    public static class AttestationReviewEvents
    {
        public const String ReviewStarted = "ReviewStarted";
        public const String RemindingNeeded = "RemindingNeeded";
        public const String ReviewPeriodFinished = "ReviewPeriodFinished";
        public const String NoOwnerGroupsDetected = "NoOwnerGroupsDetected";

        public static ReadOnlyCollection<String> Events = new ReadOnlyCollection<String>(
            new String[] {
                ReviewStarted,
                RemindingNeeded,
                ReviewPeriodFinished,
                NoOwnerGroupsDetected
                });
    }

    #endregion
}
