/*
 * Defines the XML request and response for a paged search over workflow tasks. It mirrors the
 * operation search: the request's includeOperations flag takes the place of includeTasks, its
 * RequestType is "WorkflowTaskSearch", and the response swaps which side carries the mixed task
 * array.
 */
using System.Xml.Serialization;

using ActiveRoles.Common.Services;

namespace ActiveRoles.XmlObjects
{
/// <summary>
/// Represents a request for querying for workflow tasks
/// </summary>
[XmlRoot ("TaskSearchRequest", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
public class XmlTaskSearchRequest : IXmlObjectRequestType
{
	[XmlElement ("Filter")]
	public WorkflowObjectFilter Filter;

	[XmlAttribute ("pageSize")]
	public int PageSize;

	[XmlAttribute ("viewName")]
	public string ViewName;

	/// <summary>
	/// When the includeOperations attribute is missing, the flag stays false.
	/// </summary>
	[XmlAttribute ("includeOperations")]
	public bool IncludeOperations = false;

	[XmlElement ("Cookie")]
	public string Cookie;

	///////////////////////////////////////////////////////////////////////
	// IXmlObjectRequestType

	public string RequestType
	{
		get
		{
			return "WorkflowTaskSearch";
		}
	}
}

/// <summary>
/// Represents a response to a request for querying for workflow tasks
/// </summary>
[XmlRoot ("TaskSearchResponse", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
public class XmlTaskSearchResponse
{
	/// <summary>
	/// Tasks holds task objects of mixed kinds. The element name (WorkflowTask, ApprovalTask,
	/// ScheduledLinkTask or NotificationTask) picks the class on deserialization, and an object of
	/// any unlisted type makes serialization throw.
	/// </summary>
	[XmlArray ("Tasks")]
	[XmlArrayItem ("WorkflowTask", typeof (XmlWorkflowTask))]
	[XmlArrayItem ("ApprovalTask", typeof (XmlApprovalTask))]
	[XmlArrayItem ("ScheduledLinkTask", typeof (XmlScheduledLinkTask))]
	[XmlArrayItem ("NotificationTask", typeof (XmlNotificationTask))]
	public object[] Tasks;

	[XmlArray ("RelatedOperations")]
	[XmlArrayItem ("Operation", typeof (XmlOperation))]
	public XmlOperation[] RelatedOperations;

	[XmlAttribute ("lastPage")]
	public bool LastPage;

	[XmlElement ("Cookie")]
	public string Cookie;
}
}
