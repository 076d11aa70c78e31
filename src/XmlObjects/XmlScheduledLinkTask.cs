using System;
using System.Xml.Serialization;

using ActiveRoles.Common.Services;
using ActiveRoles.Common.Services.Configuration;

namespace ActiveRoles.XmlObjects
{
/// <summary>
/// Represents a scheduled link or unlink task
/// </summary>
[XmlRoot ("ScheduledLinkTask", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
public class XmlScheduledLinkTask
{
	/// <seealso cref="Guid" />
	[XmlAttribute ("guid")]
	public string Guid;

	/// <seealso cref="ScheduledLinkTask.Type" />
	[XmlAttribute ("type")]
	public string Type;

	/// <seealso cref="ScheduledLinkTask.Operation" />
	[XmlAttribute ("operation")]
	public string OperationGuid;

	/// <seealso cref="ScheduledLinkTask.MemberInformation" />
	[XmlElement ("MemberInformation")]
	public ObjectInformation MemberInfo;

	/// <seealso cref="ScheduledLinkTask.GroupInformation" />
	[XmlElement ("GroupInformation")]
	public ObjectInformation GroupInfo;

	/// <seealso cref="ScheduledLinkTask.MemberID" />
	[XmlAttribute ("memberId")]
	public string MemberID;

	/// <seealso cref="ScheduledLinkTask.GroupID" />
	[XmlAttribute ("groupId")]
	public string GroupID;

	/// <seealso cref="ScheduledLinkTask.StartTime" />
	[XmlAttribute ("startTime")]
	public string StartTime;

	/// <seealso cref="ScheduledLinkTask.EndTime" />
	[XmlAttribute ("endTime")]
	public string EndTime;

	/// <seealso cref="ScheduledLinkTask.ServerGuid" />
	[XmlAttribute ("serverGuid")]
	public Guid ServerGuid;

	/// <seealso cref="ScheduledLinkTask.ID" />
	[XmlAttribute ("id")]
	public string ID;

	/// <seealso cref="ScheduledLinkTask.Status" />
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

	/// <seealso cref="ApprovalTask.CompletedBy" />
	[XmlElement("CompletedBy")]
	public InitiatorInformation CompletedBy;

	/// <seealso cref="ApprovalTask.CompletionReason" />
	[XmlElement("CompletionReason")]
	public string CompletionReason;

	/// <seealso cref="ScheduledLinkTask.OperationFragment" />
	[XmlElement("OperationFragment")]
	public XmlOperationFragment OperationFragment;
}
}
