using System;
using System.Collections.Generic;

using ActiveRoles.Common.Services.Configuration;

namespace ActiveRoles.Common.Services
{   /// <summary>
    /// Provides methods related to <see cref="ApprovalTask"/>.
    /// </summary>
    public static class ApprovalTaskHelper
    {
        /// <summary>
        /// Returns a string representing the cause of escalation
        /// since approval process has been initiated.
        /// </summary>
        /// <param name="task">The approval task.</param>
        public static string GetConsolidatedEscalationCause(this ApprovalTask task)
        {
            // Scans every escalation level from index 0 upward until GetEscalationLevel returns
            // null. The first null ends the scan, so levels are taken to be contiguous.
            bool onDemandEscalation = false;
            bool timeoutEscalation = false;
            int levelIndex = 0;
            while (true)
            {
                EscalationLevel level = task.GetEscalationLevel(levelIndex++);
                if (level == null)
                    break;
                if (level.EscalationCause == ApprovalEscalationCause.OnDemand)
                    onDemandEscalation = true;
                if (level.EscalationCause == ApprovalEscalationCause.Timeout)
                    timeoutEscalation = true;
            }
            // Both causes seen gives Any, one gives that cause, and neither gives null. Other
            // cause values found on levels are ignored.
            if (onDemandEscalation && timeoutEscalation)
                return ApprovalEscalationCause.Any;
            if (onDemandEscalation)
                return ApprovalEscalationCause.OnDemand;
            if (timeoutEscalation)
                return ApprovalEscalationCause.Timeout;
            return null;
        }

        /// <summary>
        /// Returns a string representing whether the approval task has been delegated or not
        /// since approval process has been initiated.
        /// </summary>
        /// <param name="task">The approval task.</param>
        public static string GetIsDelegatedProperty(this ApprovalTask task)
        {
            // Any level with at least one reassignment counts. The result is the string "true" or
            // null, never "false".
            bool delegated = false;
            int levelIndex = 0;
            while (true)
            {
                EscalationLevel level = task.GetEscalationLevel(levelIndex++);
                if (level == null)
                    break;
                if (level.Reassignment.Count > 0)
                    delegated = true;
            }
            if (!delegated)
                return null;
            return "true";
        }

        /// <summary>
        /// Returns a <see cref="EscalationActionInfo"/> object for the given task,
        /// providing details of the last escalation action performed by the task.
        /// Returns null if the task did not yet perform any escalation.
        /// </summary>
        /// <param name="task">The approval task.</param>
        public static EscalationActionInfo GetLastActionInfo(this ApprovalTask task)
        {
            // Only the current level is examined. A reassignment on it takes precedence over the
            // escalation that created the level.
            EscalationLevel level = GetCurrentLevel(task);
            if (level == null)
                return null;
            EscalationActionInfo actionInfo = new EscalationActionInfo();
            if (level.Reassignment.Count > 0)
            {
                // The last entry in Reassignment is the most recent, since AddReassignmentData
                // appends to the end.
                ReassignmentData reassignment = level.Reassignment[level.Reassignment.Count - 1];
                actionInfo.Action = "Reassign";
                actionInfo.Reason = reassignment.ReassignmentReason;
                actionInfo.DateTime = reassignment.DateTime;
                actionInfo.Initiator = reassignment.ReassignmentInitiator;
                return actionInfo;
            }
            actionInfo.Action = "Escalate";
            actionInfo.Reason = level.EscalationReason;
            actionInfo.Initiator = level.EscalationInitiator;
            // EscalationDateTime is unset on the first level, which CreateFirstApprovalLevel
            // builds. In that case DateTime keeps its default value.
            if (level.EscalationDateTime != null)
                actionInfo.DateTime = (DateTime)level.EscalationDateTime;
            return actionInfo;
        }

        /// <summary>
        /// Returns the scheduled escalation time for the given task,
        /// or null if no default escalation time was set for the escalation level.
        /// </summary>
        /// <param name="task">The approval task.</param>
        public static DateTime? GetExpirationTime(this ApprovalTask task)
        {
            EscalationLevel level = GetCurrentLevel(task);
            if (level == null)
                return null;
            return level.ScheduledExpirationTime;
        }

        /// <summary>
        /// Returns a TimeSpan that represents the time
        /// left before default escalation deadline (MaxValue if not set).
        /// </summary>
        /// <param name="task">Approval task instance.</param>
        public static TimeSpan GetRemainingEscalationTime(this ApprovalTask task)
        {
            DateTime? expTime = task.GetExpirationTime();
            if (!expTime.HasValue)
                return TimeSpan.MaxValue;
            // The result is negative once the deadline has passed. It assumes
            // ScheduledExpirationTime is in UTC; a local-time value would skew it by the UTC
            // offset.
            return expTime.Value - DateTime.UtcNow;
        }

        /// <summary>
        /// Creates the first approval escalation level in the approval task.
        /// </summary>
        /// <param name="task">The approval task.</param>
        /// <param name="definitionLevel">The starting approval
        /// configuration that the first escalation level is based on.</param>
        /// <param name="approvers">The approvers assigned at
        /// the first escalation level.</param>
        /// <param name="now">The creation time for the first escalation level.</param>
        public static void CreateFirstApprovalLevel(this ApprovalTask task, EscalationLevelDefinition definitionLevel, ObjectInformationList approvers, DateTime now)
        {
            EscalationLevel level = new EscalationLevel(definitionLevel.Level);
            level.AllowEscalationOnDemand = definitionLevel.AllowEscalationOnDemand;
            level.AllowReassignment = definitionLevel.AllowReassignment;
            level.Approvers.AddRange(approvers);
            level.ScheduledExpirationAction = definitionLevel.ScheduledExpirationAction;
            // A period of zero or less leaves the level with no deadline, so
            // GetRemainingEscalationTime then returns TimeSpan.MaxValue.
            if (definitionLevel.ScheduledExpirationPeriod > 0)
                level.ScheduledExpirationTime = GetExpirationDate(now, definitionLevel.ScheduledExpirationPeriod, definitionLevel.ExpirationPeriodIncludesWeekDaysOnly);
            task.AddEscalationLevel(level);
        }

        /// <summary>
        /// Creates an approval escalation level in the approval task.
        /// </summary>
        /// <param name="task">The approval task.</param>
        /// <param name="definitionLevel">The target approval configuration
        /// that the new escalation level is based on.</param>
        /// <param name="approvers">The approvers assigned at the new escalation level.</param>
        /// <param name="now">The escalation time.</param>
        /// <param name="escalationInitiator">The information about who
        /// is initiated the escalation.</param>
        /// <param name="escalationReason">The reason of escalation.</param>
        /// <param name="escalationCause">The cause of escalation.</param>
        public static void CreateApprovalLevel(this ApprovalTask task, EscalationLevelDefinition definitionLevel, ObjectInformationList approvers, DateTime now, InitiatorInformation escalationInitiator, string escalationReason, string escalationCause)
        {
            // Same setup as the first level, plus the escalation time, cause, initiator and reason
            // that GetLastActionInfo and the GetLastEscalation methods read.
            EscalationLevel level = new EscalationLevel(definitionLevel.Level);
            level.AllowEscalationOnDemand = definitionLevel.AllowEscalationOnDemand;
            level.AllowReassignment = definitionLevel.AllowReassignment;
            level.Approvers.AddRange(approvers);
            level.ScheduledExpirationAction = definitionLevel.ScheduledExpirationAction;
            if (definitionLevel.ScheduledExpirationPeriod > 0)
                level.ScheduledExpirationTime = GetExpirationDate(now, definitionLevel.ScheduledExpirationPeriod, definitionLevel.ExpirationPeriodIncludesWeekDaysOnly);
            level.EscalationDateTime = now;
            level.EscalationCause = escalationCause;
            level.EscalationInitiator = escalationInitiator;
            level.EscalationReason = escalationReason;
            task.AddEscalationLevel(level);
        }

        /// <summary>
        /// Adds a reassignment information.
        /// </summary>
        /// <param name="task">The approval task.</param>
        /// <param name="addedApprovers">The approvers that has been
        /// added during the reassignment.</param>
        /// <param name="initiator">The information about who is
        /// initiated the reassignment.</param>
        /// <param name="reason">The reason for reassignment.</param>
        /// <param name="dateTime">The reassignment time.</param>
        public static void AddReassignmentData(this ApprovalTask task, ObjectInformationList addedApprovers, InitiatorInformation initiator, string reason, DateTime dateTime)
        {
            ReassignmentData data = new ReassignmentData();
            data.AddedApprovers.AddRange(addedApprovers.ToArray());
            data.ReassignmentInitiator = initiator;
            data.ReassignmentReason = reason;
            data.DateTime = dateTime;
            // The data is built before the level is checked. With no current level it throws, and
            // nothing is recorded.
            EscalationLevel level = task.GetCurrentLevel();
            if (level == null)
                throw new InvalidOperationException("EscalationLevel");
            level.Reassignment.Add(data);
        }

        /// <summary>
        /// Gets the current escalation level of the given approval task.
        /// </summary>
        /// <param name="task">The approval task.</param>
        public static EscalationLevel GetCurrentLevel(this ApprovalTask task)
        {
            // EscalationLevelNumber is used as an index into the escalation levels. A number with
            // no level gives null, which callers here treat as "no level yet".
            return task.GetEscalationLevel(task.EscalationLevelNumber);
        }

        /// <summary>
        /// Gets information about who initiated the last escalation.
        /// </summary>
        /// <param name="task">The approval task.</param>
        public static InitiatorInformation GetLastEscalationInitiator(this ApprovalTask task)
        {
            EscalationLevel level = task.GetCurrentLevel();
            if(level == null)
                return null;
            return level.EscalationInitiator;
        }

        /// <summary>
        /// Gets the cause of the last escalation.
        /// </summary>
        /// <param name="task">The approval task.</param>
        public static string GetLastEscalationCause(this ApprovalTask task)
        {
            EscalationLevel level = task.GetCurrentLevel();
            // This returns ApprovalEscalationCause.None rather than null when there is no level,
            // unlike the other GetLast methods.
            if (level == null)
                return ApprovalEscalationCause.None;
            return level.EscalationCause;
        }

        /// <summary>
        /// Gets information about who initiated the last reassignment.
        /// </summary>
        /// <param name="task">The approval task.</param>
        /// <returns>The information about who initiated the last reassignment or null.</returns>
        public static InitiatorInformation GetLastReassignmentInitiator(this ApprovalTask task)
        {
            EscalationLevel level = task.GetCurrentLevel();
            if (level == null)
                return null;
            int reassignmentCount = level.Reassignment.Count;
            if (reassignmentCount == 0)
                return null;
            return level.Reassignment[reassignmentCount - 1].ReassignmentInitiator;
        }

        /// <summary>
        /// Gets the last escalation expiration action.
        /// </summary>
        /// <param name="task">The approval task.</param>
        /// <returns>The last escalation expiration action or null.</returns>
        public static string GetLastScheduledExpirationAction(this ApprovalTask task)
        {
            EscalationLevel level = task.GetCurrentLevel();
            if (level == null)
                return null;
            return level.ScheduledExpirationAction;
        }

        /// <summary>
        /// Gets the list of approvers that has been added during the last reassignment.
        /// </summary>
        /// <param name="task">The approval task.</param>
        /// <returns>The list of approvers that has been added during the last reassignment or null.</returns>
        public static ObjectInformationList GetLastAddedApprovers(this ApprovalTask task)
        {
            EscalationLevel level = task.GetCurrentLevel();
            if (level == null)
                return null;
            int reassignmentCount = level.Reassignment.Count;
            if (reassignmentCount == 0)
                return null;
            return level.Reassignment[reassignmentCount - 1].AddedApprovers;
        }
        /// <summary>
        /// Returns now plus expirationPeriod, a count of ticks. When includesWeekDaysOnly is set,
        /// the count skips weekends and the result never falls on a Saturday or Sunday.
        /// </summary>
        private static DateTime GetExpirationDate(DateTime now, long expirationPeriod, bool includesWeekDaysOnly)
        {
            if (includesWeekDaysOnly)
            {
                DateTime newTime = now;
                // A weekend start is moved to Monday at midnight, so the period starts counting
                // from the beginning of the working week.
                if (newTime.DayOfWeek == DayOfWeek.Saturday || newTime.DayOfWeek == DayOfWeek.Sunday)
                {
                    if (newTime.DayOfWeek == DayOfWeek.Saturday)
                        newTime = newTime.AddDays(2);
                    if (newTime.DayOfWeek == DayOfWeek.Sunday)
                        newTime = newTime.AddDays(1);
                    newTime = newTime.AddHours(-1 * newTime.Hour);
                    newTime = newTime.AddMinutes(-1 * newTime.Minute);
                    newTime = newTime.AddSeconds(-1 * newTime.Second);
                    newTime = newTime.AddMilliseconds(-1 * newTime.Millisecond);
                }
                DayOfWeek startDay = newTime.DayOfWeek;
                newTime = newTime.AddTicks(expirationPeriod);
                TimeSpan span = new TimeSpan(expirationPeriod);
                // Two weekend days are added for every whole 5 days of the period. For example, 7
                // days from Monday 09:00 lands on Monday 09:00 a week later, then 1×2 extra days
                // makes it Wednesday 09:00.
                int weeks = span.Days / 5;
                newTime = newTime.AddDays(2 * weeks);
                // The days left over after the whole weeks skip the weekend too when they land on
                // it or pass it (an earlier weekday than the start's), keeping the time of day.
                // For example, 4 days from Friday end on Thursday.
                if (newTime.DayOfWeek == DayOfWeek.Saturday || newTime.DayOfWeek < startDay)
                    newTime = newTime.AddDays(2);
                return newTime;
            }
            return now.AddTicks(expirationPeriod);
        }
    }
}
