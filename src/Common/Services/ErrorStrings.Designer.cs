namespace ActiveRoles.Common.Services
{
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
  internal class ErrorStrings
  {
    private static global::System.Resources.ResourceManager resourceMan;

    private static global::System.Globalization.CultureInfo resourceCulture;

    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal ErrorStrings()
    {
    }

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Resources.ResourceManager ResourceManager
    {
      get
      {
        if ((object.ReferenceEquals(resourceMan, null)))
        {
          global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ActiveRoles.Common.Services.ErrorStrings", typeof(ErrorStrings).Assembly);
          resourceMan = temp;
        }
        return resourceMan;
      }
    }

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Globalization.CultureInfo Culture
    {
      get
      {
        return resourceCulture;
      }
      set
      {
        resourceCulture = value;
      }
    }

    internal static string ApprovalActivity_DefaultTaskTitle
    {
      get
      {
        return ResourceManager.GetString("ApprovalActivity_DefaultTaskTitle", resourceCulture);
      }
    }

    internal static string ApprovalActivity_RFIInstruction
    {
      get
      {
        return ResourceManager.GetString("ApprovalActivity_RFIInstruction", resourceCulture);
      }
    }

    internal static string DescriptionBodyAddMember
    {
      get
      {
        return ResourceManager.GetString("DescriptionBodyAddMember", resourceCulture);
      }
    }

    internal static string DescriptionBodyCreate
    {
      get
      {
        return ResourceManager.GetString("DescriptionBodyCreate", resourceCulture);
      }
    }

    internal static string DescriptionBodyDelete
    {
      get
      {
        return ResourceManager.GetString("DescriptionBodyDelete", resourceCulture);
      }
    }

    internal static string DescriptionBodyDeprovision
    {
      get
      {
        return ResourceManager.GetString("DescriptionBodyDeprovision", resourceCulture);
      }
    }

    internal static string DescriptionBodyJoin
    {
      get
      {
        return ResourceManager.GetString("DescriptionBodyJoin", resourceCulture);
      }
    }

    internal static string DescriptionBodyJoin1
    {
      get
      {
        return ResourceManager.GetString("DescriptionBodyJoin1", resourceCulture);
      }
    }

    internal static string DescriptionBodyLeave
    {
      get
      {
        return ResourceManager.GetString("DescriptionBodyLeave", resourceCulture);
      }
    }

    internal static string DescriptionBodyLeave1
    {
      get
      {
        return ResourceManager.GetString("DescriptionBodyLeave1", resourceCulture);
      }
    }

    internal static string DescriptionBodyModify
    {
      get
      {
        return ResourceManager.GetString("DescriptionBodyModify", resourceCulture);
      }
    }

    internal static string DescriptionBodyMove
    {
      get
      {
        return ResourceManager.GetString("DescriptionBodyMove", resourceCulture);
      }
    }

    internal static string DescriptionBodyRemoveMember
    {
      get
      {
        return ResourceManager.GetString("DescriptionBodyRemoveMember", resourceCulture);
      }
    }

    internal static string DescriptionBodyUnDelete
    {
      get
      {
        return ResourceManager.GetString("DescriptionBodyUnDelete", resourceCulture);
      }
    }

    internal static string DescriptionBodyUndoDeprovision
    {
      get
      {
        return ResourceManager.GetString("DescriptionBodyUndoDeprovision", resourceCulture);
      }
    }

    internal static string DescriptionSubjectAddMember
    {
      get
      {
        return ResourceManager.GetString("DescriptionSubjectAddMember", resourceCulture);
      }
    }

    internal static string DescriptionSubjectCreate
    {
      get
      {
        return ResourceManager.GetString("DescriptionSubjectCreate", resourceCulture);
      }
    }

    internal static string DescriptionSubjectDelete
    {
      get
      {
        return ResourceManager.GetString("DescriptionSubjectDelete", resourceCulture);
      }
    }

    internal static string DescriptionSubjectDeprovision
    {
      get
      {
        return ResourceManager.GetString("DescriptionSubjectDeprovision", resourceCulture);
      }
    }

    internal static string DescriptionSubjectJoin
    {
      get
      {
        return ResourceManager.GetString("DescriptionSubjectJoin", resourceCulture);
      }
    }

    internal static string DescriptionSubjectLeave
    {
      get
      {
        return ResourceManager.GetString("DescriptionSubjectLeave", resourceCulture);
      }
    }

    internal static string DescriptionSubjectModify
    {
      get
      {
        return ResourceManager.GetString("DescriptionSubjectModify", resourceCulture);
      }
    }

    internal static string DescriptionSubjectMove
    {
      get
      {
        return ResourceManager.GetString("DescriptionSubjectMove", resourceCulture);
      }
    }

    internal static string DescriptionSubjectRemoveMember
    {
      get
      {
        return ResourceManager.GetString("DescriptionSubjectRemoveMember", resourceCulture);
      }
    }

    internal static string DescriptionSubjectUnDelete
    {
      get
      {
        return ResourceManager.GetString("DescriptionSubjectUnDelete", resourceCulture);
      }
    }

    internal static string DescriptionSubjectUndoDeprovision
    {
      get
      {
        return ResourceManager.GetString("DescriptionSubjectUndoDeprovision", resourceCulture);
      }
    }

    internal static string NoChangesRequestedToNameOrLocation
    {
      get
      {
        return ResourceManager.GetString("NoChangesRequestedToNameOrLocation", resourceCulture);
      }
    }

    internal static string NoChangesRequestedToThisProperty
    {
      get
      {
        return ResourceManager.GetString("NoChangesRequestedToThisProperty", resourceCulture);
      }
    }

    internal static string NoDataAvailable
    {
      get
      {
        return ResourceManager.GetString("NoDataAvailable", resourceCulture);
      }
    }

    internal static string NotificationActivitySubjectToken
    {
      get
      {
        return ResourceManager.GetString("NotificationActivitySubjectToken", resourceCulture);
      }
    }

    internal static string NotificationActivitySummaryFailedToken
    {
      get
      {
        return ResourceManager.GetString("NotificationActivitySummaryFailedToken", resourceCulture);
      }
    }

    internal static string NotificationActivitySummarySuccessToken
    {
      get
      {
        return ResourceManager.GetString("NotificationActivitySummarySuccessToken", resourceCulture);
      }
    }

    internal static string NotificationCrudActivitySummaryFailedToken
    {
      get
      {
        return ResourceManager.GetString("NotificationCrudActivitySummaryFailedToken", resourceCulture);
      }
    }

    internal static string NotificationCrudActivitySummarySuccessToken
    {
      get
      {
        return ResourceManager.GetString("NotificationCrudActivitySummarySuccessToken", resourceCulture);
      }
    }

    internal static string NotificationWorkflowFailedSubjectToken
    {
      get
      {
        return ResourceManager.GetString("NotificationWorkflowFailedSubjectToken", resourceCulture);
      }
    }

    internal static string NotificationWorkflowSuccessSubjectToken
    {
      get
      {
        return ResourceManager.GetString("NotificationWorkflowSuccessSubjectToken", resourceCulture);
      }
    }

    internal static string NotificationWorkflowSummaryFailedToken
    {
      get
      {
        return ResourceManager.GetString("NotificationWorkflowSummaryFailedToken", resourceCulture);
      }
    }

    internal static string NotificationWorkflowSummarySuccessToken
    {
      get
      {
        return ResourceManager.GetString("NotificationWorkflowSummarySuccessToken", resourceCulture);
      }
    }

    internal static string OperationAddMembersToGroup
    {
      get
      {
        return ResourceManager.GetString("OperationAddMembersToGroup", resourceCulture);
      }
    }

    internal static string OperationCopy
    {
      get
      {
        return ResourceManager.GetString("OperationCopy", resourceCulture);
      }
    }

    internal static string OperationCreate
    {
      get
      {
        return ResourceManager.GetString("OperationCreate", resourceCulture);
      }
    }

    internal static string OperationDelete
    {
      get
      {
        return ResourceManager.GetString("OperationDelete", resourceCulture);
      }
    }

    internal static string OperationDeprovision
    {
      get
      {
        return ResourceManager.GetString("OperationDeprovision", resourceCulture);
      }
    }

    internal static string OperationJoinGroup
    {
      get
      {
        return ResourceManager.GetString("OperationJoinGroup", resourceCulture);
      }
    }

    internal static string OperationLeaveGroup
    {
      get
      {
        return ResourceManager.GetString("OperationLeaveGroup", resourceCulture);
      }
    }

    internal static string OperationModify
    {
      get
      {
        return ResourceManager.GetString("OperationModify", resourceCulture);
      }
    }

    internal static string OperationMove
    {
      get
      {
        return ResourceManager.GetString("OperationMove", resourceCulture);
      }
    }

    internal static string OperationRemoveMembersFromGroup
    {
      get
      {
        return ResourceManager.GetString("OperationRemoveMembersFromGroup", resourceCulture);
      }
    }

    internal static string OperationRename
    {
      get
      {
        return ResourceManager.GetString("OperationRename", resourceCulture);
      }
    }

    internal static string OperationRunScheduledWorkflow
    {
      get
      {
        return ResourceManager.GetString("OperationRunScheduledWorkflow", resourceCulture);
      }
    }

    internal static string OperationSummaryAddByScheduleOn
    {
      get
      {
        return ResourceManager.GetString("OperationSummaryAddByScheduleOn", resourceCulture);
      }
    }

    internal static string OperationSummaryAddMembers
    {
      get
      {
        return ResourceManager.GetString("OperationSummaryAddMembers", resourceCulture);
      }
    }

    internal static string OperationSummaryAddNow
    {
      get
      {
        return ResourceManager.GetString("OperationSummaryAddNow", resourceCulture);
      }
    }

    internal static string OperationSummaryChange
    {
      get
      {
        return ResourceManager.GetString("OperationSummaryChange", resourceCulture);
      }
    }

    internal static string OperationSummaryChangedTo
    {
      get
      {
        return ResourceManager.GetString("OperationSummaryChangedTo", resourceCulture);
      }
    }

    internal static string OperationSummaryCleared
    {
      get
      {
        return ResourceManager.GetString("OperationSummaryCleared", resourceCulture);
      }
    }

    internal static string OperationSummaryClearMembers
    {
      get
      {
        return ResourceManager.GetString("OperationSummaryClearMembers", resourceCulture);
      }
    }

    internal static string OperationSummaryCopy
    {
      get
      {
        return ResourceManager.GetString("OperationSummaryCopy", resourceCulture);
      }
    }

    internal static string OperationSummaryCopyOf
    {
      get
      {
        return ResourceManager.GetString("OperationSummaryCopyOf", resourceCulture);
      }
    }

    internal static string OperationSummaryCreate
    {
      get
      {
        return ResourceManager.GetString("OperationSummaryCreate", resourceCulture);
      }
    }

    internal static string OperationSummaryDelete
    {
      get
      {
        return ResourceManager.GetString("OperationSummaryDelete", resourceCulture);
      }
    }

    internal static string OperationSummaryDeprovision
    {
      get
      {
        return ResourceManager.GetString("OperationSummaryDeprovision", resourceCulture);
      }
    }

    internal static string OperationSummaryGroup
    {
      get
      {
        return ResourceManager.GetString("OperationSummaryGroup", resourceCulture);
      }
    }

    internal static string OperationSummaryMemberToAdd
    {
      get
      {
        return ResourceManager.GetString("OperationSummaryMemberToAdd", resourceCulture);
      }
    }

    internal static string OperationSummaryMemberToRemove
    {
      get
      {
        return ResourceManager.GetString("OperationSummaryMemberToRemove", resourceCulture);
      }
    }

    internal static string OperationSummaryMove
    {
      get
      {
        return ResourceManager.GetString("OperationSummaryMove", resourceCulture);
      }
    }

    internal static string OperationSummaryMoveTo
    {
      get
      {
        return ResourceManager.GetString("OperationSummaryMoveTo", resourceCulture);
      }
    }

    internal static string OperationSummaryName
    {
      get
      {
        return ResourceManager.GetString("OperationSummaryName", resourceCulture);
      }
    }

    internal static string OperationSummaryNeverRemove
    {
      get
      {
        return ResourceManager.GetString("OperationSummaryNeverRemove", resourceCulture);
      }
    }

    internal static string OperationSummaryProperty
    {
      get
      {
        return ResourceManager.GetString("OperationSummaryProperty", resourceCulture);
      }
    }

    internal static string OperationSummaryReason
    {
      get
      {
        return ResourceManager.GetString("OperationSummaryReason", resourceCulture);
      }
    }

    internal static string OperationSummaryRemoveByScheduleOn
    {
      get
      {
        return ResourceManager.GetString("OperationSummaryRemoveByScheduleOn", resourceCulture);
      }
    }

    internal static string OperationSummaryRemoveMembers
    {
      get
      {
        return ResourceManager.GetString("OperationSummaryRemoveMembers", resourceCulture);
      }
    }

    internal static string OperationSummaryRename
    {
      get
      {
        return ResourceManager.GetString("OperationSummaryRename", resourceCulture);
      }
    }

    internal static string OperationSummaryRenameTo
    {
      get
      {
        return ResourceManager.GetString("OperationSummaryRenameTo", resourceCulture);
      }
    }

    internal static string OperationSummaryReplaceMembers
    {
      get
      {
        return ResourceManager.GetString("OperationSummaryReplaceMembers", resourceCulture);
      }
    }

    internal static string OperationSummaryRestoreTo
    {
      get
      {
        return ResourceManager.GetString("OperationSummaryRestoreTo", resourceCulture);
      }
    }

    internal static string OperationSummaryTMSetting
    {
      get
      {
        return ResourceManager.GetString("OperationSummaryTMSetting", resourceCulture);
      }
    }

    internal static string OperationSummaryUnDelete
    {
      get
      {
        return ResourceManager.GetString("OperationSummaryUnDelete", resourceCulture);
      }
    }

    internal static string OperationSummaryUnDeprovision
    {
      get
      {
        return ResourceManager.GetString("OperationSummaryUnDeprovision", resourceCulture);
      }
    }

    internal static string OperationSummaryValuesAppended
    {
      get
      {
        return ResourceManager.GetString("OperationSummaryValuesAppended", resourceCulture);
      }
    }

    internal static string OperationSummaryValuesRemoved
    {
      get
      {
        return ResourceManager.GetString("OperationSummaryValuesRemoved", resourceCulture);
      }
    }

    internal static string OperationUnDelete
    {
      get
      {
        return ResourceManager.GetString("OperationUnDelete", resourceCulture);
      }
    }

    internal static string OperationUndeprovision
    {
      get
      {
        return ResourceManager.GetString("OperationUndeprovision", resourceCulture);
      }
    }

    internal static string Text_Approve
    {
      get
      {
        return ResourceManager.GetString("Text_Approve", resourceCulture);
      }
    }

    internal static string Text_Delegate
    {
      get
      {
        return ResourceManager.GetString("Text_Delegate", resourceCulture);
      }
    }

    internal static string Text_Escalate
    {
      get
      {
        return ResourceManager.GetString("Text_Escalate", resourceCulture);
      }
    }

    internal static string Text_Reject
    {
      get
      {
        return ResourceManager.GetString("Text_Reject", resourceCulture);
      }
    }

    internal static string TGMAddNow
    {
      get
      {
        return ResourceManager.GetString("TGMAddNow", resourceCulture);
      }
    }

    internal static string TGMAddSchedule
    {
      get
      {
        return ResourceManager.GetString("TGMAddSchedule", resourceCulture);
      }
    }

    internal static string TGMJoinNow
    {
      get
      {
        return ResourceManager.GetString("TGMJoinNow", resourceCulture);
      }
    }

    internal static string TGMJoinSchedule
    {
      get
      {
        return ResourceManager.GetString("TGMJoinSchedule", resourceCulture);
      }
    }

    internal static string TGMLeaveNever
    {
      get
      {
        return ResourceManager.GetString("TGMLeaveNever", resourceCulture);
      }
    }

    internal static string TGMLeaveNow
    {
      get
      {
        return ResourceManager.GetString("TGMLeaveNow", resourceCulture);
      }
    }

    internal static string TGMLeaveSchedule
    {
      get
      {
        return ResourceManager.GetString("TGMLeaveSchedule", resourceCulture);
      }
    }

    internal static string TGMRemoveNever
    {
      get
      {
        return ResourceManager.GetString("TGMRemoveNever", resourceCulture);
      }
    }

    internal static string TGMRemoveNow
    {
      get
      {
        return ResourceManager.GetString("TGMRemoveNow", resourceCulture);
      }
    }

    internal static string TGMRemoveSchedule
    {
      get
      {
        return ResourceManager.GetString("TGMRemoveSchedule", resourceCulture);
      }
    }
  }
}
