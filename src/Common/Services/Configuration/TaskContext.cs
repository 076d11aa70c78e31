/*
 * Supplies values about one approval task for notification message tokens, reading them from an
 * ApprovalTask and resolving people through an ArsDirectoryObject helper. The constructor marks
 * the context initialized only when the flags allow task tokens and a task is given. Otherwise
 * every property returns an empty string, null, DateTime.MinValue or a new empty collection.
 * Display names and property collections are computed on first read and cached in fields. Text
 * results are passed through MailMessageTemplate.Encode on every read.
 */
using System;
using System.Diagnostics;
using System.Text;

namespace ActiveRoles.Common.Services.Configuration
{
    public class TaskContext
    {
        public TaskContext( NotificationPreviewRequestFlags flags, ApprovalTask task, ArsDirectoryObject dirObjHelper )
        {
            // When task tokens are not allowed or the task is null, the constructor leaves
            // contextInitialized false and the fields unset. Later reads then never touch the null
            // task.
            if ( !NotificationPreviewRequestFlagsHelper.IsTaskTokensAvaiable( flags ) )
                return;

            if ( task == null )
                return;

            this.task = task;
            this.dirObjHelper = dirObjHelper;
            contextInitialized = true;
        }

        public string ID
        {
            get
            {
                if ( !contextInitialized )
                    return string.Empty;

                return task.ID;
            }
        }

        public DateTime? CompletionTime
        {
            get
            {
                // When not initialized, this returns DateTime.MinValue rather than null.
                if ( !contextInitialized )
                    return DateTime.MinValue;

                return task.CompletionTime;
            }
        }

        public InitiatorInformation CompletedBy
        {
            get
            {
                if ( !contextInitialized )
                    return null;

                return task.CompletedBy;
            }
        }

        public string ApproverDisplayName
        {
            get
            {
                if ( !contextInitialized )
                    return string.Empty;

                if ( approverDisplayName != null )
                    return MailMessageTemplate.Encode( approverDisplayName );

                // Setting the cache to empty before the lookup means an early return below leaves
                // empty in the cache, so later reads skip the lookup.
                approverDisplayName = string.Empty;

                // The name is resolved in this order: no completer gives empty, an empty DN gives
                // the NT account string, and otherwise the directory displayName is used, falling
                // back to name. If those sources yield null, the cache becomes null again and the
                // next read repeats the lookup.
                if ( task.CompletedBy == null )
                    return MailMessageTemplate.Encode( approverDisplayName );

                string dn = task.CompletedBy.DN;

                if ( string.IsNullOrEmpty( dn ) )
                {
                    approverDisplayName = task.CompletedBy.NTAccountString;
                    return MailMessageTemplate.Encode( approverDisplayName );
                }

                ArsAttributeCollection properties = OperationContext.GetObjectAttributes( dn, dirObjHelper );

                if ( properties == null )
                    return MailMessageTemplate.Encode( approverDisplayName );

                approverDisplayName = properties.GetStringValue( "displayName" ) ??
                    properties.GetStringValue( "name" );

                return MailMessageTemplate.Encode( approverDisplayName );
            }
        }

        public string Reason
        {
            get
            {
                if ( !contextInitialized )
                    return string.Empty;

                return MailMessageTemplate.Encode( task.CompletionReason );
            }
        }

        public string DesignatedApprovers
        {
            get
            {
                if ( !contextInitialized )
                    return string.Empty;

                if ( designatedApprovers == null )
                {
                    // Joins approver friendly names with ", ". For approvers A and B the result is
                    // "A, B". The raw text is cached and encoded on each read.
                    StringBuilder builder = new StringBuilder();

                    foreach ( ObjectInformation approver in task.Approvers )
                    {
                        if ( builder.Length > 0 )
                            builder.Append( ", " );

                        builder.Append( approver.FriendlyName );
                    }

                    designatedApprovers = builder.ToString();
                }

                return MailMessageTemplate.Encode( designatedApprovers );
            }
        }

        public OperationContext.SafeObjectCollection DesignatedApproversProperties
        {
            get
            {
                // While not initialized, each read builds a new collection from null arguments
                // instead of caching one.
                if ( !contextInitialized )
                    return new OperationContext.SafeObjectCollection( null, null );

                if ( designatedApproversProperties == null )
                    designatedApproversProperties =
                        new OperationContext.SafeObjectCollection( task.Approvers, dirObjHelper );

                return designatedApproversProperties;
            }
        }

        public OperationContext.SafePropertyCollection CompletedByProperty
        {
            get
            {
                if ( !contextInitialized )
                    return new OperationContext.SafePropertyCollection();

                if ( completedByProperty == null )
                {
                    // This case is not cached, so each read logs the warning again and returns a
                    // new empty collection.
                    if ( task.CompletedBy == null )
                    {
                        Trace.TraceWarning( "[TaskContext.CompletedByProperty]: _task == null OR _task.CompletedBy == null" );
                        return new OperationContext.SafePropertyCollection();
                    }

                    // The completer is found by SID and mapped to a DN before its properties are
                    // loaded. The loaded collection is cached for later reads.
                    string dn = dirObjHelper.GetDNBySid( task.CompletedBy.ObjectSidString );

                    completedByProperty = OperationContext.InitializeObjectProperties( dn, null, false, dirObjHelper );

                    Trace.TraceInformation( "[OperationContext.CompletedByProperty]: DN={0}, attributes count={1}", dn, completedByProperty.Count );
                }

                return completedByProperty;
            }
        }

        public string EscalationInitiatorDisplayName
        {
            get
            {
                if ( !contextInitialized )
                    return string.Empty;

                if ( escalationInitiatorDisplayName == null )
                {
                    // The cache is set to empty first, so a task with no escalation initiator is
                    // looked up only once.
                    escalationInitiatorDisplayName = string.Empty;

                    if ( task == null )
                    {
                        Trace.TraceWarning( "[TaskContext.EscalationInitiatorDisplayName]: approvalTask == null" );
                        return escalationInitiatorDisplayName;
                    }

                    InitiatorInformation escalationInitiator = ApprovalTaskHelper.GetLastEscalationInitiator( task );

                    if ( escalationInitiator != null )
                        escalationInitiatorDisplayName = escalationInitiator.FriendlyName;
                }

                return MailMessageTemplate.Encode( escalationInitiatorDisplayName );
            }
        }

        public string ReassignmentInitiatorDisplayName
        {
            get
            {
                if ( !contextInitialized )
                    return string.Empty;

                if ( reassignmentInitiatorDisplayName == null )
                {
                    reassignmentInitiatorDisplayName = string.Empty;

                    // Like the escalation initiator, the result is cached as empty when the helper
                    // finds no reassignment initiator.
                    InitiatorInformation reassignmentInitiator = ApprovalTaskHelper.GetLastReassignmentInitiator( task );

                    if ( reassignmentInitiator != null )
                        reassignmentInitiatorDisplayName = reassignmentInitiator.FriendlyName;
                }

                return MailMessageTemplate.Encode( reassignmentInitiatorDisplayName );
            }
        }

        public string AddedApproversDisplayName
        {
            get
            {
                if ( !contextInitialized )
                    return string.Empty;

                if ( addedApproversDisplayName == null )
                {
                    addedApproversDisplayName = string.Empty;

                    ObjectInformationList addedApprovers = ApprovalTaskHelper.GetLastAddedApprovers( task );

                    // A null list from the helper leaves the cached value empty. An empty list
                    // gives the same result through the builder.
                    if ( addedApprovers != null )
                    {
                        StringBuilder builder = new StringBuilder();

                        foreach ( ObjectInformation approver in addedApprovers )
                        {
                            if ( builder.Length > 0 )
                                builder.Append( ", " );

                            builder.Append( approver.FriendlyName );
                        }

                        addedApproversDisplayName = builder.ToString();
                    }
                }

                return MailMessageTemplate.Encode( addedApproversDisplayName );
            }
        }

        public string EscalationReason
        {
            get
            {
                if ( !contextInitialized )
                    return string.Empty;

                EscalationLevel escalationLevel = ApprovalTaskHelper.GetCurrentLevel( task );

                // With no current escalation level, this and the related reason and cause
                // properties return empty.
                if ( escalationLevel == null )
                    return string.Empty;

                return MailMessageTemplate.Encode( escalationLevel.EscalationReason );
            }
        }

        public string ReassignmentReason
        {
            get
            {
                if ( !contextInitialized )
                    return string.Empty;

                EscalationLevel escalationLevel = ApprovalTaskHelper.GetCurrentLevel( task );

                if ( escalationLevel == null )
                    return string.Empty;

                // Only the last reassignment at the current level is used. With three entries,
                // index 2 is read.
                if ( escalationLevel.Reassignment.Count == 0 )
                    return string.Empty;

                return MailMessageTemplate.Encode(
                    escalationLevel.Reassignment[ escalationLevel.Reassignment.Count - 1 ].ReassignmentReason );
            }
        }

        public string EscalationCause
        {
            get
            {
                if ( !contextInitialized )
                    return string.Empty;

                EscalationLevel escalationLevel = ApprovalTaskHelper.GetCurrentLevel( task );

                if ( escalationLevel == null )
                    return string.Empty;

                return MailMessageTemplate.Encode( escalationLevel.EscalationCause );
            }
        }

        public string ConfigurationOptions
        {
            get
            {
                if ( !contextInitialized )
                    return string.Empty;

                // Only a value equal to false selects "Advanced". Every other value gives "Basic".
                if ( task.IsConfigurationOptionsBasic == false )
                    return configurationOptionsAdvanced;

                return configurationOptionsBasic;
            }
        }

        public string EscalationOnDemand
        {
            get
            {
                if ( !contextInitialized )
                    return string.Empty;

                // Returns fixed English words, so they are not encoded.
                if ( task.AllowEscalationOnDemand == false )
                    return "Disallowed";

                return "Allowed";
            }
        }

        public string ApproverAction
        {
            get
            {
                if ( !contextInitialized )
                    return string.Empty;

                // With no activated RFI button, the token is empty.
                if ( task.RFIActivatedButton == null )
                    return string.Empty;

                return MailMessageTemplate.Encode( task.RFIActivatedButton.DisplayName );
            }
        }

        private const string configurationOptionsBasic = "Basic";
        private const string configurationOptionsAdvanced = "Advanced";

        private readonly ApprovalTask task;
        private string designatedApprovers;
        private string approverDisplayName;
        private string escalationInitiatorDisplayName;
        private string reassignmentInitiatorDisplayName;
        private string addedApproversDisplayName;
        private readonly ArsDirectoryObject dirObjHelper;

        private OperationContext.SafeObjectCollection designatedApproversProperties;
        private OperationContext.SafePropertyCollection completedByProperty;

        /// <summary>
        /// This flag is set only by the constructor and guards every property against a missing
        /// task.
        /// </summary>
        private readonly bool contextInitialized;
    }
}
