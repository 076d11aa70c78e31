using System.Xml.Serialization;

using ActiveRoles.Common.Services;

namespace ActiveRoles.XmlObjects
{
    /// <summary>
    /// Represents a Notification task.
    /// </summary>
    [XmlRoot("NotificationTask", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlNotificationTask
    {
        /// <summary>
        /// Specifies the GUID of the task.
        /// </summary>
        [XmlAttribute("guid")]
        public string Guid;

        /// <summary>
        /// Specifies the type of the task.
        /// </summary>
        [XmlAttribute("type")]
        public string Type;

        /// <summary>
        /// Specifies the GUID of the operation, for which the task was created.
        /// </summary>
        [XmlAttribute("operation")]
        public string OperationGuid;

        /// <summary>
        /// The task definition.
        /// </summary>
        [XmlElement("Definition")]
        public string Definition;

        /// <summary>
        /// The task-relevant identifier of the Windows Workflow task.
        /// </summary>
        [XmlAttribute("workflowTask")]
        public string WorkflowTaskID;

        /// <summary>
        /// The task ID.
        /// </summary>
        [XmlAttribute("id")]
        public string ID;

        /// <summary>
        /// The task current status.
        /// </summary>
        [XmlAttribute("status")]
        public string Status;

        /// <summary>
        /// The time of creation.
        /// </summary>
        [XmlAttribute("creationTime")]
        public string CreationTime;

        /// <summary>
        /// The time of the last modification.
        /// </summary>
        [XmlAttribute("modificationTime")]
        public string ModificationTime;

        /// <summary>
        /// The time of completion.
        /// </summary>
        [XmlAttribute("completionTime")]
        public string CompletionTime;

        /// <summary>
        /// Contains data about the initiator who completed the task.
        /// </summary>
        [XmlElement("CompletedBy")]
        public InitiatorInformation CompletedBy;

        /// <summary>
        /// The reason specified by the task completer.
        /// </summary>
        [XmlElement("CompletionReason")]
        public string CompletionReason;

        /// <summary>
        /// Provides the delivery status of the notifications triggered by this Notification task.
        /// </summary>
        [XmlArrayItem("StatusRecord")]
        [XmlArray("NotificationStatus")]
        public XmlTaskNotificationStatusRecord[] NotificationStatus;
    }
}
