using System;
using System.Xml.Serialization;

using ActiveRoles.Common.Services;
using ActiveRoles.Common.Services.Configuration;

namespace ActiveRoles.XmlObjects
{
/// <summary>
/// Represents an approval task
/// </summary>
[XmlRoot ("ApprovalTask", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
public class XmlApprovalTask : XmlArsVersioningSupport
{
	/// <seealso cref="Guid" />
	[XmlAttribute ("guid")]
	public string Guid;

	/// <seealso cref="ApprovalTask.Type" />
	[XmlAttribute ("type")]
	public string Type;

	/// <seealso cref="ApprovalTask.Operation" />
	[XmlAttribute ("operation")]
	public string OperationGuid;

	/// <seealso cref="ApprovalTask.Definition" />
	[XmlElement("Definition")]
	public string Definition;

	/// <seealso cref="ApprovalTask.WorkflowTask" />
	[XmlAttribute ("workflowTask")]
	public string WorkflowTaskID;

	/// <seealso cref="ApprovalTask.ID" />
	[XmlAttribute ("id")]
	public string ID;

	/// <seealso cref="ApprovalTask.Status" />
	[XmlAttribute ("status")]
	public string Status;

	/// <seealso cref="ApprovalTask.CreationTime" />
	[XmlAttribute ("creationTime")]
	public string CreationTime;

	/// <seealso cref="ApprovalTask.ModificationTime" />
	[XmlAttribute ("modificationTime")]
	public string ModificationTime;

	/// <seealso cref="ApprovalTask.CompletionTime" />
	[XmlAttribute ("completionTime")]
	public string CompletionTime;

	/// <seealso cref="ApprovalTask.ApprovalExpirationTime" />
	[XmlElement("ApprovalExpirationTime")]
	public string ApprovalExpirationTime;

	/// <seealso cref="ApprovalTask.EscalationCause" />
	[XmlElement("EscalationCause")]
	public string EscalationCause;

	/// <seealso cref="ApprovalTask.Delegated" />
	[XmlElement("Delegated")]
	public string Delegated;

	/// <seealso cref="ApprovalTask.EscalationLevel" />
	[XmlElement("EscalationLevelNumber")]
	public int EscalationLevelNumber;

	/// <seealso cref="ApprovalTask.ApproverLevels" />
	[XmlArray ("Levels")]
	[XmlArrayItem ("Level")]
	public EscalationLevel[] Levels;

	/// <seealso cref="ApprovalTask.RFIAllowRequestEdit" />
	[XmlElement ("RFIAllowRequestEdit")]
	public bool RFIAllowRequestEdit;

	/// <seealso cref="ApprovalTask.RFIAttributeNames" />
	[XmlArray ("RFIAttributeNames")]
	[XmlArrayItem ("RFIAttributeName")]
	public XmlArsAttributeName[] RFIAttributeNames;

	/// <seealso cref="ApprovalTask.RFIButtons" />
	[XmlArray ("RFIButtons")]
	[XmlArrayItem ("RFIButton")]
	public ActionButtonDefinition[] RFIButtons;

	/// <seealso cref="ApprovalTask.RFIActivatedButton" />
	[XmlElement ("RFIActivatedButton")]
	public RFIActivatedButton RFIActivatedButton;

	/// <seealso cref="ApprovalTask.RFIModifiedAttributes" />
	[XmlArray ("RFIModifiedAttributes")]
	[XmlArrayItem ("RFIModifiedAttribute")]
	public XmlArsAttribute[] RFIModifiedAttributes;

	/// <seealso cref="ApprovalTask.ActivityName" />
	[XmlElement("ActivityName")]
	public string ActivityName;

	/// <seealso cref="ApprovalTask.Title" />
	[XmlElement("Title")]
	public string Title;

	/// <seealso cref="ApprovalTask.TargetObjectAttributes" />
	[XmlArray ("TargetObjectAttributes")]
	[XmlArrayItem ("TargetObjectAttribute")]
	public XmlArsAttribute[] TargetObjectAttributes;

	/// <seealso cref="ApprovalTask.CompletedBy" />
	[XmlElement("CompletedBy")]
	public InitiatorInformation CompletedBy;

	/// <seealso cref="ApprovalTask.CompletionReason" />
	[XmlElement("CompletionReason")]
	public string CompletionReason;

	/// <seealso cref="ApprovalTask.Approvers" />
	[XmlArray("Approvers")]
	[XmlArrayItem("Approver")]
	public ObjectInformation[] Approvers;

	/// <seealso cref="ApprovalTask.OperationFragment" />
	[XmlElement("OperationFragment")]
	public XmlOperationFragment OperationFragment;

	/// <seealso cref="ApprovalTask.NotificationStatus" />
	[XmlArray ("NotificationStatus")]
	[XmlArrayItem ("StatusRecord")]
	public XmlTaskNotificationStatusRecord[] NotificationStatus;
}

/// <summary>
/// Represents the status of a notification related to a task
/// </summary>
public class XmlTaskNotificationStatusRecord
{
	/// <seealso cref="TaskNotificationStatusRecord.NotificationConfigGuid" />
	[XmlAttribute ("configGuid")]
	public Guid NotificationConfigGuid;

	/// <seealso cref="TaskNotificationStatusRecord.Event" />
	[XmlAttribute ("event")]
	public string Event;

	/// <seealso cref="TaskNotificationStatusRecord.LastError" />
	[XmlAttribute ("lastError")]
	public string LastError;

	/// <seealso cref="TaskNotificationStatusRecord.ScheduleSendCount" />
	[XmlAttribute ("scheduleSendCount")]
	public int ScheduleSendCount;

	/// <seealso cref="TaskNotificationStatusRecord.DelayedSendPending" />
	[XmlAttribute ("delayedSendPending")]
	public bool DelayedSendPending;

	/// <seealso cref="TaskNotificationStatusRecord.Active" />
	[XmlAttribute ("active")]
	public bool Active;

	/// <seealso cref="TaskNotificationStatusRecord.Addresses" />
	public XmlMailAddress[] Addresses;

	/// <seealso cref="TaskNotificationStatusRecord.CcAddresses" />
	public XmlMailAddress[] CcAddresses;

	/// <seealso cref="TaskNotificationStatusRecord.BccAddresses" />
	public XmlMailAddress[] BccAddresses;
}

/// <summary>
/// Represents the approvers at a particular level in
/// the approval escalation hierarchy
/// </summary>
public class XmlLevelApprovers
{
	/// <seealso cref="ApprovalTask.LevelApprovers" />
	[XmlAttribute ("levelNumber")]
	public int LevelNumber;

	/// <seealso cref="ApprovalTask.LevelApprovers" />
	[XmlArray ("Approvers")]
	[XmlArrayItem ("Approver")]
	public ObjectInformation[] Approvers;
}
}
