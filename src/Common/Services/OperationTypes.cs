/*
 * Maps a request to an operation type name, and an operation type name to display text.
 * DetectOperationType keeps the request's own type. The one exception is a ModifyObject request
 * whose only attribute is member being added or removed: this becomes a group-membership change,
 * or a self change when its one value is the initiator's DN. GetDisplayName turns a type name into
 * text from OperationTypeDisplayNames. For the two membership types it also uses the attribute
 * operation.
 */
using ActiveRoles.Requests;

namespace ActiveRoles.Common.Services
{
    public static class OperationTypes
    {
        public const string CopyObject = "CopyObject";
        public const string CreateObject = "CreateObject";
        public const string DeleteObject = "DeleteObject";
        public const string UnDeleteObject = "UnDeleteObject";
        public const string Deprovision = "Deprovision";
        public const string UndoDeprovision = "UndoDeprovision";
        public const string GroupMembershipChange = "GroupMembershipChange";
        /// <summary>
        /// DetectOperationType compares this constant with request.RequestType, so its text must
        /// match the ModifyObject request type.
        /// </summary>
        public const string ModifyObject = "ModifyObject";
        public const string MoveObject = "MoveObject";
        public const string RenameObject = "RenameObject";
        /// <summary>
        /// This and GroupMembershipChange are produced by DetectOperationType from a ModifyObject
        /// request.
        /// </summary>
        public const string SelfGroupMembershipChange = "SelfGroupMembershipChange";
        public const string RunScheduledWorkflow = "RunScheduledWorkflow";

        /// <summary>
        /// Example: a modify that adds one member value equal to initiatorInfo.DN yields
        /// SelfGroupMembershipChange. The same modify with two values, or with an empty initiator
        /// DN, yields GroupMembershipChange. initiatorInfo is read only on that path.
        /// </summary>
        public static string DetectOperationType(Requests.Request request, InitiatorInformation initiatorInfo)
        {
            switch (request.RequestType)
            {
                case ModifyObject:
                    {
                        // This cast throws InvalidCastException if a request reports ModifyObject
                        // but is not a ModifyObjectRequest.
                        ModifyObjectRequest modifyObjectRequest = (ModifyObjectRequest)request;
                        // Exactly one attribute is needed, so a modify that also changes other
                        // attributes stays ModifyObject even when member is among them.
                        if (modifyObjectRequest.Attributes.Count == 1)
                        {
                            // If this lookup gives null, the request is reported as ModifyObject.
                            ArsAttribute attribute = modifyObjectRequest.Attributes["member"];
                            if (attribute != null)
                            {
                                // Any operation on member other than Add or Remove falls through
                                // and is reported as ModifyObject.
                                if (attribute.Operation == ArsAttributeOperation.Add || attribute.Operation == ArsAttributeOperation.Remove)
                                {
                                    // A self change needs exactly one value and a non-empty
                                    // initiator DN that DNUtils.EqualDN finds equal to that value.
                                    if (attribute.Count == 1 && !string.IsNullOrEmpty(initiatorInfo.DN) && 
                                        DNUtils.EqualDN(attribute.StringValue, initiatorInfo.DN))
                                    {
                                        return SelfGroupMembershipChange;
                                    }
                                    else
                                    {
                                        return GroupMembershipChange;
                                    }
                                }
                            }
                        }
                    }
                    // Every ModifyObject that is not a membership change ends here, and the
                    // request type is returned unchanged.
                    break;
            }

            return request.RequestType;
        }

        /// <summary>
        /// Returns null for any type name not listed. attributeOperation is read only for the two
        /// membership types, where Add gives AddMembersToGroup or JoinGroup and Remove gives
        /// RemoveMembersFromGroup or LeaveGroup.
        /// </summary>
        public static string GetDisplayName(string operationType, ArsAttributeOperation attributeOperation)
        {
            switch (operationType)
            {
                case CopyObject:
                    return OperationTypeDisplayNames.Copy;

                case CreateObject:
                    return OperationTypeDisplayNames.Create;

                case DeleteObject:
                    return OperationTypeDisplayNames.Delete;

                case UnDeleteObject:
                    return OperationTypeDisplayNames.UnDelete;

                case Deprovision:
                    return OperationTypeDisplayNames.Deprovision;

                case ModifyObject:
                    return OperationTypeDisplayNames.Modify;

                case MoveObject:
                    return OperationTypeDisplayNames.Move;

                case RenameObject:
                    return OperationTypeDisplayNames.Rename;

                case UndoDeprovision:
                    return OperationTypeDisplayNames.UnDeprovision;

                case GroupMembershipChange:
                    // Any operation other than Remove, not only Add, gives the add text; the same
                    // holds for the self case below.
                    if (attributeOperation != ArsAttributeOperation.Remove)
                        return OperationTypeDisplayNames.AddMembersToGroup;
                    return OperationTypeDisplayNames.RemoveMembersFromGroup;

                case SelfGroupMembershipChange:
                    if (attributeOperation != ArsAttributeOperation.Remove)
                        return OperationTypeDisplayNames.JoinGroup;
                    return OperationTypeDisplayNames.LeaveGroup;

                case RunScheduledWorkflow:
                    return OperationTypeDisplayNames.RunScheduledWorkflow;
            }

            // An unknown type gives null, not an exception, so callers must handle null.
            return null;
        }
    }

    /// <summary>
    /// These fields are read from ErrorStrings once, when this class's static fields are first
    /// initialized, so later changes to ErrorStrings are not seen. The fields can be reassigned,
    /// and GetDisplayName reads them on each call.
    /// </summary>
    public static class OperationTypeDisplayNames
    {
        public static string Copy = ErrorStrings.OperationCopy;
        public static string Move = ErrorStrings.OperationMove;
        public static string Create = ErrorStrings.OperationCreate;
        public static string Delete = ErrorStrings.OperationDelete;
        public static string UnDelete = ErrorStrings.OperationUnDelete;
        public static string Modify = ErrorStrings.OperationModify;
        public static string Rename = ErrorStrings.OperationRename;
        public static string Deprovision = ErrorStrings.OperationDeprovision;
        public static string UnDeprovision = ErrorStrings.OperationUndeprovision;
        public static string AddMembersToGroup = ErrorStrings.OperationAddMembersToGroup;
        public static string RemoveMembersFromGroup = ErrorStrings.OperationRemoveMembersFromGroup;
        public static string JoinGroup = ErrorStrings.OperationJoinGroup;
        public static string LeaveGroup = ErrorStrings.OperationLeaveGroup;
        public static string RunScheduledWorkflow = ErrorStrings.OperationRunScheduledWorkflow;
    }
}
