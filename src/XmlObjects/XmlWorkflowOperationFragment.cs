using System;
using System.Xml.Serialization;

using ActiveRoles.Common.Services;

namespace ActiveRoles.XmlObjects
{
/// <summary>
/// Represents the report fragment for an operation
/// </summary>
[XmlRoot ("WorkflowOperationFragment", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
public class XmlReportOperationFragment
{
	/// <seealso cref="WorkflowOperationFragment.Id"/>
	[XmlAttribute ("id")]
	public string Id { get; set; }

	/// <seealso cref="WorkflowOperationFragment.Guid"/>
	[XmlAttribute ("guid")]
	public string Guid { get; set; }

	/// <seealso cref="WorkflowOperationFragment.ParentId"/>
	[XmlAttribute ("parentID")]
	public string ParentId { get; set; }

	/// <seealso cref="WorkflowOperationFragment.ParentType"/>
	[XmlAttribute ("parentType")]
	public string ParentType { get; set; }

	/// <seealso cref="WorkflowOperationFragment.Type"/>
	[XmlAttribute ("type")]
	public string Type { get; set; }

	/// <seealso cref="WorkflowOperationFragment.Status"/>
	[XmlAttribute ("status")]
	public string Status { get; set; }

	/// <seealso cref="WorkflowOperationFragment.LastModified"/>
	[XmlAttribute ("modified")]
	public DateTime LastModified { get; set; }

	/// <seealso cref="WorkflowOperationFragment.Initiator"/>
	[XmlElement ("Initiator")]
	public InitiatorInformation Initiator { get; set; }

	/// <seealso cref="WorkflowOperationFragment.Saved"/>
	[XmlAttribute ("saved")]
	public bool Saved { get; set; }

	/// <seealso cref="WorkflowOperationFragment.Target"/>
	[XmlElement ("Target")]
	public ObjectInformation Target { get; set; }

	/// <seealso cref="WorkflowOperationFragment.TargetLinks"/>
	[XmlArray ("TargetLinks")]
	[XmlArrayItem ("TargetLink")]
	public LinkInformation[] TargetLinks { get; set; }

	/// <seealso cref="WorkflowOperationFragment.PreviousAttributes"/>
	[XmlArray ("PreviousAttributes")]
	[XmlArrayItem ("PreviousAttribute")]
	public XmlArsAttribute[] PreviousAttributes;

	/// <seealso cref="WorkflowOperationFragment.RequestFragment"/>
	[XmlElement ("Request")]
	public XmlOperationRequest RequestFragment { get; set; }
}

/// <summary>
/// Represents the XML document representing the Execution Report
/// </summary>
[XmlRoot ("ExecutionReport", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
public class XmlExecutionReport
{
	/// <seealso cref="ActiveRoles.Common.Services.ExecutionReport.Version" />
	[XmlAttribute ("version")]
	public string Version;

	/// <seealso cref="ActiveRoles.Common.Services.ExecutionReport.Sections" />
	[XmlArray ("Sections")]
	[XmlArrayItem ("Section")]
	public XmlExecutionReportSection[] Sections;
}

/// <summary>
/// An item that might appear in the report
/// </summary>
public class XmlExecutionReportBaseItem
{
	/// <seealso cref="ActiveRoles.Common.Services.ExecutionReport.ReportBaseItem.ID" />
	[XmlAttribute ("id")]
	public string ID;

	/// <seealso cref="ActiveRoles.Common.Services.ExecutionReport.ReportBaseItem.Status" />
	[XmlAttribute ("status")]
	public ExecutionReportItemStatus Status;

	/// <seealso cref="ActiveRoles.Common.Services.ExecutionReport.ReportBaseItem.Type" />
	[XmlAttribute ("type")]
	public ExecutionReportItemType Type;

	/// <seealso cref="ActiveRoles.Common.Services.ExecutionReport.ReportBaseItem.Collapsed" />
	[XmlAttribute ("collapsed")]
	public bool Collapsed;

	/// <seealso cref="ActiveRoles.Common.Services.ExecutionReport.ReportBaseItem.LinkName" />
	[XmlAttribute ("link")]
	public string LinkName;

	/// <seealso cref="ActiveRoles.Common.Services.ExecutionReport.ReportBaseItem.ModifiedTime" />
	[XmlAttribute ("modifiedTime")]
	public DateTime ModifiedTime;

	/// <seealso cref="ActiveRoles.Common.Services.ExecutionReport.ReportBaseItem.Title" />
	[XmlElement ("Title")]
	public string Title;

	/// <seealso cref="ActiveRoles.Common.Services.ExecutionReport.ReportBaseItem.Description" />
	[XmlElement ("Description")]
	public string Description;

	/// <seealso cref="ActiveRoles.Common.Services.ExecutionReport.ReportBaseItem.Items" />
	[XmlArray ("Items")]
	[XmlArrayItem ("TextItem", typeof (XmlExecutionReportTextItem))]
	[XmlArrayItem ("OperationItem", typeof (XmlExecutionReportOperationItem))]
	[XmlArrayItem ("AttributeTableItem", typeof (XmlExecutionReportAttributeTableItem))]
	[XmlArrayItem ("ObjectListItem", typeof (XmlExecutionReportObjectListItem))]
	[XmlArrayItem ("List", typeof (XmlExecutionReportList))]
	public XmlExecutionReportBaseItem[] Items;
}

/// <summary>
/// A child of the report that represents some activity
/// </summary>
public class XmlExecutionReportSection : XmlExecutionReportBaseItem
{
	/// <seealso cref="ActiveRoles.Common.Services.ExecutionReport.ReportSection.WorkflowName" />
	[XmlAttribute ("workflowName")]
	public string WorkflowName;

	/// <seealso cref="ActiveRoles.Common.Services.ExecutionReport.ReportSection.WorkflowGuid" />
	[XmlAttribute ("workflowGuid")]
	public Guid WorkflowGuid;

	/// <seealso cref="ActiveRoles.Common.Services.ExecutionReport.ReportSection.IsActivitySection" />
	[XmlAttribute ("isActivitySection")]
	public bool IsActivitySection;

	/// <seealso cref="ActiveRoles.Common.Services.ExecutionReport.ReportSection.ActivityTarget" />
	[XmlAttribute ("activityTarget")]
	public string ActivityTarget;

	/// <seealso cref="ActiveRoles.Common.Services.ExecutionReport.ReportSection.InternalCount" />
	[XmlAttribute ("internalCount")]
	public int InternalCount;
}
}
