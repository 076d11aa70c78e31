/*
 * Turns one directory operation into the values a notification message template reads. These are
 * plain and encoded text such as names, types, reasons and approvers, HTML fragments such as the
 * summary and the description body, and keyed property collections for the target, the initiator,
 * the requested changes and the approvers. The constructor decides once whether the context is
 * usable. Every public instance property of OperationContext checks that flag and otherwise
 * returns a default: an empty string, an empty collection, false or DateTime.MinValue. Several
 * properties fetch data through the directory helper on first read and keep the result in a field,
 * and properties that combine other encoded properties decode them first so the final text is
 * encoded once. The nested collections read keys and format strings such as "member/DisplayName"
 * or "PropertiesTable/mail,title" and turn stored DN lists into names, canonical names or HTML
 * tables.
 */
using ActiveRoles.Requests;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security.Principal;
using System.Text;


namespace ActiveRoles.Common.Services.Configuration
{
    /// <summary>
    /// Wraps one Operation together with the directory helper and the event type that the text
    /// depends on; nothing here writes back to the directory.
    /// </summary>
    public class OperationContext
    {
        /// <summary>
        /// Joins the values of a multi-valued attribute into one string, and the indexers split
        /// stored strings on this same token to get the values back, so both sides must keep using
        /// this constant.
        /// </summary>
        private const string _attributeValuesDelimiter = "; ";
        /// <summary>
        /// Separates column names in the third part of a PropertiesTable key, as in "mail,title".
        /// </summary>
        private const char _attributeNamesDelimiter = ',';

        private readonly Operation _operation;
        private readonly ArsDirectoryObject _dirObjHelper;
        private readonly string _eventType;
        /// <summary>
        /// Set only at the end of the constructor; when false, every property returns its default
        /// without touching _operation, which is then null.
        /// </summary>
        private readonly bool _contextInitialized;

        /// <summary>
        /// Lazily computed caches; each is filled on first read and kept for the lifetime of this
        /// context, so later reads see the value from that first read even if the operation
        /// changes.
        /// </summary>
        private SafePropertyCollection _target;
        private SafePropertyCollection _initiator;
        private string _approvers;
        private SafeObjectCollection _approversProperties;
        private string _cancellationInitiatorDisplayName;
        private string _groupMembershipChangeType;

        #region Initializing

        /// <summary>
        /// The directory helper may be null; TargetObjectType and GetObjectAttributes allow for
        /// that, but Approvers with no tasks and the member SID lookups in Summary call it
        /// directly.
        /// </summary>
        public OperationContext(NotificationPreviewRequestFlags flags, Operation operation, TaskCollection operationTasks, ArsDirectoryObject dirObjHelper, string eventType)
        {
            // Either condition leaves the context uninitialized, and every property then returns
            // its default instead of reading the operation.
            if(!NotificationPreviewRequestFlagsHelper.IsOperationTokensAvaiable(flags) || operation == null)
            {
                return;
            }

            _operation = operation;
            _dirObjHelper = dirObjHelper;
            _eventType = eventType;

            if(operationTasks != null)
            {
                // The operation's own task list is cleared and refilled from operationTasks, so
                // Approvers and ApproversProperties see exactly these tasks. An empty but non-null
                // list empties it, which sends Approvers to the directory helper.
                _operation.Tasks.Clear();
                foreach(Task task in operationTasks)
                {
                    _operation.Tasks.Add(task);
                }
            }

            _contextInitialized = true;
        }

        #endregion

        #region OperationMessage properties

        /// <summary>
        /// Returned as the operation stores it, without encoding.
        /// </summary>
        public string ID
        {
            get
            {
                if(!_contextInitialized)
                    return string.Empty;

                return _operation.ID;
            }
        }

        public string Type
        {
            get
            {
                if(!_contextInitialized)
                    return string.Empty;

                // Add is the default for every operation that is not a membership change or has no
                // member attribute.
                ArsAttributeOperation memberOperation = ArsAttributeOperation.Add;
                if (_operation.Type == OperationTypes.GroupMembershipChange || _operation.Type == OperationTypes.SelfGroupMembershipChange)
                {
                    // The as-cast yields null for any other request type, which keeps the Add
                    // default.
                    var mReq = _operation.Request as ModifyObjectRequest;
                    if (mReq != null)
                    {
                        var attr = mReq.Attributes["member"];
                        if (attr != null)
                            memberOperation = attr.Operation;
                    }
                }

                // The shown type comes from DetectOperationType over the request and initiator
                // rather than from _operation.Type; the member operation only changes which
                // display name is picked for it.
                return MailMessageTemplate.Encode(OperationTypes.GetDisplayName(OperationTypes.DetectOperationType(_operation.Request, _operation.Initiator), memberOperation));
            }
        }

        public string GroupMembershipChangeType
        {
            get
            {
                if (!_contextInitialized)
                    return string.Empty;

                // A computed None is cached too, so the attribute scan runs at most once per
                // context.
                if (_groupMembershipChangeType != null) return _groupMembershipChangeType;
                _groupMembershipChangeType = GroupMembershipChangeTypes.None;

                var modReq = _operation.Request as ModifyObjectRequest;
                if (modReq == null) return _groupMembershipChangeType;

                // The first attribute named member, in any case, whose operation is Add, Delete or
                // Replace decides the result; when none matches, the value stays None.
                foreach (var attribute in modReq.Attributes)
                {
                    if (string.Equals(attribute.Name, "member", StringComparison.OrdinalIgnoreCase))
                    {
                        if (attribute.Operation == ArsAttributeOperation.Add)
                        {
                            _groupMembershipChangeType = GroupMembershipChangeTypes.Add;
                            break;
                        }
                        if (attribute.Operation == ArsAttributeOperation.Delete)
                        {
                            _groupMembershipChangeType = GroupMembershipChangeTypes.Remove;
                            break;
                        }
                        if (attribute.Operation == ArsAttributeOperation.Replace)
                        {
                            // A Replace with zero values clears the group and so counts as Remove;
                            // a Replace with, say, three values counts as Add.
                            _groupMembershipChangeType = (attribute.Count == 0) ? GroupMembershipChangeTypes.Remove : GroupMembershipChangeTypes.Add;
                            break;
                        }
                    }
                }
                return _groupMembershipChangeType;
            }
        }

        /// <summary>
        /// Values returned by GroupMembershipChangeType; DescriptionSubject and DescriptionBody
        /// compare against them with ==, which for strings compares content.
        /// </summary>
        public static class GroupMembershipChangeTypes
        {
            public static string None = "NoChanges";
            public static string Add = "AddMembers";
            public static string Remove = "RemoveMembers";
        }

        /// <summary>
        /// Encodes the text from GetTemporalSetting with isChangeHistoryContext false, so immediate
        /// changes also get a sentence.
        /// </summary>
        public string TemporalSetting
        {
            get
            {
                return _contextInitialized ? MailMessageTemplate.Encode(GetTemporalSetting(_operation, false)) : string.Empty;
            }
        }

        /// <summary>
        /// Builds the sentence describing when a group membership change takes effect. It returns
        /// null for a null operation and an empty string for other operation types, for a request
        /// without a member attribute and for Replace operations. Passing true for
        /// isChangeHistoryContext suppresses the text for immediate changes and keeps only the
        /// never and scheduled texts.
        /// </summary>
        public static string GetTemporalSetting(Operation operation, bool isChangeHistoryContext)
        {
            if (operation == null) return null;
            if (operation.Type != OperationTypes.GroupMembershipChange && operation.Type != OperationTypes.SelfGroupMembershipChange) return string.Empty;

            var mReq = operation.Request as ModifyObjectRequest;
            if (mReq == null) return string.Empty;

            var attr = mReq.Attributes[AttributeNames.Member];
            if (attr == null) return string.Empty;

            // GetTGMControlValue maps the control to Now, Never, a formatted time or an empty
            // string, and an unparseable time also becomes empty and is then treated like an
            // immediate change.
            string setTimeString = GetTGMControlValue(operation.Request.Controls.GetString(ControlNames.ScheduledOperationSetTime));
            string result = string.Empty;
            bool isSelf = operation.Type == OperationTypes.SelfGroupMembershipChange;
            if (attr.Operation == ArsAttributeOperation.Add)
            {
                // For Add, an empty control or Now means the change is immediate; any other value
                // is formatted into the scheduled template, for example "{0}" filled with "<short
                // date> <long time> GMT".
                if (string.IsNullOrEmpty(setTimeString) || setTimeString == ControlValues.Now)
                {
                    if (!isChangeHistoryContext)
                    {
                        // The self variants are used when the initiator changes their own
                        // membership, the others when someone changes another account's
                        // membership.
                        result = isSelf ? ErrorStrings.TGMJoinNow : ErrorStrings.TGMAddNow;
                    }
                }
                else
                {
                    result = isSelf ? ErrorStrings.TGMJoinSchedule : ErrorStrings.TGMAddSchedule;
                    result = string.Format(result, setTimeString);
                }
            }
            else if (attr.Operation == ArsAttributeOperation.Delete)
            {
                // For Delete, only an empty control counts as immediate, while Never has its own
                // template.
                if (string.IsNullOrEmpty(setTimeString))
                {
                    if (!isChangeHistoryContext)
                    {
                        result = isSelf ? ErrorStrings.TGMLeaveNow : ErrorStrings.TGMRemoveNow;
                    }
                }
                else if (setTimeString == ControlValues.Never)
                {
                    result = isSelf ? ErrorStrings.TGMLeaveNever : ErrorStrings.TGMRemoveNever;
                }
                else
                {
                    result = isSelf ? ErrorStrings.TGMLeaveSchedule : ErrorStrings.TGMRemoveSchedule;
                    result = string.Format(result, setTimeString);
                }
            }
            // Stays empty when the operation is neither Add nor Delete, or when an immediate
            // change is read in change-history context.
            return result;
        }        

        public bool IsSelfGroupMembershipChange
        {
            get
            {
                if(!_contextInitialized)
                    return false;

                return _operation.Type == OperationTypes.SelfGroupMembershipChange;
            }
        }

        /// <summary>
        /// Target.DisplayName is already encoded, so it is returned as is.
        /// </summary>
        public string TargetObjectDisplayName
        {
            get
            {
                if(!_contextInitialized)
                    return string.Empty;
                
                return Target.DisplayName;
            }
        }

        public string InitiatorDisplayName
        {
            get
            {
                if(!_contextInitialized)
                    return string.Empty;

                string displayName = Initiator.DisplayName;

                // The property collection yields an empty name when it has neither a displayName
                // nor a name entry, for instance when the initiator DN is empty and
                // InitializeObjectProperties returned an empty collection; the initiator's
                // friendly name is used then.
                if(string.IsNullOrEmpty(displayName))
                {
                    displayName = MailMessageTemplate.Encode(_operation.Initiator.FriendlyName);
                }
                return displayName;
            }
        }

        public string TargetObjectType
        {
            get
            {
                if(!_contextInitialized)
                    return string.Empty;

                // Without a directory helper, the raw objectClass value is shown instead of its
                // display name.
                string val = _dirObjHelper == null ? _operation.Target.ObjectClass : _dirObjHelper.GetClassDisplayName(_operation.Target.ObjectClass);
                return MailMessageTemplate.Encode(val);
            }
        }

        public string TargetObjectName
        {
            get
            {
                if(!_contextInitialized)
                    return string.Empty;

                return (_operation.Target == null) ? string.Empty : MailMessageTemplate.Encode(_operation.Target.FriendlyName);
            }
        }

        public string TargetObjectNameShort
        {
            get
            {
                if(!_contextInitialized)
                    return string.Empty;

                return (_operation.Target == null) ? string.Empty : MailMessageTemplate.Encode(_operation.Target.FriendlyNameShort);
            }
        }

        /// <summary>
        /// Describes where the object will end up, as a DN, for create, copy, move and
        /// rename-through-modify; every other case gets the fixed "no changes to name or location"
        /// text.
        /// </summary>
        public string TargetObjectNameToSet
        {
            get
            {
                if(!_contextInitialized)
                    return string.Empty;

                string result = null;

                switch(_operation.Type)
                {
                    case OperationTypes.CreateObject:
                    case OperationTypes.CopyObject:
                        {
                            result = _operation.Request.DN;
                            break;
                        }
                    case OperationTypes.MoveObject:
                        {
                            // The direct cast assumes a MoveObject operation always carries a
                            // MoveObjectRequest; any other request type throws
                            // InvalidCastException.
                            MoveObjectRequest mReq = (MoveObjectRequest)_operation.Request;
                            // Joins the RDN that DNUtils.GetRdn takes from the current DN with the
                            // destination container DN, separated by a comma.
                            result = string.Format("{0},{1}", DNUtils.GetRdn(mReq.DN), mReq.NewContainerDN);
                            break;
                        }
                    case OperationTypes.ModifyObject:
                        {
                            ModifyObjectRequest mReq = (ModifyObjectRequest)_operation.Request;
                            // A modify request only changes the DN when it sets the name
                            // attribute; otherwise result stays null and the fallback text
                            // applies.
                            if(mReq.Attributes.Contains(AttributeNames.Name))
                            {
                                string parentDN = null;
                                string name = null;
                                string rdnType = null;
                                DNUtils.SplitDN(mReq.DN, out parentDN, out name, out rdnType);
                                // Keeps the RDN type and parent of the current DN and swaps in the
                                // requested name; with rdnType "CN", name value "NewName" and
                                // parent "OU=HR,DC=corp" the result is "CN=NewName,OU=HR,DC=corp".
                                result = string.Format("{0}={1},{2}", rdnType, mReq.Attributes.GetStringValue(AttributeNames.Name), parentDN);
                            }
                            break;
                        }
                }

                // Catches a null result from the unlisted operation types and from a modify
                // without a name change, and an empty DN from the request.
                if(string.IsNullOrEmpty(result))
                    result = ErrorStrings.NoChangesRequestedToNameOrLocation;
                
                return MailMessageTemplate.Encode(result);
            }
        }

        /// <summary>
        /// Property collection of the target object, built once and cached. Its collection is
        /// created without a directory helper, so keys are looked up literally and the
        /// "/DisplayName" style options do not apply here.
        /// </summary>
        public SafePropertyCollection Target
        {
            get
            {
                if(!_contextInitialized)
                    return new SafePropertyCollection();

                if(_target == null)
                {
                    string dn = _operation.Target.DN;
                    // When the response carries a non-empty value under control key "11", that
                    // value replaces the target's DN for the lookup; otherwise the warning is
                    // traced and the original DN is used.
                    string postDN = _operation.Response.Controls.GetString("11");
                    if(!string.IsNullOrEmpty(postDN))
                    {
                        dn = postDN;
                        Trace.TraceInformation("[OperationContext.Target]: Using of PostDN of target object '{0}'", dn);
                    }
                    else
                        Trace.TraceWarning("[OperationContext.Target]: 'ObjectDN' control is empty for target object '{0}'", dn);

                    // checkOperationType is true, so for create and copy operations the collection
                    // is filled from the request's attribute list instead of the directory.
                    _target = InitializeObjectProperties(dn, _operation, true, _dirObjHelper);
                    Trace.TraceInformation("[OperationContext.Target]: DN={0}, attributes count={1}", dn, _target.Count);
                }
                return _target;
            }
        }

        /// <summary>
        /// Collects the attribute values the request asks to write, one joined string per
        /// attribute. Unlike Target, this is rebuilt on every read.
        /// </summary>
        public SafePropertyCollection TargetToSet
        {
            get
            {
                if(!_contextInitialized)
                    return new SafePropertyCollection();

                // At most one of these checks matches; any other request type leaves attributes
                // null.
                ArsAttributeCollection attributes = null;
                if(_operation.Request is CreateObjectRequest)
                    attributes = ((CreateObjectRequest)_operation.Request).Attributes;
                if(_operation.Request is CopyObjectRequest)
                    attributes = ((CopyObjectRequest)_operation.Request).Attributes;
                if(_operation.Request is ModifyObjectRequest)
                    attributes = ((ModifyObjectRequest)_operation.Request).Attributes;

                SafePropertyCollection result = null;
                if(attributes != null)
                {
                    // This constructor turns on the key options and the "no changes requested"
                    // fallback for absent keys in the indexer.
                    result = new SafePropertyCollection(true, _dirObjHelper);
                    StringBuilder sb;
                    foreach(ArsAttribute attr in attributes)
                    {
                        sb = new StringBuilder();
                        AppendAttributeValues(attr, ref sb);
                        // Dictionary.Add throws ArgumentException if the request lists one
                        // attribute name twice, with case ignored by the collection's comparer.
                        result.Add(attr.Name, sb.ToString());
                    }
                }
                else
                    result = new SafePropertyCollection();

                // For other request types the collection is plain and empty, so its indexer has no
                // options and no fallback text.
                return result;
            }
        }

        public string InitiatorName
        {
            get
            {
                if(!_contextInitialized)
                    return string.Empty;

                // Returns empty for an initiator-less operation instead of reading FriendlyName
                // from null.
                if(_operation.Initiator == null)
                    return string.Empty;
                
                return MailMessageTemplate.Encode(_operation.Initiator.FriendlyName);
            }
        }

        public SafePropertyCollection Initiator
        {
            get
            {
                if(!_contextInitialized)
                    return new SafePropertyCollection();

                if(_initiator == null)
                {
                    // checkOperationType is false, so the initiator's attributes always come from
                    // the directory, whatever the operation type.
                    _initiator = InitializeObjectProperties(_operation.Initiator.DN, _operation, false, _dirObjHelper);
                    Trace.TraceInformation("[OperationContext.Target]: DN={0}, attributes count={1}", _operation.Initiator.DN, _initiator.Count);
                }
                return _initiator;
            }
        }

        public string DescriptionSubject
        {
            get
            {
                if(!_contextInitialized)
                    return string.Empty;

                string result;
                // Decoding undoes the encoding that TargetObjectDisplayName and TargetObjectType
                // applied, so the whole result is encoded once.
                string displayName = MailMessageTemplate.Decode(TargetObjectDisplayName);
                string objectType = MailMessageTemplate.Decode(TargetObjectType);

                // The template is chosen by _operation.Type, not by the detected type that the
                // Type property shows.
                switch(_operation.Type)
                {
                    case OperationTypes.CopyObject:
                    case OperationTypes.CreateObject:
                        result = string.Format(ErrorStrings.DescriptionSubjectCreate, objectType, displayName);
                        break;
                    case OperationTypes.DeleteObject:
                        result = string.Format(ErrorStrings.DescriptionSubjectDelete, objectType, displayName);
                        break;
                    case OperationTypes.Deprovision:
                        result = string.Format(ErrorStrings.DescriptionSubjectDeprovision, objectType, displayName);
                        break;
                    case OperationTypes.GroupMembershipChange:
                        // Only Remove picks the remove template; Add and None both fall through to
                        // the add template. A Replace that clears every member therefore reads as
                        // a removal.
                        if (GroupMembershipChangeType == GroupMembershipChangeTypes.Remove)
                        {
                            result = string.Format(ErrorStrings.DescriptionSubjectRemoveMember, displayName);
                            break;
                        }
                        result = string.Format(ErrorStrings.DescriptionSubjectAddMember, displayName);
                        break;
                    case OperationTypes.SelfGroupMembershipChange:
                        if (GroupMembershipChangeType == GroupMembershipChangeTypes.Remove)
                        {
                            result = string.Format(ErrorStrings.DescriptionSubjectLeave, displayName);
                            break;
                        }
                        result = string.Format(ErrorStrings.DescriptionSubjectJoin, displayName);
                        break;
                    case OperationTypes.RenameObject:
                    case OperationTypes.ModifyObject:
                        result = string.Format(ErrorStrings.DescriptionSubjectModify, objectType, displayName);
                        break;
                    case OperationTypes.MoveObject:
                        result = string.Format(ErrorStrings.DescriptionSubjectMove, objectType, displayName);
                        break;
                    case OperationTypes.UnDeleteObject:
                        result = string.Format(ErrorStrings.DescriptionSubjectUnDelete, objectType, displayName);
                        break;
                    case OperationTypes.UndoDeprovision:
                        result = string.Format(ErrorStrings.DescriptionSubjectUndoDeprovision, objectType, displayName);
                        break;
                    default:
                            // Unlisted operation types give an empty subject.
                            result = string.Empty;
                            break;
                }
                return MailMessageTemplate.Encode(result);
            }
        }

        /// <summary>
        /// HTML sentence for the message body; the target name and member names are bolded, and the
        /// result is not encoded again because every inserted part is already encoded.
        /// </summary>
        public string DescriptionBody
        {
            get
            {
                if(!_contextInitialized)
                    return string.Empty;

                string result;
                string displayName = MailMessageTemplate.Decode(TargetObjectDisplayName);
                // The name is decoded first because BoldEncode encodes it again inside the <b>
                // tags.
                displayName = BoldEncode(displayName);
                switch(_operation.Type)
                {
                    case OperationTypes.CopyObject:
                    case OperationTypes.CreateObject:
                        // TargetObjectType is inserted still encoded, which matches the
                        // already-encoded bold name.
                        result = string.Format(ErrorStrings.DescriptionBodyCreate, TargetObjectType, displayName);
                        break;
                    case OperationTypes.DeleteObject:
                        result = string.Format(ErrorStrings.DescriptionBodyDelete, TargetObjectType, displayName);
                        break;
                    case OperationTypes.Deprovision:
                        result = string.Format(ErrorStrings.DescriptionBodyDeprovision, TargetObjectType, displayName);
                        break;
                    case OperationTypes.GroupMembershipChange:
                        // The key makes the TargetToSet indexer resolve each DN in the request's
                        // member attribute to a display name and join them with "; ". Without a
                        // member attribute, the "no changes requested" text comes back instead.
                        string memberNames = TargetToSet[AttributeNames.Member + "/" + DNStringAttributeOptions.DisplayName];                                   
                        // The indexer returns encoded text, so it is decoded before BoldEncode
                        // encodes it once inside the bold tags.
                        memberNames = BoldEncode(MailMessageTemplate.Decode(memberNames));
                        if (GroupMembershipChangeType == GroupMembershipChangeTypes.Remove)
                        {
                            result = string.Format(ErrorStrings.DescriptionBodyRemoveMember, memberNames, displayName);
                            break;
                        }
                        result = string.Format(ErrorStrings.DescriptionBodyAddMember, memberNames, displayName);
                        break;
                    case OperationTypes.SelfGroupMembershipChange:
                        if (GroupMembershipChangeType == GroupMembershipChangeTypes.Remove)
                        {
                            // When the event is TaskCreated, the one-argument templates leave the
                            // initiator out; for other events the initiator's name is added in
                            // bold.
                            if (_eventType == TaskEvents.TaskCreated)
                            {
                                result = string.Format(ErrorStrings.DescriptionBodyLeave1, displayName);
                                break;
                            }
                            result = string.Format(ErrorStrings.DescriptionBodyLeave, 
                                BoldEncode(MailMessageTemplate.Decode(InitiatorDisplayName)), displayName);
                            break;
                        }
                        if (_eventType == TaskEvents.TaskCreated)
                        {
                            result = string.Format(ErrorStrings.DescriptionBodyJoin1, displayName);
                            break;
                        }
                        result = string.Format(ErrorStrings.DescriptionBodyJoin,
                            BoldEncode(MailMessageTemplate.Decode(InitiatorDisplayName)), displayName);
                        break;
                    case OperationTypes.RenameObject:
                    case OperationTypes.ModifyObject:
                        result = string.Format(ErrorStrings.DescriptionBodyModify, TargetObjectType, displayName);
                        break;
                    case OperationTypes.MoveObject:
                        result = string.Format(ErrorStrings.DescriptionBodyMove, TargetObjectType, displayName);
                        break;
                    case OperationTypes.UnDeleteObject:
                        result = string.Format(ErrorStrings.DescriptionBodyUnDelete, TargetObjectType, displayName);
                        break;
                    case OperationTypes.UndoDeprovision:
                        result = string.Format(ErrorStrings.DescriptionBodyUndoDeprovision, TargetObjectType, displayName);
                        break;
                    default:
                            result = string.Empty;
                            break;
                }
                return result;
            }
        }

        public DateTime? RequestTime
        {
            get
            {
                // An uninitialized context returns DateTime.MinValue rather than null, while an
                // initialized one returns CreationTime, which may itself be null.
                if(!_contextInitialized)
                    return DateTime.MinValue;

                return _operation.CreationTime;
            }
        }

        public DateTime? LastUpdateTime
        {
            get
            {
                if(!_contextInitialized)
                    return DateTime.MinValue;

                return _operation.ModificationTime;
            }
        }

        public string Reason
        {
            get
            {
                if(!_contextInitialized)
                    return string.Empty;

                return MailMessageTemplate.Encode(_operation.OperationReason);
            }
        }

        /// <summary>
        /// Names of the approvers, joined with ", ", encoded and cached after the first read.
        /// </summary>
        public string Approvers
        {
            get
            {
                if(!_contextInitialized)
                    return string.Empty;

                if(_approvers == null)
                {
                    StringBuilder builder = new StringBuilder();

                    // Without tasks the names come from the directory helper by operation ID,
                    // which needs a non-null helper.
                    if(_operation.Tasks.Count == 0)
                    {
                        builder.Append(_dirObjHelper.GetApproversOfOperation(_operation.ID));
                    }
                    else
                    {
                        foreach(Task task in _operation.Tasks)
                        {
                            ApprovalTask appTask = task as ApprovalTask;
                            if(appTask != null)
                            {
                                // Only approval tasks whose status equals CompletedApproved count;
                                // pending or rejected ones are skipped.
                                if(string.Equals(appTask.Status, TaskStatus.CompletedApproved))
                                {
                                    if(builder.Length > 0)
                                    {
                                        // The separator goes before every name but the first, so
                                        // two approvers give "first, second".
                                        builder.Append(", ");
                                    }
                                    builder.Append(appTask.CompletedBy.FriendlyName);
                                }
                            }
                        }
                    }

                    // The cache holds the encoded string, so later reads return it without
                    // encoding again.
                    _approvers = MailMessageTemplate.Encode(builder.ToString());
                }
                return _approvers;
            }
        }

        /// <summary>
        /// Object collection of the approvers, read through its format-string indexer to produce an
        /// HTML table.
        /// </summary>
        public SafeObjectCollection ApproversProperties
        {
            get
            {
                if(!_contextInitialized)
                    return new SafeObjectCollection(null, null);

                if(_approversProperties == null)
                {
                    // Unlike Approvers, no directory lookup happens here without tasks, and the
                    // empty collection's indexer answers with the "no data available" text.
                    if(_operation.Tasks.Count == 0)
                    {
                        _approversProperties = new SafeObjectCollection(null, null);
                    }
                    else
                    {
                        ObjectInformationList objects = new ObjectInformationList();
                        foreach(Task task in _operation.Tasks)
                        {
                            ApprovalTask appTask = task as ApprovalTask;
                            if(appTask != null)
                            {
                                if(string.Equals(appTask.Status, TaskStatus.CompletedApproved))
                                {
                                    // The same approver can be added once per approved task;
                                    // SafeObjectCollection removes repeats later by DN.
                                    objects.Add(appTask.CompletedBy);
                                }
                            }
                        }
                        _approversProperties = new SafeObjectCollection(objects, _dirObjHelper);
                    }
                }
                return _approversProperties;
            }
        }

        public string CancellationInitiatorDisplayName
        {
            get
            {
                if(!_contextInitialized)
                    return string.Empty;

                // The raw name is cached, an empty string when there is no cancellation initiator,
                // and encoding happens on each read.
                if(_cancellationInitiatorDisplayName == null)
                {
                    _cancellationInitiatorDisplayName = string.Empty;
                    if(_operation.CancellationInitiator != null)
                    {
                        _cancellationInitiatorDisplayName = _operation.CancellationInitiator.FriendlyName;
                    }
                }
                return MailMessageTemplate.Encode(_cancellationInitiatorDisplayName);
            }
        }

        public string CancellationReason
        {
            get
            {
                if(!_contextInitialized)
                    return string.Empty;

                return MailMessageTemplate.Encode(_operation.CancellationReason);
            }
        }

        public string CancellationCause
        {
            get
            {
                if(!_contextInitialized)
                    return string.Empty;

                return MailMessageTemplate.Encode(_operation.CancellationCause);
            }
        }

        public string ErrorText
        {
            get
            {
                if(!_contextInitialized)
                    return string.Empty;

                return MailMessageTemplate.Encode(_operation.Response.ErrorMessage);
            }
        }

        /// <summary>
        /// Builds an HTML summary of the request: a bold headline, then one
        /// "&lt;br/&gt;"-terminated line each for the name, reason and operation-specific details.
        /// When the request is not of the expected class, the error is traced and the summary is
        /// left empty.
        /// </summary>
        public string Summary
        {
            get
            {
                if(!_contextInitialized)
                    return string.Empty;

                Trace.TraceInformation("[OperationContext.Summary]: begin...");

                string result = null;
                // AppendLine puts a newline after each "<br/>", so the HTML breaks lines and the
                // raw text stays readable as well.
                string delimiter = "<br/>";
                // The object type comes encoded; it is decoded because the whole text is encoded
                // at the end.
                string objectType = MailMessageTemplate.Decode(TargetObjectType);

                StringBuilder builder = new StringBuilder();
                switch(_operation.Type)
                {
                    case OperationTypes.CreateObject:
                        {
                            CreateObjectRequest createRequest = _operation.Request as CreateObjectRequest;
                            if(createRequest == null)
                            {
                                Trace.TraceError("[OperationContext.Summary]: createRequest is null");
                                break;
                            }

                            // Each headline is the localized verb followed by the object type, in
                            // bold.
                            builder.AppendFormat("<b>{0} {1}</b>", ErrorStrings.OperationSummaryCreate, objectType);
                            builder.AppendLine(delimiter);

                            // The object name comes from the request DN through
                            // GetFriendlyNamebyDN, so it describes what was requested even before
                            // the object exists.
                            builder.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryName, ObjectInformation.GetFriendlyNamebyDN(createRequest.DN));
                            builder.AppendLine(delimiter);

                            // The reason is inserted raw here; the whole text is encoded once at
                            // the end.
                            builder.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryReason, _operation.OperationReason);
                            builder.AppendLine(delimiter);
                            break;
                        }
                    case OperationTypes.CopyObject:
                        {
                            CopyObjectRequest copyRequest = _operation.Request as CopyObjectRequest;
                            if(copyRequest == null)
                            {
                                Trace.TraceError("[OperationContext.Summary]: copyRequest is null");
                                break;
                            }

                            builder.AppendFormat("<b>{0} {1}</b>", ErrorStrings.OperationSummaryCopy, objectType);
                            builder.AppendLine(delimiter);

                            builder.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryName, ObjectInformation.GetFriendlyNamebyDN(copyRequest.DN));
                            builder.AppendLine(delimiter);

                            // A copy also names the source object that was copied.
                            builder.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryCopyOf, ObjectInformation.GetFriendlyNamebyDN(copyRequest.SourceObjectDN));
                            builder.AppendLine(delimiter);

                            builder.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryReason, _operation.OperationReason);
                            builder.AppendLine(delimiter);
                            break;
                        }
                    case OperationTypes.DeleteObject:
                        {
                            DeleteObjectRequest deleteRequest = _operation.Request as DeleteObjectRequest;
                            if(deleteRequest == null)
                            {
                                Trace.TraceError("[OperationContext.Summary]: deleteRequest is null");
                                break;
                            }

                            builder.AppendFormat("<b>{0} {1}</b>", ErrorStrings.OperationSummaryDelete, objectType);
                            builder.AppendLine(delimiter);

                            builder.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryName, ObjectInformation.GetFriendlyNamebyDN(deleteRequest.DN));
                            builder.AppendLine(delimiter);

                            builder.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryReason, _operation.OperationReason);
                            builder.AppendLine(delimiter);
                            break;
                        }
                    case OperationTypes.UnDeleteObject:
                        {
                            UnDeleteRequest unDeleteRequest = _operation.Request as UnDeleteRequest;
                            if(unDeleteRequest == null)
                            {
                                Trace.TraceError("[OperationContext.Summary]: unDeleteRequest is null");
                                break;
                            }

                            builder.AppendFormat("<b>{0} {1}</b>", ErrorStrings.OperationSummaryUnDelete, objectType);
                            builder.AppendLine(delimiter);

                            builder.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryName, ObjectInformation.GetFriendlyNamebyDN(unDeleteRequest.DN));
                            builder.AppendLine(delimiter);

                            // An undelete also shows the last known DN the object is restored to.
                            builder.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryRestoreTo, ObjectInformation.GetFriendlyNamebyDN(unDeleteRequest.LastKnownDN));
                            builder.AppendLine(delimiter);

                            builder.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryReason, _operation.OperationReason);
                            builder.AppendLine(delimiter);
                            break;
                        }
                    case OperationTypes.Deprovision:
                        {
                            DeprovisionRequest deprovisionRequest = _operation.Request as DeprovisionRequest;
                            if(deprovisionRequest == null)
                            {
                                Trace.TraceError("[OperationContext.Summary]: deprovisionRequest is null");
                                break;
                            }

                            builder.AppendFormat("<b>{0} {1}</b>", ErrorStrings.OperationSummaryDeprovision, objectType);
                            builder.AppendLine(delimiter);

                            builder.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryName, ObjectInformation.GetFriendlyNamebyDN(deprovisionRequest.DN));
                            builder.AppendLine(delimiter);

                            builder.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryReason, _operation.OperationReason);
                            builder.AppendLine(delimiter);
                            break;
                        }
                    // Both membership types share one block; the self variant differs only in the
                    // headline text chosen elsewhere.
                    case OperationTypes.GroupMembershipChange:
                    case OperationTypes.SelfGroupMembershipChange:
                        {
                            ModifyObjectRequest groupMembershipChangeRequest = _operation.Request as ModifyObjectRequest;
                            if(groupMembershipChangeRequest == null)
                            {
                                Trace.TraceError("[OperationContext.Summary]: groupMembershipChangeRequest is null");
                                break;
                            }

                            // Each member attribute in the request gets its own section with
                            // headline, group, reason, member list and schedule.
                            foreach(ArsAttribute attribute in groupMembershipChangeRequest.Attributes)
                            {
                                // This comparison uses != and is case-sensitive, so an attribute
                                // is skipped unless its name matches AttributeNames.Member
                                // exactly.
                                if(attribute.Name != AttributeNames.Member)
                                {
                                    Trace.TraceWarning("[OperationContext.Summary]: attribute.Name != AttributeNames.member");
                                    continue;
                                }

                                // Add and Delete get their own headlines; any other operation is
                                // taken as a replace, which counts as clearing the group when it
                                // has no values.
                                if(attribute.Operation == ArsAttributeOperation.Add)
                                {
                                    builder.AppendFormat("<b>{0}</b>", ErrorStrings.OperationSummaryAddMembers);
                                }
                                else if(attribute.Operation == ArsAttributeOperation.Delete)
                                {
                                    builder.AppendFormat("<b>{0}</b>", ErrorStrings.OperationSummaryRemoveMembers);
                                }
                                else if(attribute.Count == 0)
                                {
                                    builder.AppendFormat("<b>{0}</b>", ErrorStrings.OperationSummaryClearMembers);
                                }
                                else
                                {
                                    builder.AppendFormat("<b>{0}</b>", ErrorStrings.OperationSummaryReplaceMembers);
                                }
                                builder.AppendLine(delimiter);

                                // The group is the operation target, shown by its friendly name.
                                builder.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryGroup, _operation.Target.FriendlyName);
                                builder.AppendLine(delimiter);

                                builder.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryReason, _operation.OperationReason);
                                builder.AppendLine(delimiter);

                                // Each value of the member attribute is taken to be a DN string.
                                foreach(string memberDN in attribute)
                                {
                                    // The friendly name from the DN is the default and stays
                                    // unless a SID lookup below succeeds.
                                    string memberString = ObjectInformation.GetFriendlyNamebyDN(memberDN);

                                    // An extended DN that carries a SID is resolved to the
                                    // object's current DN; when the directory has no DN for the
                                    // SID, the account name for the SID is shown.
                                    if(DNUtils.IsExtendedDN(memberDN))
                                    {
                                        SecurityIdentifier sid = null;
                                        if(DNUtils.ExtractSidFromSidDN(memberDN, ref sid))
                                        {
                                            string objDN = _dirObjHelper.GetDNBySid(sid.ToString());
                                            memberString = string.IsNullOrEmpty(objDN) ? _dirObjHelper.GetAccountNameBySid(sid.ToString()) : ObjectInformation.GetFriendlyNamebyDN(objDN);
                                        }
                                    }
                                    else
                                    {
                                        // A plain DN whose last RDN value begins with "S-1-" is
                                        // read as a SID string. An invalid SID makes the
                                        // SecurityIdentifier constructor throw; that and any
                                        // lookup failure are swallowed, and the friendly name is
                                        // kept.
                                        string objectSid = DNUtils.GetChildName(memberDN);
                                        if(objectSid.StartsWith("S-1-"))
                                        {
                                            try
                                            {
                                                SecurityIdentifier sid = new SecurityIdentifier(objectSid);
                                                string objDN = _dirObjHelper.GetDNBySid(sid.ToString());
                                                memberString = string.IsNullOrEmpty(objDN) ? _dirObjHelper.GetAccountNameBySid(sid.ToString()) : ObjectInformation.GetFriendlyNamebyDN(objDN);
                                            }
                                            catch(Exception) { }
                                        }
                                    }

                                    // Only Delete labels members as removed; Add and Replace both
                                    // label them as added.
                                    builder.AppendFormat("{0} {1}", attribute.Operation == ArsAttributeOperation.Delete ? ErrorStrings.OperationSummaryMemberToRemove : ErrorStrings.OperationSummaryMemberToAdd, memberString);
                                    builder.AppendLine(delimiter);
                                }
                                
                                // The raw control value is used here, not the form normalized by
                                // GetTGMControlValue, so Now and Never are matched without case.
                                string setTimeString = groupMembershipChangeRequest.Controls.GetString(ControlNames.ScheduledOperationSetTime);
                                if(!string.IsNullOrEmpty(setTimeString))
                                {
                                    builder.AppendFormat("{0} ", ErrorStrings.OperationSummaryTMSetting);
                                    // Now is only printed for Add; for any other operation the
                                    // label is left without a value and a warning is traced.
                                    if (string.Equals(setTimeString, ControlValues.Now, StringComparison.OrdinalIgnoreCase))
                                    {
                                        if (attribute.Operation == ArsAttributeOperation.Add)
                                        {
                                            builder.Append(ErrorStrings.OperationSummaryAddNow);
                                        }
                                        else
                                        {
                                            Trace.TraceWarning("[OperationContext.Summary]: Invalid case (setTimeString == ControlValues.Now) && (attribute.Operation != ArsAttributeOperation.Add)");
                                        }
                                    }
                                    else if (string.Equals(setTimeString, ControlValues.Never, StringComparison.OrdinalIgnoreCase))
                                    {
                                        // Never is only printed for Delete, since it means the
                                        // member is not removed by schedule.
                                        if (attribute.Operation == ArsAttributeOperation.Delete)
                                        {
                                            builder.Append(ErrorStrings.OperationSummaryNeverRemove);
                                        }
                                        else
                                        {
                                            Trace.TraceWarning("[OperationContext.Summary]: Invalid case (setTimeString == ControlValues.Never) && (attribute.Operation != ArsAttributeOperation.Delete)");
                                        }
                                    }
                                    else
                                    {
                                        // Any other value is parsed as a time and printed with
                                        // DateTime.ToString, which uses the current culture.
                                        DateTime setTime = ParseDateTimeString(setTimeString);
                                        if (attribute.Operation == ArsAttributeOperation.Add)
                                        {
                                            builder.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryAddByScheduleOn, setTime.ToString());
                                        }
                                        else if (attribute.Operation == ArsAttributeOperation.Delete)
                                        {
                                            builder.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryRemoveByScheduleOn, setTime.ToString());
                                        }
                                        else
                                        {
                                            // A scheduled Replace prints nothing after the label,
                                            // only the warning.
                                            Trace.TraceWarning("[OperationContext.Summary]: Temporal membership setting with Replace control code is not supported");
                                        }
                                    }
                                    builder.AppendLine(delimiter);
                                }
                            }
                            break;
                        }
                    case OperationTypes.ModifyObject:
                        {
                            ModifyObjectRequest modifyRequest = _operation.Request as ModifyObjectRequest;
                            if(modifyRequest == null)
                            {
                                Trace.TraceError("[OperationContext.Summary]: modifyRequest is null");
                                break;
                            }

                            // A modification lists the target, then each attribute with how its
                            // values change.
                            builder.AppendFormat("<b>{0} {1}</b>", ErrorStrings.OperationSummaryChange, objectType);
                            builder.AppendLine(delimiter);

                            builder.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryName, _operation.Target.FriendlyName);
                            builder.AppendLine(delimiter);

                            builder.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryReason, _operation.OperationReason);
                            builder.AppendLine(delimiter);

                            foreach(ArsAttribute attribute in modifyRequest.Attributes)
                            {
                                builder.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryProperty, attribute.Name);
                                builder.AppendLine(delimiter);

                                // Add and Delete list the values appended or removed; other
                                // operation kinds print only the property line.
                                switch(attribute.Operation)
                                {
                                    case ArsAttributeOperation.Add:
                                        {
                                            builder.AppendFormat("{0} ", ErrorStrings.OperationSummaryValuesAppended);
                                            AppendAttributeValues(attribute, ref builder);
                                            builder.AppendLine(delimiter);
                                            break;
                                        }
                                    case ArsAttributeOperation.Delete:
                                        {
                                            builder.AppendFormat("{0} ", ErrorStrings.OperationSummaryValuesRemoved);
                                            AppendAttributeValues(attribute, ref builder);
                                            builder.AppendLine(delimiter);
                                            break;
                                        }
                                    case ArsAttributeOperation.Replace:
                                        {
                                            // A Replace with no values clears the attribute and
                                            // prints the "cleared" text instead of an empty value
                                            // list.
                                            if(attribute.Count == 0)
                                            {
                                                builder.Append(ErrorStrings.OperationSummaryCleared);
                                                builder.AppendLine(delimiter);
                                            }
                                            else
                                            {
                                                builder.AppendFormat("{0} ", ErrorStrings.OperationSummaryChangedTo);
                                                AppendAttributeValues(attribute, ref builder);
                                                builder.AppendLine(delimiter);
                                            }
                                            break;
                                        }
                                    default:
                                            break;
                                }
                            }
                            break;
                        }
                    case OperationTypes.MoveObject:
                        {
                            MoveObjectRequest moveRequest = _operation.Request as MoveObjectRequest;
                            if(moveRequest == null)
                            {
                                Trace.TraceError("[OperationContext.Summary]: moveRequest is null");
                                break;
                            }

                            builder.AppendFormat("<b>{0} {1}</b>", ErrorStrings.OperationSummaryMove, objectType);
                            builder.AppendLine(delimiter);

                            builder.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryName, ObjectInformation.GetFriendlyNamebyDN(moveRequest.DN));
                            builder.AppendLine(delimiter);

                            builder.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryMoveTo, ObjectInformation.GetFriendlyNamebyDN(moveRequest.NewContainerDN));
                            builder.AppendLine(delimiter);

                            builder.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryReason, _operation.OperationReason);
                            builder.AppendLine(delimiter);
                            break;
                        }
                    case OperationTypes.RenameObject:
                        {
                            ModifyObjectRequest renameRequest = _operation.Request as ModifyObjectRequest;
                            if(renameRequest == null)
                            {
                                Trace.TraceError("[OperationContext.Summary]: renameRequest is null");
                                break;
                            }

                            builder.AppendFormat("<b>{0} {1}</b>", ErrorStrings.OperationSummaryRename, objectType);
                            builder.AppendLine(delimiter);

                            builder.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryName, ObjectInformation.GetFriendlyNamebyDN(renameRequest.DN));
                            builder.AppendLine(delimiter);

                            // The new RDN is shown as the request carries it, not through
                            // GetFriendlyNamebyDN.
                            builder.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryRenameTo, renameRequest.NewRdn);
                            builder.AppendLine(delimiter);

                            builder.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryReason, _operation.OperationReason);
                            builder.AppendLine(delimiter);
                            break;
                        }
                    case OperationTypes.UndoDeprovision:
                        {
                            UndoDeprovisionRequest undeprovisionRequest = _operation.Request as UndoDeprovisionRequest;
                            if(undeprovisionRequest == null)
                            {
                                Trace.TraceError("[OperationContext.Summary]: undeprovisionRequest is null");
                                break;
                            }

                            builder.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryUnDeprovision, objectType);
                            builder.AppendLine(delimiter);

                            builder.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryName, ObjectInformation.GetFriendlyNamebyDN(undeprovisionRequest.DN));
                            builder.AppendLine(delimiter);

                            builder.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryReason, _operation.OperationReason);
                            builder.AppendLine(delimiter);
                            break;
                        }
                    default:
                            break;
                }

                // Encoding the whole text also encodes the inserted "<br/>", "<b>" and "</b>". The
                // three replacements turn exactly those encoded tokens back into markup, so the
                // line breaks and bold headlines survive while the data stays encoded.
                result = MailMessageTemplate.Encode(builder.ToString());
                result = result.Replace(MailMessageTemplate.Encode(delimiter), delimiter);
                result = result.Replace(MailMessageTemplate.Encode("<b>"), "<b>");
                result = result.Replace(MailMessageTemplate.Encode("</b>"), "</b>");
                return result;
            }
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// Normalizes a scheduling control value for display: empty stays empty, Now and Never in
        /// any case become the constants' own spelling, and anything else becomes "&lt;short
        /// date&gt; &lt;long time&gt; GMT".
        /// </summary>
        private static string GetTGMControlValue(string ctrlValue)
        {
            if (string.IsNullOrEmpty(ctrlValue)) {
                return string.Empty;
            }
            // Returning the constant itself lets GetTemporalSetting compare with ==, so "now" and
            // "NOW" both match.
            if (string.Equals(ctrlValue, ControlValues.Now, StringComparison.OrdinalIgnoreCase)) {
                return ControlValues.Now;
            }
            if (string.Equals(ctrlValue, ControlValues.Never, StringComparison.OrdinalIgnoreCase)) {
                return ControlValues.Never;
            }
            // A value that ParseDateTimeString rejects becomes an empty string, which callers
            // treat like no schedule.
            try {
                DateTime dt = ParseDateTimeString(ctrlValue);
                // The date and time parts use the current culture's short date and long time
                // patterns, with " GMT" appended.
                return string.Format("{0} {1} GMT", dt.ToShortDateString(), dt.ToLongTimeString());
            }
            catch {
                return string.Empty;
            }
        }

        /// <summary>
        /// Builds a case-insensitive name-to-value collection for the object at dn. For create and
        /// copy operations with checkOperationType set, the values come from the request's own
        /// attribute list; otherwise they come from the directory through GetObjectAttributes.
        /// Multi-valued attributes are joined with "; ".
        /// </summary>
        internal static SafePropertyCollection InitializeObjectProperties(string dn, Operation operation, bool checkOperationType, ArsDirectoryObject dirObjHelper)
        {
            Trace.TraceInformation("[OperationContext.InitializeObjectProperties]: Begin... DN = '{0}', operationID = '{1}'", dn, operation != null ? operation.ID : string.Empty);

            SafePropertyCollection result = new SafePropertyCollection();

            // An empty DN gives an empty collection without even the name entry, so callers fall
            // back to other sources for a display name.
            if(string.IsNullOrEmpty(dn))
            {
                Trace.TraceWarning("[OperationContext.InitializeObjectProperties]: DN is empty");
                return result;
            }

            // Both checks guard the casts below: the request is only cast when the operation type
            // says it is a create or copy request.
            bool useRequestAttributes = checkOperationType && operation != null
                && (operation.Type == OperationTypes.CreateObject || operation.Type == OperationTypes.CopyObject);

            if(useRequestAttributes)
            {
                ArsAttributeCollection attributes = null;
                if(operation.Type == OperationTypes.CreateObject)
                {
                    attributes = ((CreateObjectRequest)operation.Request).Attributes;
                }
                if(operation.Type == OperationTypes.CopyObject)
                {
                    attributes = ((CopyObjectRequest)operation.Request).Attributes;
                }

                if (attributes != null)
                {
                    foreach (ArsAttribute attr in attributes)
                    {
                        StringBuilder sb = new StringBuilder();
                        AppendAttributeValues(attr, ref sb);
                        // Dictionary.Add throws ArgumentException when two attributes share a
                        // name, ignoring case.
                        result.Add(attr.Name, sb.ToString());
                    }
                }
            }
            else
            {
                // A null result, from a missing helper, a null response or a parse error, leaves
                // only the name entry added below.
                ArsAttributeCollection attrs = GetObjectAttributes(dn, dirObjHelper);
                if(attrs != null)
                {
                    foreach(ArsAttribute attr in attrs)
                    {
                        StringBuilder sb = new StringBuilder();
                        AppendAttributeValues(attr, ref sb);
                        result.Add(attr.Name, sb.ToString());
                    }
                }
            }

            string val = null;
            // The name entry is always present for a non-empty DN; when the attributes lack it,
            // the value part of the DN's first RDN, from DNUtils.GetChildName, is used.
            if (!result.TryGetValue(AttributeNames.Name, out val))
            {
                result.Add(AttributeNames.Name, DNUtils.GetChildName(dn));
            }
            Trace.TraceInformation("[OperationContext.InitializeObjectProperties]: end.");
            return result;
        }

        /// <summary>
        /// Fetches an object's attributes through the helper and parses the returned text into an
        /// attribute collection, returning null instead of throwing when any step fails.
        /// </summary>
        internal static ArsAttributeCollection GetObjectAttributes(string dn, ArsDirectoryObject dirObjHelper)
        {
            Trace.TraceInformation("[OperationContext.GetObjectAttributes]: Begin... DN = '{0}'", dn);

            if(dirObjHelper == null)
            {
                Trace.TraceWarning("[OperationContext.GetObjectAttributes]: dirObjHelper == null");
                return null;
            }

            // The helper hands back the serialized response as a string, and null means it found
            // nothing to return.
            string requestString = dirObjHelper.GetObjectAttributes(dn);

            if(requestString == null)
            {
                Trace.TraceWarning("[OperationContext.GetObjectAttributes]: requestString == null");
                return null;
            }

            ArsAttributeCollection result = null;
            try
            {
                GetAttributesRequest getAttrsRequest = GetAttributesRequest.Create();
                // A fresh GetAttributesRequest is created only so its response object can parse
                // the text; any parse exception is traced and gives a null result.
                getAttrsRequest.Response.InitFromXml(requestString, getAttrsRequest);
                result = getAttrsRequest.Response.Attributes;
            }
            catch(Exception ex)
            {
                Trace.TraceError("[OperationContext.GetObjectAttributes]: {0}", ex.Message);
            }
            Trace.TraceInformation("[OperationContext.GetObjectAttributes]: end.");
            return result;
        }

        /// <summary>
        /// Lazily turns each value of an attribute into display text. Types outside this switch,
        /// and binary values that cannot be converted, produce nothing, so the output can have
        /// fewer entries than the attribute has values.
        /// </summary>
        private static IEnumerable<string> GetAttributeImage(ArsAttribute attribute)
        {
            foreach(object value in attribute)
            {
                switch(attribute.Type)
                {
                    case ArsAttributeType.Boolean:
                    case ArsAttributeType.Date:
                    case ArsAttributeType.Int:
                    case ArsAttributeType.Long:
                    case ArsAttributeType.String:
                        {
                            // Simple types use ToString, so dates and numbers follow the current
                            // culture.
                            yield return value.ToString();
                            break;
                        }
                    case ArsAttributeType.Binary:
                        {
                            string result = null;

                            if(string.Equals(attribute.Name, AttributeNames.ObjectSID, StringComparison.OrdinalIgnoreCase))
                            {
                                try
                                {
                                    // objectSid values are binary SIDs read from offset 0 and
                                    // shown as their "S-1-..." string; a bad byte array throws and
                                    // the value is skipped.
                                    SecurityIdentifier objSecurityID = new SecurityIdentifier(((byte[])value), 0);
                                    result = objSecurityID.ToString();
                                }
                                catch(Exception)
                                { }
                            }
                            else if(string.Equals(attribute.Name, AttributeNames.ObjectGUID, StringComparison.OrdinalIgnoreCase))
                            {
                                try
                                {
                                    // The Guid constructor needs exactly 16 bytes and throws
                                    // otherwise, which skips the value; "D" gives the 36-character
                                    // hyphenated form.
                                    Guid guid = new Guid((byte[])value);
                                    result = guid.ToString("D");
                                }
                                catch(Exception)
                                { }
                            }
                            else
                            {
                                // Values that are not byte arrays leave result null and are
                                // skipped.
                                byte[] byteArray = value as byte[];

                                if(byteArray != null)
                                {
                                    StringBuilder builder = new StringBuilder();

                                    foreach(byte b in byteArray)
                                    {
                                        // Two uppercase hex digits per byte, with no separators.
                                        builder.Append(string.Format("{0:X2}", b));
                                    }
                                    // Long values are cut to 100 hex digits plus "..."; a 60-byte
                                    // value gives 120 digits, so the first 50 bytes are shown
                                    // followed by "...".
                                    result = (builder.Length > 100) ? string.Format("{0}...", builder.ToString().Substring(0, 100)) : builder.ToString();
                                }
                            }

                            if(result != null)
                                yield return result;

                            break;
                        }
                    default:
                            break;
                }
            }
        }

        /// <summary>
        /// Appends the attribute's display values to whatever the builder already holds, with "; "
        /// between them. Values "a", "b" and "c" give "a; b; c", and an attribute with no
        /// convertible values appends nothing, so the stored entry becomes an empty string.
        /// </summary>
        internal static void AppendAttributeValues(ArsAttribute attribute, ref StringBuilder result)
        {
            int i = 0;
            foreach(string value in GetAttributeImage(attribute))
            {
                // i counts yielded values, so the delimiter goes before every value except the
                // first.
                if(i++ != 0)
                {
                    result.Append(_attributeValuesDelimiter);
                }
                result.AppendFormat("{0}", value);
            }
        }

        /// <summary>
        /// Parses a directory time stamp. The fast path takes exactly 17 characters ending in ".0Z"
        /// and reads digit groups at offsets 0, 4, 6, 8, 10 and 12 as year, month, day, hour,
        /// minute and second; anything else goes to DateTime.Parse.
        /// </summary>
        public static DateTime ParseDateTimeString(string dateTimeString)
        {
            string format = "yyyyMMddHHmmss.0Z";
            int year, month, day, hour, min, sec;

            if(!string.IsNullOrEmpty(dateTimeString) && dateTimeString.Length == format.Length && dateTimeString.EndsWith(".0Z")
                && int.TryParse(dateTimeString.Substring(0, 4), out year) // yyyy
                && int.TryParse(dateTimeString.Substring(4, 2), out month) // MM
                && int.TryParse(dateTimeString.Substring(6, 2), out day) // dd
                && int.TryParse(dateTimeString.Substring(8, 2), out hour) // HH
                && int.TryParse(dateTimeString.Substring(10, 2), out min) // mm
                && int.TryParse(dateTimeString.Substring(12, 2), out sec) // ss
                )
            {
                // The DateTime gets Kind Unspecified even though the text is UTC, and out-of-range
                // parts such as month 13 make the constructor throw ArgumentOutOfRangeException.
                return new DateTime(year, month, day, hour, min, sec);
            }
            // DateTime.Parse uses the current culture and throws FormatException for unrecognized
            // text and ArgumentNullException for null.
            return DateTime.Parse(dateTimeString);
        }

        #endregion

        #region Helper methods for String Convert TokenBuilder

        /// <summary>
        /// Encodes the value and wraps it in &lt;b&gt; tags, which stay unencoded so they render as
        /// markup.
        /// </summary>
        private static string BoldEncode(string value)
        {
            return string.Format("<b>{0}</b>", MailMessageTemplate.Encode(value));
        }

        /// <summary>
        /// Returns one entry per DN in the same order, each the RDN value followed by the parent DN
        /// as DNUtils.GetCanonicalName renders it, in parentheses.
        /// </summary>
        private static string[] MakeCanonicalNames(string[] DNs)
        {
            string[] result = new string[DNs.Length];

            string rdnType;
            string parentDN;
            string name;
            for(int i = 0; i < DNs.Length; i++)
            {
                DNUtils.SplitDN(DNs[i], out parentDN, out name, out rdnType);
                parentDN = DNUtils.GetCanonicalName(parentDN);
                result[i] = string.Format("{0} ({1})", name, parentDN);
            }
            return result;
        }

        /// <summary>
        /// Resolves each DN to a readable name with one directory fetch per DN, keeping order.
        /// Entries that cannot be resolved stay null, and string.Join in the callers renders a null
        /// entry as an empty string.
        /// </summary>
        private static string[] MakeDisplayNames(string[] DNs, ArsDirectoryObject dirObjHelper)
        {
            string[] result = new string[DNs.Length];

            for(int i = 0; i < DNs.Length; i++)
            {
                string DN = DNs[i];
                // A null result means the object could not be read, which sends the DN to the SID
                // check below.
                var attributes = GetObjectAttributes(DN, dirObjHelper);

                if (attributes == null)
                {
                    // If the DN carries a SID, obtain the account name of that SID
                    SecurityIdentifier sid = null;
                    if (DNUtils.IsExtendedDN(DN) && DNUtils.ExtractSidFromSidDN(DN, ref sid))
                    {
                        result[i] = dirObjHelper.GetAccountNameBySid(sid.ToString());
                    }
                    continue;
                }

                // A foreign security principal has no useful display name of its own, so the name
                // is taken from the account its objectSid points to.
                if (string.Equals(attributes.GetStringValue("objectClass"), "foreignSecurityPrincipal",
                    StringComparison.OrdinalIgnoreCase) && attributes["objectSid"] != null)
                {
                    // If object is a foreign security principal, obtain the account name of the SID
                    // which is specified in the objectSid attribute
                    var sid = attributes["objectSid"].GetSidValue();
                    // When the objectSid value does not yield a SID, the entry is left null.
                    if (sid != null)
                    {
                        result[i] = dirObjHelper.GetAccountNameBySid(sid.ToString());
                    }
                    continue;
                }

                // displayName is preferred and name is the fallback; both may be absent, which
                // leaves the entry null.
                string displayName = attributes.GetStringValue(AttributeNames.DisplayName);
                if (string.IsNullOrEmpty(displayName))
                {
                    displayName = attributes.GetStringValue(AttributeNames.Name);
                }
                result[i] = displayName;
            }
            return result;
        }

        /// <summary>
        /// Builds an HTML table with one header row of attribute display names and one row per DN
        /// whose attributes can be read. Cell text is encoded but the markup is not, and callers
        /// return the table as is.
        /// </summary>
        private static string MakePropertyTable(string[] DNs, string[] attributeNames, ArsDirectoryObject dirObjHelper)
        {
            string[] displayNames = MakeDisplayNames(DNs, dirObjHelper);

            int cellspacing = 25;

            StringBuilder sb = new StringBuilder();

            //add table attributes
            sb.AppendFormat("<table cellspacing=\"{0}\">", cellspacing);

            //add table header
            sb.Append("<tr>");
            for(int i = 0; i < attributeNames.Length; i++)
            {
                // Column headers use the display names defined for the "user" class, whatever
                // class the listed objects have, and fall back to the raw attribute name.
                string displayName = dirObjHelper.GetAttributeDisplayName("user", attributeNames[i]);
                if(string.IsNullOrEmpty(displayName))
                {
                    displayName = attributeNames[i];
                }
                sb.AppendFormat("<td><b>{0}</b></td>", MailMessageTemplate.Encode(displayName));
            }
            sb.Append("</tr>");

            //add table rows
            for(int i = 0; i < DNs.Length; i++)
            {
                ArsAttributeCollection attrs = GetObjectAttributes(DNs[i], dirObjHelper);

                // DNs whose attributes cannot be read are skipped with a warning, so the table can
                // have fewer rows than DNs and can be only a header row.
                if(attrs == null)
                {
                    Trace.TraceWarning("[OperationContext.MakePropertyTable]: Cannot found properties of member '{0}'", DNs[i]);
                    continue;
                }

                sb.Append("<tr>");

                for(int ii = 0; ii < attributeNames.Length; ii++)
                {
                    string attributeValue = string.Empty;
                    // An attribute the object lacks gives an empty cell, so every row keeps the
                    // same number of cells as the header.
                    ArsAttribute attr = attrs[attributeNames[ii]];
                    if(attr != null)
                    {
                        List<string> attributeValues = new List<string>(GetAttributeImage(attr));
                        // Multiple values share one cell, joined with "; ".
                        attributeValue = string.Join(_attributeValuesDelimiter, attributeValues.ToArray());
                    }
                    sb.AppendFormat("<td>{0}</td>", MailMessageTemplate.Encode(attributeValue));
                }
                sb.Append("</tr>");
            }
            sb.Append("</table>");
            return sb.ToString();
        }

        /// <summary>
        /// Option names for the second part of a SafePropertyCollection key, compared without case.
        /// </summary>
        public static class DNStringAttributeOptions
        {
            public static string Name = "Name";
            public static string DisplayName = "DisplayName";
            public static string PropertiesTable = "PropertiesTable";
        }

        #endregion

        #region Nested types

        /// <summary>
        /// Attribute collection with case-insensitive keys whose indexer returns encoded text,
        /// accepts keys such as "member/DisplayName" and returns fallback text for absent
        /// properties when asked to.
        /// </summary>
        public class SafePropertyCollection : Dictionary<string, string>
        {
            /// <summary>
            /// Without a helper and with arePropertiesToSet false, the indexer only does a literal
            /// lookup and has no fallback text.
            /// </summary>
            public SafePropertyCollection() : base(StringComparer.OrdinalIgnoreCase)
            { }

            /// <summary>
            /// arePropertiesToSet makes absent keys read as "no changes requested"; the helper
            /// enables the Name, DisplayName and PropertiesTable options.
            /// </summary>
            public SafePropertyCollection(bool arePropertiesToSet, ArsDirectoryObject dirObjHelper)
                : base(StringComparer.OrdinalIgnoreCase)
            {
                _arePropertiesToSet = arePropertiesToSet;
                _dirObjHelper = dirObjHelper;
            }

            private bool _arePropertiesToSet;
            private ArsDirectoryObject _dirObjHelper;
            private string _displayName;
            public string DisplayName
            {
                get
                {
                    // The raw display name is cached once found, and encoding happens on each
                    // read; when neither displayName nor name exists the field stays null and the
                    // lookup repeats.
                    if (_displayName == null)
                    {
                        TryGetValue(AttributeNames.DisplayName, out _displayName);
                        if(_displayName == null)
                        {
                            TryGetValue(AttributeNames.Name, out _displayName);
                        }
                    }

                    string result = MailMessageTemplate.Encode(_displayName);
                    Trace.TraceInformation("[SafePropertyCollection.DisplayName]: Result = '{0}'", result);
                    return result;
                }
            }

            /// <summary>
            /// Hides the dictionary indexer with new, so only reads through a
            /// SafePropertyCollection reference get this behaviour, while reads through a
            /// Dictionary reference use the base indexer.
            /// </summary>
            public new string this[string key]
            {
                get
                {
                    Trace.TraceInformation("[SafePropertyCollection.this[key].get]: Begin... Key = '{0}'", key);
                    string result = null;

                    if(key != null)
                    {
                        bool found = false;
                        // Key options are only read when a helper is present; otherwise the whole
                        // key, slashes included, is looked up literally.
                        if (_dirObjHelper != null)
                        {
                            // "member/PropertiesTable/mail,title" splits into the attribute
                            // "member", the option "PropertiesTable" and the columns "mail" and
                            // "title".
                            string[] keyParts = key.Split(new[] { '/' });
                            string keyName = keyParts[0];
                            string optionFormat = keyParts.Length >= 2 ? keyParts[1] : null;
                            string[] attributesToShow = keyParts.Length >= 3 ? keyParts[2].Split(new[] { _attributeNamesDelimiter }) : null;

                            string attributeValue = null;
                            // The lookup uses only the attribute part of the key, with case
                            // ignored by the comparer.
                            TryGetValue(keyName, out attributeValue);

                            if (string.Equals(optionFormat, DNStringAttributeOptions.Name, StringComparison.OrdinalIgnoreCase))
                            {
                                if (attributeValue != null)
                                {
                                    // The stored value was joined with "; " by
                                    // AppendAttributeValues, so splitting on the same token
                                    // recovers the separate DNs.
                                    string[] objects = attributeValue.Split(new string[] { _attributeValuesDelimiter }, StringSplitOptions.RemoveEmptyEntries);
                                    result = string.Join(_attributeValuesDelimiter, OperationContext.MakeCanonicalNames(objects));
                                }
                                found = true;
                            }
                            else if (string.Equals(optionFormat, DNStringAttributeOptions.DisplayName, StringComparison.OrdinalIgnoreCase))
                            {
                                if (attributeValue != null)
                                {
                                    string[] objects = attributeValue.Split(new string[] { _attributeValuesDelimiter }, StringSplitOptions.RemoveEmptyEntries);
                                    result = string.Join(_attributeValuesDelimiter, OperationContext.MakeDisplayNames(objects, _dirObjHelper));
                                }
                                found = true;
                            }
                            else if (string.Equals(optionFormat, DNStringAttributeOptions.PropertiesTable, StringComparison.OrdinalIgnoreCase))
                            {
                                if (attributeValue != null && attributesToShow != null)
                                {
                                    string[] objects = attributeValue.Split(new string[] { _attributeValuesDelimiter }, StringSplitOptions.RemoveEmptyEntries);
                                    // The table is returned directly, skipping both the fallback
                                    // text and the encoding below, because it is already HTML with
                                    // encoded cells.
                                    return OperationContext.MakePropertyTable(objects, attributesToShow, _dirObjHelper);
                                }
                                // A known option marks the key as handled even when no value or
                                // column list exists, so result stays null and may turn into the
                                // fallback text.
                                found = true;
                            }
                            else
                            {
                                // An unknown option such as "member/Foo" is traced and then looked
                                // up as the whole key, which normally finds nothing.
                                if (keyParts.Length > 1)
                                {
                                    Trace.TraceWarning("[SafePropertyCollection.this[key].get]: Invalid key format '{0}'", key);
                                }
                            }
                        }

                        if (!found)
                        {
                            TryGetValue(key, out result);
                        }
                    }

                    // Only a null result gets the fallback text; an attribute stored as an empty
                    // string stays empty.
                    if(result == null && _arePropertiesToSet)
                    {
                        result = ErrorStrings.NoChangesRequestedToThisProperty;
                    }

                    result = MailMessageTemplate.Encode(result);
                    Trace.TraceInformation("[SafePropertyCollection.this[key].get]: Result = '{0}'", result);
                    return result;
                }
                // A null key is ignored instead of raising an exception; other writes go straight
                // to the dictionary.
                set
                {
                    if(key != null)
                        base[key] = value;
                }
            }
        }

        /// <summary>
        /// Holds a list of directory objects, the approvers here, and renders them through a
        /// "PropertiesTable/attr1,attr2" format string.
        /// </summary>
        public class SafeObjectCollection
        {
            private ObjectInformationList _objects;
            private ArsDirectoryObject _dirObjHelper;

            public SafeObjectCollection(ObjectInformationList objects, ArsDirectoryObject dirObjHelper)
            {
                _objects = objects;
                _dirObjHelper = dirObjHelper;
            }

            public string this[string format]
            {
                get
                {
                    Trace.TraceInformation("[OperationContext.SafeObjectCollection]: begin... Format='{0}' Objects count='{1}'", format, _objects != null ? _objects.Count : 0);

                    string result = string.Empty;

                    // An empty format, a missing helper or an empty object list skips straight to
                    // the "no data available" text.
                    if(!string.IsNullOrEmpty(format) && _dirObjHelper != null && _objects != null && _objects.Count > 0)
                    {
                        string[] parts = format.Split(new[] { '/' });
                        string name = parts[0];
                        // Everything after the first slash is treated as the comma-separated
                        // column list.
                        string[] attributesToShow = parts.Length > 1 ? parts[1].Split(new[] { _attributeNamesDelimiter }) : null;

                        // The table format needs its column list; without one it counts as invalid.
                        if(string.Equals(name, DNStringAttributeOptions.PropertiesTable, StringComparison.OrdinalIgnoreCase) && attributesToShow != null)
                        {
                            List<string> values = new List<string>(_objects.Count);
                            string objDN;
                            foreach(ObjectInformation obj in _objects)
                            {
                                // Each object is located by its SID, and objects whose SID yields
                                // no DN are left out of the table.
                                objDN = _dirObjHelper.GetDNBySid(obj.ObjectSidString);
                                Trace.TraceInformation("[OperationContext.SafeObjectCollection]: Object DN='{0}', SID='{1}'", objDN, obj.ObjectSidString);
                                if(!string.IsNullOrEmpty(objDN))
                                {
                                    // Repeated approvers are dropped by exact DN string, so each
                                    // object appears in one row.
                                    if(!values.Contains(objDN))
                                    {
                                        values.Add(objDN);
                                    }
                                }
                            }
                            
                            // The table is returned even when no DN was found, as a header-only
                            // table, and it is not encoded again.
                            result = OperationContext.MakePropertyTable(values.ToArray(), attributesToShow, _dirObjHelper);
                            Trace.TraceInformation("[OperationContext.SafeObjectCollection]: Result = '{0}'", result);
                            return result;
                        }

                        Trace.TraceWarning("[OperationContext.SafeObjectCollection]: Invalid format string '{0}'", format);
                    }

                    // Reached only for the invalid or empty cases, which all end with the encoded
                    // "no data available" text.
                    if (string.IsNullOrEmpty(result))
                    {
                        result = ErrorStrings.NoDataAvailable;
                    }

                    result = MailMessageTemplate.Encode(result);
                    Trace.TraceInformation("[OperationContext.SafeObjectCollection]: Result = '{0}'", result);
                    return result;
                }
            }
        }

        #endregion
    }
}
