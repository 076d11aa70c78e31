using System;
using System.Xml.Serialization;

using ActiveRoles.Common.Services;
using ActiveRoles.Common.Services.Configuration;

namespace ActiveRoles.XmlObjects
{
    /// <summary>
    /// Describes the directory change operation.
    /// </summary>
    [XmlRoot("Operation", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlOperation
    {
        /// <summary>
        /// Specifies operation category.
        /// </summary>
        [XmlAttribute("category")]
        public string Category;

        /// <summary>
        /// Specifies operation type.
        /// </summary>
        [XmlAttribute("type")]
        public string Type;

        /// <summary>
        /// Specifies the task that is to perform the cleanup operation for the operation.
        /// </summary>
        [XmlAttribute("cleanupTaskID")]
        public string CleanupTaskID;

        /// <summary>
        /// Gets or sets a global identifier that identifies the operation.
        /// </summary>
        [XmlIgnore]
        public Guid? Guid;

        /// <summary>
        /// Specifies the GUID of the database in which the operation is stored.
        /// </summary>
        [XmlAttribute("databaseGuid")]
        public string DatabaseGuid;

        /// <summary>
        /// Specifies the GUID of the Active Roles Server that has created the operation.
        /// </summary>
        [XmlAttribute("serverGuid")]
        public string ServerGuid;

        /// <summary>
        /// Specifies the GUID of the database from which the operation was imported.
        /// <para>An operation may be imported when the Import All Operations scheduled task runs,
        /// or by the Import Operation cleanup task during the operation cleanup process.</para>
        /// </summary>
        [XmlAttribute("importedDatabaseGuid")]
        public string ImportedDatabaseGuid;

        /// <summary>
        /// Specifies the name of the Active Roles Server that has created the operation.
        /// </summary>
        [XmlAttribute("serverName")]
        public string ServerName;

        /// <summary>
        /// Specifies operation ID.
        /// </summary>
        [XmlAttribute("id")]
        public string ID;

        /// <summary>
        /// Specifies operation's parent ID.
        /// </summary>
        [XmlAttribute("parentID")]
        public string ParentID;

        /// <summary>
        /// Specifies operation's parent type.
        /// </summary>
        [XmlAttribute("parentType")]
        public string ParentType;

        /// <summary>
        /// Specifies operation status.
        /// </summary>
        [XmlAttribute("status")]
        public string Status;

        /// <summary>
        /// Specifies the number of tasks in the operation.
        /// </summary>
        [XmlAttribute("taskCount")]
        public int TaskCount;

        /// <summary>
        /// Provides information about the initiator of the operation.
        /// </summary>
        [XmlElement("Initiator")]
        public InitiatorInformation Initiator;

        /// <summary>
        /// Provides information about the initiator of the operation cancellation, if the operation was canceled.
        /// If the operation was not canceled, this property is empty.
        /// </summary>
        [XmlElement("CancellationInitiator")]
        public InitiatorInformation CancellationInitiator;

        /// <summary>
        /// Provides the explanation given by the operation cancellation initiator for canceling the operation, if the operation was canceled.
        /// If the operation was not canceled, this property is empty.
        /// </summary>
        [XmlElement("CancellationReason")]
        public string CancellationReason;

        /// <summary>
        /// Describes the cause of operation cancellation for an automatically canceled operation.
        /// </summary>
        [XmlElement("CancellationCause")]
        public string CancellationCause;

        /// <summary>
        /// Provides the data about the operation target.
        /// </summary>
        [XmlElement("Target")]
        public ObjectInformation Target;

        /// <summary>
        /// Specifies the operation creation time.
        /// </summary>
        [XmlAttribute("creationTime")]
        public string CreationTime;

        /// <summary>
        /// Specifies the operation last modification time.
        /// </summary>
        [XmlAttribute("modificationTime")]
        public string ModificationTime;

        /// <summary>
        /// Specifies whether the operation is ready for cleanup.
        /// </summary>
        [XmlAttribute("readyForCleanup")]
        public bool ReadyForCleanup;

        /// <summary>
        /// Defines the reason for which the operation was performed.
        /// </summary>
        [XmlAttribute("operationReason")]
        public string OperationReason;

        /// <summary>
        /// Specifies the operation request.
        /// </summary>
        [XmlElement("Request")]
        public XmlOperationRequest OperationRequest;

        /// <summary>
        /// Specifies the execution result of the operation.
        /// </summary>
        [XmlElement("Response")]
        public XmlOperationResponse OperationResponse;

        /// <summary>
        /// Specifies the operation initially submitted to the management policy.
        /// </summary>
        [XmlElement("InitialRequest")]
        public XmlOperationRequest InitialOperationRequest;

        /// <summary>
        /// Identifies the operation target objects.
        /// </summary>
        [XmlArray("TargetLinks")]
        [XmlArrayItem("TargetLink")]
        public LinkInformation[] TargetLinks;

        /// <summary>
        /// Contains the report that summarizes the results of the operation execution.
        /// The report is available when the Generate Report option is enabled
        /// by your policy for the operation that has just been executed.
        /// </summary>
        [XmlElement("ExecutionReport")]
        public XmlExecutionReport ExecutionReport;

        /// <summary>
        /// Specifies custom operation extensions.
        /// </summary>
        [XmlArray("Extensions")]
        [XmlArrayItem("Extension")]
        public XmlOperationExtension[] Extensions;

        /// <summary>
        /// Specifies RFI additional information.
        /// </summary>
        [XmlArrayItem("RFIInfo")]
        [XmlArray("RFIInfos")]
        public RFIAdditionalInfo[] RFIAdditionalInformation;

        /// <summary>
        /// Specifies object previous attributes (if any attributes were changed).
        /// </summary>
        [XmlArray("PreviousAttributes")]
        [XmlArrayItem("PreviousAttribute")]
        public XmlArsAttribute[] PreviousAttributes;

        /// <summary>
        /// Holds the string representation of the Guid.
        /// </summary>
        [XmlAttribute("guid")]
        public string GuidString
        {
            // This string is the only form of Guid that is serialized, since Guid itself is marked
            // XmlIgnore; a null Guid omits the guid attribute.
            get { return Guid == null ? null : Guid.ToString(); }
            // On read, a malformed guid attribute makes the Guid constructor throw
            // FormatException, and that aborts deserialization of the whole operation.
            set { Guid = value == null ? (Guid?)null : new Guid(value); }
        }

        /// <summary>
        /// Returns true when TaskCount is greater than zero.
        /// </summary>
        [XmlIgnore]
        public bool TaskCountSpecified
        {
            // By the XmlSerializer Specified naming rule, taskCount is written only when TaskCount
            // is positive; zero or a negative count is left out and comes back as 0.
            get { return TaskCount > 0; }
            // The empty setter keeps the property writable as the serializer pattern expects, but
            // any value it supplies is discarded because the getter is always derived from
            // TaskCount.
            set { } //Required for serialization//
        }
    }
}
