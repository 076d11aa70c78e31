/*
 * Turns a notification event name and workflow type into flags, and decides from those flags which
 * token groups a template may use. GetFlags sets Approval, Activity or Workflow according to the
 * event name, and the overload adds ChangeWorkflow or AutomationWorkflow. The Is*TokensAvaiable
 * checks then combine these bits.
 */
namespace ActiveRoles.Common.Services
{
    public static class NotificationPreviewRequestFlagsHelper
    {
        public static bool IsWorkflowTokensAvaiable(NotificationPreviewRequestFlags flags)
        {
            // Needs one of the two workflow kinds, and automation workflows never get workflow
            // tokens for approval events.
            if ((flags & NotificationPreviewRequestFlags.AutomationWorkflow) == 0 && (flags & NotificationPreviewRequestFlags.ChangeWorkflow) == 0) return false;
            if ((flags & NotificationPreviewRequestFlags.AutomationWorkflow) != 0 && (flags & NotificationPreviewRequestFlags.Approval) != 0) return false;
            return true;
        }

        public static bool IsOperationTokensAvaiable(NotificationPreviewRequestFlags flags)
        {
            // Only change workflows get operation tokens. ChangeWorkflow|Approval gives true, and
            // AutomationWorkflow|Activity gives false.
            if ((flags & NotificationPreviewRequestFlags.AutomationWorkflow) != 0) return false;
            if ((flags & NotificationPreviewRequestFlags.ChangeWorkflow) == 0) return false;
            return true;
        }

        public static bool IsActivityTokensAvaiable(NotificationPreviewRequestFlags flags)
        {
            if ((flags & NotificationPreviewRequestFlags.AutomationWorkflow) == 0 && (flags & NotificationPreviewRequestFlags.ChangeWorkflow) == 0) return false;
            // Workflow-level events get no activity tokens. AutomationWorkflow|Activity gives
            // true, while ChangeWorkflow|Workflow gives false.
            if ((flags & NotificationPreviewRequestFlags.Workflow) != 0) return false;
            if ((flags & NotificationPreviewRequestFlags.AutomationWorkflow) != 0 && (flags & NotificationPreviewRequestFlags.Approval) != 0) return false;
            return true;
        }

        public static bool IsTaskTokensAvaiable(NotificationPreviewRequestFlags flags)
        {
            // Task tokens require a change workflow, the Approval bit, and neither the Workflow
            // nor the Activity bit.
            if ((flags & NotificationPreviewRequestFlags.AutomationWorkflow) != 0) return false;
            if ((flags & NotificationPreviewRequestFlags.ChangeWorkflow) == 0) return false;
            if ((flags & NotificationPreviewRequestFlags.Workflow) != 0) return false;
            if ((flags & NotificationPreviewRequestFlags.Activity) != 0) return false;
            if ((flags & NotificationPreviewRequestFlags.Approval) == 0) return false;
            return true;
        }

        public static NotificationPreviewRequestFlags GetFlags(string eventName)
        {
            var result = NotificationPreviewRequestFlags.None;
            // Names are matched exactly and case-sensitively; unknown names leave None.
            switch (eventName)
            {
                case "TaskApproved":
                case "TaskCreated":
                case "TaskEscalatedToLevel1":
                case "TaskEscalatedToLevel2":
                case "TaskEscalatedToLevel3":
                case "TaskEscalatedToLevel4":
                case "TaskEscalatedToLevel5":
                case "TaskEscalatedToLevel6":
                case "TaskEscalatedToLevel7":
                case "TaskEscalatedToLevel8":
                case "TaskEscalatedToLevel9":
                case "TaskEscalatedToLevel10":
                case "TaskReassigned":
                case "TaskRejected":
                case "OperationCanceled":
                case "OperationCompleted":
                case "OperationFailed":
                    result |= NotificationPreviewRequestFlags.Approval; break;
                case "OnExecuting":
                case "OnActivitySuccess":
                case "OnActivityError":
                    result |= NotificationPreviewRequestFlags.Activity; break;
                case "OnSuccess":
                case "OnError":
                    result |= NotificationPreviewRequestFlags.Workflow; break;
            }
            return result;
        }

        public static NotificationPreviewRequestFlags GetFlags(string eventName, ArsWorkflowType wfType)
        {
            var result = GetFlags(eventName);
            // Any other workflow type adds no bit, so every availability check returns false.
            if (wfType == ArsWorkflowType.ChangeWorkflow) result |= NotificationPreviewRequestFlags.ChangeWorkflow;
            else if (wfType == ArsWorkflowType.AutomationWorkflow) result |= NotificationPreviewRequestFlags.AutomationWorkflow;
            return result;
        }
    }
}
