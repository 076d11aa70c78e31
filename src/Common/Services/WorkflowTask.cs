/*
 * Approval task statuses are mapped to report wording, and a workflow-backed task is converted to
 * and from an XmlWorkflowTask record. FromXmlObject builds a task from the record, parsing GUIDs,
 * UTC timestamps, the workflow definition, base64 instance bytes, workflow data and notification
 * settings only where the record supplies them, and ToXmlObject writes the reverse. Clone goes
 * through the protected copy constructor, which gives the copy its own instance bytes and workflow
 * data while sharing the definition and exception objects with the source.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace ActiveRoles.Common.Services
{
    using Configuration;
    using XmlObjects;
    using Configuration.Activities;

    public static class TaskStatus
    {
        public const string Active = "Active";
        public const string CompletedApproved = "Completed-Approved";
        public const string CompletedRejected = "Completed-Rejected";
        public const string Canceled = "Canceled";
        public const string Completed = "Completed";

        /// <summary>
        /// Active becomes Pending, Completed-Approved becomes Completed and Completed-Rejected
        /// becomes Rejected; any other value, such as Canceled, or null, matches no case and is
        /// returned unchanged.
        /// </summary>
        public static string GetApprovalTaskStatusForReport(string status)
        {
            switch (status)
            {
                case Active:
                    return "Pending";
                case CompletedApproved:
                    return Completed;
                case CompletedRejected:
                    return "Rejected";
            }
            return status;
        }
    }

    public class WorkflowTask : Task
    {
        public WorkflowTask() : base()
        {
        }

        /// <summary>
        /// The instance bytes are copied into a new buffer and the workflow data is cloned, so
        /// changing either on one task does not show in the other; the definition and exception are
        /// assigned by reference and stay shared.
        /// </summary>
        protected WorkflowTask(WorkflowTask source) : base(source)
        {
            _instanceGuid = source._instanceGuid;
            _currentActivityName = source._currentActivityName;
            _exception = source._exception;
            _definition = source._definition;
            // A null source buffer leaves the copy's InstanceData null rather than an empty array.
            if (source._instanceData != null)
            {
                _instanceData = new byte[source._instanceData.Length];
                source._instanceData.CopyTo(_instanceData, 0);
            }
            _workflowData = source._workflowData.Clone();
        }

        public override string Type => "WorkflowTask";

        public string CurrentActivityName
        {
            get => _currentActivityName;
            set => _currentActivityName = value;
        }

        public Guid WorkflowInstanceID
        {
            get => _instanceGuid;
            set => _instanceGuid = value;
        }

        public ArsWorkflow Definition
        {
            get => _definition;
            set => _definition = value;
        }

        public byte[] InstanceData
        {
            get => _instanceData;
            set => _instanceData = value;
        }

        public Exception Exception
        {
            get => _exception;
            set => _exception = value;
        }

        public OperationFragment OperationFragment
        {
            get => _operationFragment;
            set => _operationFragment = value;
        }

        public ArWorkflowData WorkflowData => _workflowData;

        /// <summary>
        /// Returns the live list, so adding to it changes what ToXmlObject writes.
        /// </summary>
        public List<ActivityNotificationConfiguration> Notifications => _workflowNotifications;

        public List<ApprovalNotificationJob> ApprovalNotifications => _approvalNotifications;

        /// <summary>
        /// Each optional record field is applied only when non-null, otherwise the new task's
        /// default stays (Guid.Empty, null, empty list); a malformed GUID, timestamp or base64
        /// string throws FormatException from its parsing call.
        /// </summary>
        public static WorkflowTask FromXmlObject(XmlWorkflowTask o)
        {
            var task = new WorkflowTask();
            if (o.Guid != null) task.Guid = new Guid(o.Guid);
            if (o.OperationGuid != null) task.OperationGuid = new Guid(o.OperationGuid);
            task.ID = o.ID;
            task.Status = o.Status;
            // Timestamps are read in UTC mode, matching the UTC mode ToXmlObject writes with, so a
            // round trip keeps the same instant.
            if (o.CreationTime != null)
                task.CreationTime = XmlConvert.ToDateTime(o.CreationTime,
                    XmlDateTimeSerializationMode.Utc);
            if (o.ModificationTime != null)
                task.ModificationTime = XmlConvert.ToDateTime(o.ModificationTime,
                    XmlDateTimeSerializationMode.Utc);
            if (o.CompletionTime != null)
                task.CompletionTime = XmlConvert.ToDateTime(o.CompletionTime,
                    XmlDateTimeSerializationMode.Utc);
            task.CurrentActivityName = o.CurrentActivityName;
            if (o.WorkflowInstanceID != null)
                task.WorkflowInstanceID = new Guid(o.WorkflowInstanceID);
            if (o.Definition != null)
                task.Definition = ArsWorkflow.FromXml(o.Definition);
            if (o.InstanceData != null)
                task.InstanceData = Convert.FromBase64String(o.InstanceData);
            if (o.WorkflowData != null)
                task._workflowData = ArWorkflowData.FromXmlObject(o.WorkflowData);
            if (o.Notifications != null)
            {
                // Null entries in the record's list are skipped, and each kept entry is wrapped in
                // a new ActivityNotificationConfiguration built from it.
                foreach (var n in o.Notifications)
                    if (n != null) task._workflowNotifications.Add(new ActivityNotificationConfiguration(n));
            }
            return task;
        }

        /// <summary>
        /// GUIDs, creation and modification times are always written; completion time, definition,
        /// instance data, operation fragment and notifications are written only when present.
        /// </summary>
        public override object ToXmlObject()
        {
            var xmlWorkflowTask = new XmlWorkflowTask();
            xmlWorkflowTask.Version = "7.0.0";
            xmlWorkflowTask.Guid = Guid.ToString();
            xmlWorkflowTask.OperationGuid = OperationGuid.ToString();
            xmlWorkflowTask.ID = ID;
            xmlWorkflowTask.Status = Status;
            xmlWorkflowTask.Type = Type;
            xmlWorkflowTask.CreationTime = XmlConvert.ToString(CreationTime,
                XmlDateTimeSerializationMode.Utc);
            xmlWorkflowTask.ModificationTime = XmlConvert.ToString(ModificationTime,
                XmlDateTimeSerializationMode.Utc);
            if (CompletionTime != null)
                xmlWorkflowTask.CompletionTime = XmlConvert.ToString((DateTime)CompletionTime,
                    XmlDateTimeSerializationMode.Utc);
            xmlWorkflowTask.CurrentActivityName = CurrentActivityName;
            xmlWorkflowTask.WorkflowInstanceID = WorkflowInstanceID.ToString();
            if (Definition != null)
            {
                xmlWorkflowTask.Definition = Definition.ToXml();
                // The definition's GUID is also written as its own field next to the definition
                // body.
                xmlWorkflowTask.WorkflowDefinitionID = Definition.Guid.ToString();
            }
            if (InstanceData != null)
                xmlWorkflowTask.InstanceData = Convert.ToBase64String(InstanceData);
            if (_operationFragment != null)
                xmlWorkflowTask.OperationFragment = _operationFragment.ToXmlObject();
            // Written without a null check because the field starts as a new ArWorkflowData.
            xmlWorkflowTask.WorkflowData = WorkflowData.ToXmlObject();
            // An empty list leaves the record's Notifications unset, which FromXmlObject reads
            // back as an empty list; each entry goes in as a new object, so the record's list
            // holds no instances from the task's list.
            if (Notifications.Count > 0)
            {
                xmlWorkflowTask.Notifications = new List<ActivityNotificationConfiguration>(Notifications.Count);
                foreach (var n in Notifications)
                    xmlWorkflowTask.Notifications.Add(new ActivityNotificationConfiguration(n));
            }
            return xmlWorkflowTask;
        }

        public override Task Clone()
        {
            return new WorkflowTask(this);
        }

        private Guid _instanceGuid;
        private string _currentActivityName;
        private ArsWorkflow _definition;
        private byte[] _instanceData;
        private OperationFragment _operationFragment;
        /// <summary>
        /// Held in memory only: ToXmlObject does not write it, so it does not survive a round trip
        /// through XML.
        /// </summary>
        private Exception _exception;
        private readonly List<ActivityNotificationConfiguration> _workflowNotifications =
            new List<ActivityNotificationConfiguration>();
        private readonly List<ApprovalNotificationJob> _approvalNotifications =
            new List<ApprovalNotificationJob>();
        private ArWorkflowData _workflowData = new ArWorkflowData();
    }
}
