/*
 * Holds the string keys that name approval task properties, such as task identity, status,
 * approver, timestamps, escalation cause and workflow links; each field's value is identical to
 * its own name, so the key text always matches the identifier used in code.
 */
using System;

namespace ActiveRoles.Common.Services
{
    public static class TaskPropertyNames
    {
        /// <summary>
        /// These are static fields rather than constants, so callers read their values at run time
        /// instead of having them compiled in.
        /// </summary>
        public static String ActiveNotificationConfigs = "ActiveNotificationConfigs";
        public static String ApproverSid = "ApproverSid";
        public static String AttrValue = "AttrValue";
        public static String Completed = "Completed";
        public static String CompletedBy = "CompletedBy";
        public static String Created = "Created";
        public static String GroupID = "GroupID";
        public static String MemberID = "MemberID";
        public static String Modified = "Modified";
        public static String OperationType = "OperationType";
        public static String RuleGuid = "RuleGuid";
        public static String TaskID = "TaskID";
        public static String TaskStatus = "TaskStatus";
        public static String TaskType = "TaskType";
        public static String StartTime = "StartTime";
        public static String EndTime = "EndTime";
        public static String ServerGuid = "ServerGuid";
        public static String WorkflowDefinitionID = "WorkflowDefinitionID";
        public static String WorkflowTaskID = "WorkflowTaskID";
        public static String ApprovalExpirationTime = "ApprovalExpirationTime";
        public static String EscalationCause = "EscalationCause";
        public static String Delegated = "Delegated";
        public static String RFIActivatedButton = "RFIActivatedButton";

        public static String ApprovalTaskTitle = "ApprovalTaskTitle";
    }
}
