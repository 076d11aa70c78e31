using System;

namespace ActiveRoles.Common.Services
{
    /// <summary>
    /// Represents information about a workflow execution context, associated with a section
    /// of the execution report.
    /// </summary>
    public class ExecutionReportContext
    {
        /// <summary>
        /// ID of the relevant section in the execution report.
        /// </summary>
        public string SectionID;
        /// <summary>
        /// Name of the workflow that the section in the execution report corresponds to.
        /// </summary>
        public string WorkflowName;
        /// <summary>
        /// GUID of the workflow that the section in the execution report corresponds to.
        /// </summary>
        public Guid WorkflowGuid;
        /// <summary>
        /// Indicates whether the section in the execution report corresponds to
        /// a workflow activity.
        /// </summary>
        public bool IsActivitySection;
        /// <summary>
        /// The directory object name that the section in the execution report correspond to.
        /// </summary>
        public string ActivityTarget;
        /// <summary>
        /// Initializes an instance of the ExecutionReportContext class,
        /// using the specified execution context information as the values
        /// of the corresponding members.
        /// </summary>
        public ExecutionReportContext(string sectionID, string workflowName, Guid workflowGuid, bool isActivitySection, string activityTarget)
        {
            // Values are stored as given, with no checks.
            SectionID = sectionID;
            WorkflowName = workflowName;
            WorkflowGuid = workflowGuid;
            IsActivitySection = isActivitySection;
            ActivityTarget = activityTarget;
        }
    }
}
