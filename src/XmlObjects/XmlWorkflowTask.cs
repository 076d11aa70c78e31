/*
 * Defines the XML form of a workflow task record on top of XmlArsVersioningSupport. Identifiers,
 * type, status, timestamps, the current activity name and the workflow instance and definition IDs
 * are all string attributes, so the serializer parses no GUIDs or dates. The workflow definition
 * and instance data are element text. The operation fragment, workflow data and notification
 * configurations are nested objects.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using ActiveRoles.Common.Services.Configuration.Activities;

namespace ActiveRoles.XmlObjects
{
    [XmlRoot("WorkflowTask", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlWorkflowTask : XmlArsVersioningSupport
    {
        [XmlAttribute("guid")]
        public string Guid;

        [XmlAttribute("type")]
        public string Type;

        [XmlAttribute("operation")]
        public string OperationGuid;

        [XmlAttribute("id")]
        public string ID;

        [XmlAttribute("status")]
        public string Status;

        [XmlAttribute("creationTime")]
        public string CreationTime;

        [XmlAttribute("modificationTime")]
        public string ModificationTime;

        [XmlAttribute("completionTime")]
        public string CompletionTime;

        [XmlAttribute("currentActivityName")]
        public string CurrentActivityName;

        [XmlAttribute("workflowInstanceID")]
        public string WorkflowInstanceID;

        [XmlAttribute("workflowDefinitionID")]
        public string WorkflowDefinitionID;

        [XmlElement("Definition")]
        public string Definition;

        [XmlElement("InstanceData")]
        public string InstanceData;

        [XmlElement("OperationFragment")]
        public XmlOperationFragment OperationFragment;

        [XmlElement("WorkflowData")]
        public XmlArWorkflowData WorkflowData;

        /// <summary>
        /// Notifications sit in a Notifications wrapper with one Notification element per
        /// configuration.
        /// </summary>
        [XmlArrayItem("Notification")]
        [XmlArray("Notifications")]
        public List<ActivityNotificationConfiguration> Notifications;
    }
}
