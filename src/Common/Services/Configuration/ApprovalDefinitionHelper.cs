using System.Security.Principal;
using System.Xml.Serialization;

namespace ActiveRoles.Common.Services.Configuration {
	#region Person Approval Definition helpers

    /// <summary>
    /// Contains operations which simplify access to an approval definition
    /// </summary>
    public static class ApprovalDefinitionHelper
    {
        /// <summary>
        /// Gets the description of the specified approval level
        /// </summary>
        public static EscalationLevelDefinition GetEscalationLevel(this ApprovalDefinition definition,
            int number)
        {
            // Negative level numbers are never stored, so they return null without scanning.
            if (number < 0)
                return null;

            EscalationLevelDefinition result = null;
            // The whole list is scanned and the last match wins, so with duplicate Level values
            // the later entry is returned.
            foreach (EscalationLevelDefinition d in definition.EscalationLevels)
                if (d.Level == number)
                    result = d;

            return result;
        }

        /// <summary>
        /// Sets the description of an approval level
        /// </summary>
        /// <param name="definition">The approval definition</param>
        /// <param name="level">An <see cref="EscalationLevelDefinition"/> object
        /// which describes the approval level</param>
        public static void SetEscalationLevel(this ApprovalDefinition definition,
            EscalationLevelDefinition level)
        {
            // Negative levels are silently ignored rather than stored.
            if (level.Level < 0)
                return;

            int found = -1;
            // The last matching index is kept, so with duplicates only the later entry is
            // replaced; the earlier one stays.
            for (int i = 0; i < definition.EscalationLevels.Count; i++)
                if (level.Level == definition.EscalationLevels[i].Level)
                    found = i;

            if (found > -1)
                definition.EscalationLevels[found] = level;
            else
                definition.EscalationLevels.Add(level);
        }

        /// <summary>
        /// Checks whether an escalation level is configured
        /// </summary>
        /// <param name="number">The level to check</param>
        /// <returns><b>true</b> if the levels is configured; otherwise <b>false</b></returns>
        public static bool IsApprovalLevelConfigured(this ApprovalDefinition definition,
            int number)
        {
            if (number < 0)
                return false;

            // A level counts as configured only if it and every lower level from 0 exist with at
            // least one approver. For example, levels 0 and 2 with approvers but no level 1 make
            // level 2 unconfigured.
            for (int i = 0; i <= number; i++)
            {
                EscalationLevelDefinition level = definition.GetEscalationLevel(i);
                if (level == null || level.Approvers.Count == 0)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the configured escalation level with the highest index
        /// </summary>
        /// <returns> An <see cref="EscalationLevelDefinition"/> object
        /// which describes the escalation levels</returns>
        public static EscalationLevelDefinition GetLastConfiguredApprovalLevel(this ApprovalDefinition definition)
        {
            EscalationLevelDefinition result = null;

            // Stops at the first gap, so levels above a missing or empty level are never returned.
            // Returns null when level 0 is not configured.
            for (int i = 0; definition.IsApprovalLevelConfigured(i); i++)
                result = definition.GetEscalationLevel(i);

            return result;
        }

        /// <summary>
        /// Checks whether escalation to the next level is allowed
        /// </summary>
        /// <param name="currentLevelNumber">The number of the current level</param>
        /// <returns><b>true</b> if the escalation is allowed; otherwise <b>false</b></returns>
        public static  bool CanConfigureNextApprovalLevel(this ApprovalDefinition definition,
            int currentLevelNumber)
        {
            bool result = false;
            EscalationLevelDefinition escalationLevel =
                definition.GetEscalationLevel(currentLevelNumber);

            // The current level and every level below it must be configured before escalation can
            // be offered.
            if (escalationLevel != null && 
                definition.IsApprovalLevelConfigured(currentLevelNumber))
            {
                // && binds tighter than ||, so on-demand escalation alone is enough; a scheduled
                // escalation also needs a positive expiration period.
                if (escalationLevel.AllowEscalationOnDemand ||
                    escalationLevel.ScheduledExpirationAction == "Escalate" &&
                    escalationLevel.ScheduledExpirationPeriod > 0)
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Clear approval levels
        /// </summary>
        public static void ClearApprovalLevels(this ApprovalDefinition definition)
        {
            definition.EscalationLevels.Clear();
        }
    }

    #endregion
}
