using System.Collections.Generic;

namespace ActiveRoles.Common.Services
{
    /// <summary>
    /// The fields are static but not readonly, so any assignment changes the value for the whole
    /// process.
    /// </summary>
    public static class ExecutionReportConstants
    {
        /// <summary>
        /// Prefixes for stage names, placed before other identifiers in the execution report.
        /// </summary>
        public static string PreStage = "PRE_";
        public static string PostStage = "POST_";
        public static string ApprovalBypassed = "ApprovalBypassed";
        public static string ApprovalAttributes = "ApprovalAttributes";
        public static string ApprovalTaskDetails = "ApprovalTaskDetails";
        public static string ApprovalTaskSettings = "ApprovalTaskSettings";
        /// <summary>
        /// Prefixes used when building IDs for report items and lists.
        /// </summary>
        public static string TextItemIDPrefix = "TextItem";
        public static string OperationItemIDPrefix = "OperationItem";
        public static string ListIDPrefix = "List";
        /// <summary>
        /// The default attribute table ID.
        /// </summary>
        public static string DefaultAttributeTableID = "DefaultAttributeTableID";
        /// <summary>
        /// The default object list ID
        /// </summary>
        public static string DefaultObjectListID = "DefaultObjectListID";
        /// <summary>
        /// The default column1 name.
        /// </summary>
        public static string DefaultColumn1Name = "Name";
        /// <summary>
        /// The default column2 name.
        /// </summary>
        public static string DefaultColumn2Name = "Old value";
        /// <summary>
        /// The default column3 name
        /// </summary>
        public static string DefaultColumn3Name = "New value";
    }
}
