/*
 * Supplies token values for mail templates. ActivityNotificationContext covers one workflow
 * activity and WorkflowNotificationContext covers a whole workflow run. Each constructor first
 * asks NotificationPreviewRequestFlagsHelper whether its token group applies, then checks its
 * inputs. If any check fails, the context stays uninitialized and its properties return empty
 * values instead of throwing. Data taken from the workflow is passed through
 * MailMessageTemplate.Encode before it is placed into the format strings from ErrorStrings. The
 * workflow context loads initiator properties from the directory on first use and caches them.
 */
using System;
using System.Diagnostics;
using System.Linq;

namespace ActiveRoles.Common.Services.Configuration
{
    //Classes serves a single type of e-mail message
    //Offers limited data sets for token replacement
    public class ActivityNotificationContext
    {
        private readonly ArActivityData _activity;
        private readonly ArWorkflowData _wfData;

        /// <summary>
        /// Set only when the flags allow activity tokens and the named activity exists. Every
        /// property checks it first.
        /// </summary>
        private readonly bool _contextInitialized;

        public ActivityNotificationContext(NotificationPreviewRequestFlags flags, ArWorkflowData wfData, string currentActivity)
        {
            // The flags are checked before the workflow data is touched.
            if (!NotificationPreviewRequestFlagsHelper.IsActivityTokensAvaiable(flags)) return;

            if (wfData == null || currentActivity == null) return;
            // Looks up the activity by name. A missing activity leaves the context uninitialized.
            var activity = wfData.Activities.Get(currentActivity);
            if (activity == null) return;

            _activity = activity;
            _wfData = wfData;
            _contextInitialized = true;
        }

        public string Name
        {
            get
            {
                if (!_contextInitialized) return string.Empty;
                // The activity's display name comes from the workflow data, not from the activity
                // itself.
                return MailMessageTemplate.Encode(_wfData.GetActivityDisplayName(_activity.Name));
            }
        }

        public string Subject
        {
            get
            {
                if (!_contextInitialized) return string.Empty;
                // Name is already encoded, so it is passed as is; only the time is encoded here.
                return string.Format(ErrorStrings.NotificationActivitySubjectToken,
                                    Name,
                                    MailMessageTemplate.Encode(MailNotificationHelpers.GetFormattedUtcTime(_activity.ModificationTime)));
            }
        }

        public string Summary
        {
            get
            {
                if (!_contextInitialized) return string.Empty;
                // Chooses among four formats. Activities with a target add the target's formatted
                // name from its DN, and failed activities add the error message.
                if (_activity.IsActivityWithTarget)
                {
                    if (_activity.CompletionCause == ArActivityCompletionCause.Error)
                    {
                        // Arguments are, in order: name, time, error message, target name,
                        // workflow name.
                        return string.Format(ErrorStrings.NotificationCrudActivitySummaryFailedToken,
                                                Name,
                                                MailMessageTemplate.Encode(MailNotificationHelpers.GetFormattedUtcTime(_activity.ModificationTime)),
                                                MailMessageTemplate.Encode(_activity.ErrorMessage),
                                                MailMessageTemplate.Encode(DNUtils.GetFormattedNameFromDn(_activity.TargetObjectDn)),
                                                MailMessageTemplate.Encode(_wfData.WorkflowName));
                    }
                    return string.Format(ErrorStrings.NotificationCrudActivitySummarySuccessToken,
                                                Name,
                                                MailMessageTemplate.Encode(MailNotificationHelpers.GetFormattedUtcTime(_activity.ModificationTime)),
                                                MailMessageTemplate.Encode(DNUtils.GetFormattedNameFromDn(_activity.TargetObjectDn)),
                                                MailMessageTemplate.Encode(_wfData.WorkflowName));
                }
                // Activities without a target omit the target name.
                if (_activity.CompletionCause == ArActivityCompletionCause.Error)
                {
                    return string.Format(ErrorStrings.NotificationActivitySummaryFailedToken,
                                                Name,
                                                MailMessageTemplate.Encode(MailNotificationHelpers.GetFormattedUtcTime(_activity.ModificationTime)),
                                                MailMessageTemplate.Encode(_activity.ErrorMessage),
                                                MailMessageTemplate.Encode(_wfData.WorkflowName));
                }
                return string.Format(ErrorStrings.NotificationActivitySummarySuccessToken,
                                                Name,
                                                MailMessageTemplate.Encode(MailNotificationHelpers.GetFormattedUtcTime(_activity.ModificationTime)),
                                                MailMessageTemplate.Encode(_wfData.WorkflowName));
            }
        }
    }

    public class WorkflowNotificationContext
    {
        private readonly WorkflowTask _task;
        private readonly bool _contextInitialized;
        private readonly Operation _operation;
        private readonly ArsDirectoryObject _dirObjHelper;
        /// <summary>
        /// Not readonly because Initiator fills it on first access.
        /// </summary>
        private OperationContext.SafePropertyCollection _initiator;
        private readonly SafeParameterCollection _parameters;
        private readonly bool _reportAttached;
        public WorkflowNotificationContext(NotificationPreviewRequestFlags flags, WorkflowTask task, Operation operation, ArsDirectoryObject dirObj, bool reportAttached)
        {
            // Requires flags that allow workflow tokens before the task or operation is read.
            if (!NotificationPreviewRequestFlagsHelper.IsWorkflowTokensAvaiable(flags)) return;

            if (task == null || operation == null) return;
            _task = task;
            _operation = operation;
            _dirObjHelper = dirObj;
            // The parameter wrapper is built once and reused by ParameterValue.
            _parameters = new SafeParameterCollection(task.WorkflowData.Parameters);
            _reportAttached = reportAttached;
            _contextInitialized = true;
        }

        public string Subject
        {
            get
            {
                if (!_contextInitialized) return string.Empty;
                // An initialized context still throws InvalidOperationException when the workflow
                // data itself is not initialized.
                ThrowIfNotInitialized();
                var activity = RootActivity;
                // A missing root activity yields null, unlike the empty string of an uninitialized
                // context.
                if (activity == null) return null;
                var timestamp = activity.ModificationTime;
                var format = activity.CompletionCause == ArActivityCompletionCause.Error
                                 ? ErrorStrings.NotificationWorkflowFailedSubjectToken
                                 : ErrorStrings.NotificationWorkflowSuccessSubjectToken;
                // The whole formatted subject is encoded, including the format text. Summary, by
                // contrast, encodes only its arguments.
                return MailMessageTemplate.Encode(string.Format(format,
                                                 _task.WorkflowData.WorkflowName,
                                                 MailNotificationHelpers.GetFormattedUtcTime(timestamp)));
            }
        }

        public string Summary
        {
            get
            {
                if (!_contextInitialized) return string.Empty;
                ThrowIfNotInitialized();
                var activity = RootActivity;
                if (activity == null) return null;
                var timestamp = activity.ModificationTime;
                var format = activity.CompletionCause == ArActivityCompletionCause.Error
                        ? ErrorStrings.NotificationWorkflowSummaryFailedToken
                        : ErrorStrings.NotificationWorkflowSummarySuccessToken;
                return string.Format(format,
                                     MailMessageTemplate.Encode(_task.WorkflowData.WorkflowName),
                                     MailMessageTemplate.Encode(MailNotificationHelpers.GetFormattedUtcTime(timestamp)));
            }
        }

        public bool ReportAttached
        {
            get
            {
                if (!_contextInitialized) return false;
                return _reportAttached;
            }
        }

        public string RunID
        {
            get
            {
                if (!_contextInitialized) return string.Empty;
                return _task.ID;
            }
        }

        public SafeParameterCollection ParameterValue
        {
            get
            {
                // A fresh empty collection makes template lookups return null instead of failing.
                if (!_contextInitialized) return new SafeParameterCollection(null);
                return _parameters;
            }
        }

        public string InitiatorName
        {
            get
            {
                // An operation without an initiator yields an empty name.
                if (!_contextInitialized || _operation.Initiator == null) return string.Empty;
                return
                    MailMessageTemplate.Encode(_operation.Initiator.FriendlyName);
            }
        }
        public string InitiatorDisplayName
        {
            get
            {
                if (!_contextInitialized) return string.Empty;
                // Falls back to the operation's initiator display name when the loaded directory
                // properties have no display name. The directory name comes encoded, so it is
                // decoded before the single encode at the end.
                var value = MailMessageTemplate.Decode(Initiator.DisplayName);
                if (string.IsNullOrEmpty(value) && _operation.Initiator != null) value = _operation.Initiator.DisplayName;
                return MailMessageTemplate.Encode(value);
            }
        }

        public OperationContext.SafePropertyCollection Initiator
        {
            get
            {
                // An uninitialized context returns an empty collection and caches nothing.
                if (!_contextInitialized) return new OperationContext.SafePropertyCollection();
                // The initiator properties are loaded once and cached, and only when a directory
                // object was supplied and the operation has an initiator.
                if (_initiator == null)
                {
                    if (_dirObjHelper == null || _operation.Initiator == null) return new OperationContext.SafePropertyCollection();
                    _initiator = OperationContext.InitializeObjectProperties(_operation.Initiator.DN, _operation, false, _dirObjHelper);
                    Trace.TraceInformation("[AutomationWorkflowContext.Target]: DN={0}, attributes count={1}", _operation.Initiator.DN, _initiator.Count);
                }
                return _initiator;
            }
        }

        public DateTime? StartTime
        {
            get
            {
                if (!_contextInitialized) return null;
                // The start time is the operation's creation time.
                return _operation.CreationTime;
            }
        }

        public SafeAttributeCollection SavedObjectProperties(string activityName)
        {
            ArsAttributeCollection attributes = null;
            // This method does not check the flags, but an uninitialized context has a null _task,
            // so it returns an empty collection.
            if (_task == null || _task.WorkflowData == null) return new SafeAttributeCollection(null);
            var savedObjectProperties = _task.WorkflowData.GetAllSavedObjectProperties(true);
            if (savedObjectProperties != null)
                savedObjectProperties.TryGetValue(activityName, out attributes);
            return new SafeAttributeCollection(attributes);
        }

        private ArActivityData RootActivity
        {
            get
            {
                // Looks up the root activity by the name stored in the workflow data. The result
                // may be null.
                return _task.WorkflowData.Activities.Get(_task.WorkflowData.RootActivity);
            }
        }

        private void ThrowIfNotInitialized()
        {
            if (!_task.WorkflowData.Initialized)
                throw new InvalidOperationException();
        }
    }
}
