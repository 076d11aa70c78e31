/*
 * Declares shared enums, string-constant tables and small interfaces for workflow configuration:
 * attestation settings, schedule calendar values, parameter types, workflow subjects, and
 * operation, scope and initiator filters. Schedule values come in two styles. Months and week days
 * are bit-flag enums that can be combined, while week-of-month positions are signed sequence
 * numbers where -1 means last. A second namespace at the end holds a computer-role enum.
 */
using System;
using System.Xml.Serialization;


namespace ActiveRoles.Common.Services.Configuration
{
    /// <summary>
    /// Obsolete carries no message, so each use of this and the other attestation enums below draws
    /// a compiler warning naming no replacement.
    /// </summary>
    [Obsolete]
    public enum AttestationAttributeAction
    {
        Escalate,
        Clear,
        Set
    }

    [Obsolete]
    public enum AttestationRemediationAction
    {
        Escalate,
        Deprovision,
        Delete,
        PerAttribute
    }

    /// <summary>
    /// Apart from None the values are distinct powers of two, so Manager | Self gives 10 and each
    /// reviewer kind can be tested by its own bit.
    /// </summary>
    [Obsolete]
    public enum AttestationReviewerType
    {
        None = 0,
        ManagedBy = 1,
        Manager = 2,
        SecondaryOwner = 4,
        Self = 8
    }

    [Obsolete]
    public enum AttestationTargetCategory
    {
        Users,
        Contacts,
        Groups,
        Computers,
        Printers,
        SharedFolders,
        OrganizationalUnits,
        Custom
    }

    [Obsolete]
    public enum AttestationUseCases
    {
        GroupMembership,
        Subordinates,
        ServiceAccounts,
        UserSelf,
        /// <summary>
        /// Custom is 99 while the others run 0 to 3, so its number stays apart from the sequential
        /// ones.
        /// </summary>
        Custom = 99
    }

    [Obsolete]
    public enum ConditionType
    {
        /// <summary>
        /// Numbering starts at 1, so default(ConditionType), which is 0, matches no named member.
        /// </summary>
        IncludeQuery = 1,
        ExcludeQuery = 2,
        IncludeExplicitly = 3,
        ExcludeExplicitly = 4
    }

    public enum SequenceNumberEnum
    {
        /// <summary>
        /// every is 0, first to fourth take 1 to 4 by implicit increment, and last is -1, outside
        /// that range.
        /// </summary>
        every = 0,
        first,
        second,
        third,
        fourth,
        last = -1
    }

    /// <summary>
    /// Each month owns one bit, from January at 0x1 to December at 0x800. All is 0xfff, the union
    /// of all twelve, and January | March is 0x5.
    /// </summary>
    [Flags]
    public enum ArsMonthEnum { Undefined = 0x0, January = 0x1, February = 0x2, March = 0x4, April = 0x8, May = 0x10, June = 0x20, July = 0x40, August = 0x80, September = 0x100, October = 0x200, November = 0x400, December = 0x800, All = 0xfff };

    public enum ArsMonthWeekNumberEnum
    {
        /// <summary>
        /// Each member takes its number from SequenceNumberEnum, so casting between the two keeps
        /// the meaning: First is 1, Last is -1, and Undefined shares 0 with every.
        /// </summary>
        Undefined = SequenceNumberEnum.every,
        First = SequenceNumberEnum.first,
        Second = SequenceNumberEnum.second,
        Third = SequenceNumberEnum.third,
        Fourth = SequenceNumberEnum.fourth,
        Last = SequenceNumberEnum.last
    }

    public enum ArsMonthDayType
    {
        Undefined = 0,
        Number = 1,
        WeekDay = 2
    }

    [Flags]
    public enum ArsWeekDayEnum
    {
        /// <summary>
        /// Monday through Sunday take bits 0x1 to 0x40 and All is 0x7f, the union of all seven;
        /// Monday | Friday is 0x11.
        /// </summary>
        Undefined = 0x0, Monday = 0x1, Tuesday = 0x2, Wednesday = 0x4, Thursday = 0x8,
        Friday = 0x10, Saturday = 0x20, Sunday = 0x40, All = 0x7f
    }

    public enum AccountType
    {
        LaunchingUser,
        ServiceAccount
    }


    /// <summary>
    /// Several values differ from their member names, for example Dn is DN, Guid is ObjectGUID and
    /// Securable is SecureString, so matching must use the values.
    /// </summary>
    public static class WorkflowParameterType
    {
        public const string String = "String";
        public const string DateTime = "DateTime";
        public const string Dn = "DN";
        public const string Guid = "ObjectGUID";
        public const string Sid = "SID";
        public const string Securable = "SecureString";

        public const string Attribute = "Attribute";
    }


    public static class WorkflowSubject
    {
        public const string AddedMember = "AddedMember";
        public const string ManagerOfMember = "ManagerOfMember";
        public const string Member = "Member";
        public const string RemovedMember = "RemovedMember";
        public const string ApprovedBy = "ApprovedBy";
        public const string Approver = "Approver";
        public const string ApproversOfPreviousLevel = "ApproversOfPreviousLevel";
        public const string ReassignedApprovers = "ReassignedApprovers";
        public const string TopmostEscalationApprovers = "TopmostEscalationApprovers";
        public const string ManagedByOfTargetObject = "ManagedByOfTargetObject";
        public const string ManagedByOfTargetObjectOU = "ManagedByOfTargetObjectOU";
        public const string SecondaryOwnersOfTargetObject = "SecondaryOwnersOfTargetObject";
        public const string TargetObject = "TargetObject";
        public const string TargetObjectContainer = "TargetObjectContainer";
        public const string Initiator = "Initiator";
        public const string ManagerOfInitiator = "ManagerOfInitiator";
        public const string DestinationContainer = "DestinationContainer";
        public const string ManagerOfTargetUser = "ManagerOfTargetUser";
        public const string Operation = "Operation";
        public const string Generated = "Generated";
    }


    public static class ScopeFilterType
    {
        public const string IncludeGroup = "IncludeGroup";
        public const string IncludeObject = "IncludeObject";
        public const string IncludeContainer = "IncludeContainer";
    }


    public static class OperationFilterType
    {
        public const string AdvancedConditions = "AdvancedConditions";
        public const string AnyOperation = "AnyOperation";
        public const string CreateObject = "CreateObject";
        public const string DeleteObject = "DeleteObject";
        public const string UnDeleteObject = "UnDeleteObject";
        public const string GroupMembershipChange = "GroupMembershipChange";
        public const string ModifyObject = "ModifyObject";
        public const string MoveObject = "MoveObject";
        public const string Script = "Script";
        public const string UserDeprovisioning = "UserDeprovisioning";
        public const string UserUnDeprovision = "UserUnDeprovision";
        public const string UserGroupMembershipChange = "UserGroupMembershipChange";
    }


    public static class InitiatorFilterType
    {
        public const string SecurityIdentifier = "SecurityIdentifier";
        public const string ApplicationGuid = "ApplicationGuid";
    }


    /// <summary>
    /// Defines the way to trim entries in the OperationTracking table.
    /// </summary>
    public enum OperationTrackingRetentionMode
    {
        /// <summary>
        /// No operation removal will be done.
        /// </summary>
        All,
        /// <summary>
        /// Remove operations older than specified number of days
        /// </summary>
        Days,
        /// <summary>
        /// Limit amount of operations by specified amount
        /// </summary>
        RequestCount,
        /// <summary>
        /// Disable logging at all
        /// </summary>
        None,
    }


    public interface IOperationFilterObjectClass
    {
        string ObjectClass { get; set; }
    }


    public interface IOperationFilterAttributeNames
    {
        /// <summary>
        /// Get-only, so callers change the collection's contents rather than replace it.
        /// </summary>
        AttributeNameCollection AttributeNames { get; }
    }
}

namespace ActiveRoles.XmlObjects
{
    /// <summary>
    /// Any is 0, so it is the default value of this enum.
    /// </summary>
    public enum ComputerRole
    {
        Any,
        WorkstationsAndServers,
        DomainController
    }
}
