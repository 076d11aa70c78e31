using System;
using System.Xml.Serialization;

using ActiveRoles.Common.Services;
using ActiveRoles.Common.Services.Configuration;

namespace ActiveRoles.XmlObjects
{
    /// <summary>
    /// Specifies the properties of the notification preview request.
    /// </summary>
    [XmlRoot("NotificationTemplatePreviewRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlNotificationTemplatePreviewRequest : IXmlObjectRequestType
    {
        /// <summary>
        /// Defines approval definition that represents information from the targeted group workflow.
        /// </summary>
        [XmlElement("ApprovalDefinition", typeof(XmlApprovalDefinition), Namespace = "")]
        public object ApprovalDefinition;

        /// <summary>
        /// Contains the notification templates and notification-relevant configuration options for which the preview is requested.
        /// </summary>
        [XmlElement("NotificationConfiguration", Namespace = "")]
        public NotificationConfiguration NotificationConfiguration;

        /// <summary>
        /// Defines the operation.
        /// </summary>
        /// <remarks>
        /// <para>Tasks contain the notification-relevant information obtained from the targeted operation.</para>
        /// </remarks>
        [XmlElement("Operation")]
        public XmlOperation Operation;

        /// <summary>
        /// Defines the tokens.
        /// </summary>
        /// <remarks>
        /// Tasks contain the notification-relevant information obtained
        /// from the operation targeted by the notification-triggering activity.
        /// </remarks>
        [XmlElement("ApprovalTask", typeof(XmlApprovalTask))]
        [XmlElement("WorkflowTask", typeof(XmlWorkflowTask))]
        [XmlElement("NotificationTask", typeof(XmlNotificationTask))]
        public object Task;

        /// <summary>
        /// Defines the tasks of the operation.
        /// </summary>
        [XmlArrayItem("NotificationTask", typeof(XmlNotificationTask))]
        [XmlArrayItem("ScheduledLinkTask", typeof(XmlScheduledLinkTask))]
        [XmlArrayItem("WorkflowTask", typeof(XmlWorkflowTask))]
        [XmlArrayItem("ApprovalTask", typeof(XmlApprovalTask))]
        [XmlArray("OperationTasks")]
        public object[] OperationTasks;

        /// <summary>
        /// Specifies the format in which the previewed message body must be rendered.
        /// </summary>
        /// <remarks>
        /// <para>Possible values are:</para>
        /// <para>PlainText - specifies that the previewed message should be rendered in the plain text format.</para>
        /// <para>HtmlText - specifies that the previewed message should be rendered in the HTML format.</para>
        /// <para>Full - specifies that the previewed message should be rendered in the HTML format with
        /// more information that is provided by the HtmlText format.
        /// </para>
        /// </remarks>
        [XmlAttribute("format")]
        public string Format;

        /// <summary>
        /// Specifies whether to preview links for approver in the approval notification.
        /// </summary>
        [XmlAttribute("approvalByLinks")]
        public bool ApprovalByLinks;

        /// <summary>
        /// Specifies whether to preview the notification using single message template.
        /// </summary>
        [XmlAttribute("singleMessage")]
        public bool SingleMessage;

        /// <summary>
        /// Specifies whether to preview the notification using multiple message template.
        /// </summary>
        [XmlAttribute("multiMessage")]
        public bool MultiMessage;

        /// <summary>
        /// Specifies the number of tasks to include in the preview of a multiple message.
        /// Specify zero (0) to display the number of tasks defined by the Notify on Workflow Tasks That option.
        /// </summary>
        [XmlAttribute("tasksCount")]
        public int TasksCount;

        /// <summary>
        /// Specifies the current workflow task.
        /// </summary>
        [XmlElement("CurrentWorkflowTaskGuid")]
        public Guid CurrentWorkflowTaskGuid;

        /// <summary>
        /// Specifies the context of the notification to preview.
        /// </summary>
        [XmlElement("ContextFlags")]
        public NotificationPreviewRequestFlags ContextFlags;

        /// <summary>
        /// Appropriated Request Type
        /// </summary>
        public string RequestType
        {
            // This constant identifies the request kind and has no setter, so it never appears in
            // the serialized XML.
            get { return "NotificationTemplatePreview"; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the preview that should be displayed upon approval or rejection
        /// should include an HTML attachment.
        /// </summary>
        [XmlElement("ReportAttached")]
        public bool ReportAttached { get; set; }

        /// <summary>
        /// Gets or sets the URL prefix to insert into the Url token of the notification template.
        /// </summary>
        [XmlElement("WiUrl")]
        public string WiUrl { get; set; }
    }
}
