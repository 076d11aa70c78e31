/*
 * Defines the XML request and response for a paged search over operations. The request holds a
 * WorkflowObjectFilter, a page size, a view name, an includeTasks flag and a cookie, and it names
 * itself "OperationSearch" through IXmlObjectRequestType. The response returns the operations, the
 * related tasks of four kinds, a lastPage flag and a cookie.
 */
using System.Xml.Serialization;

using ActiveRoles.Common.Services;

namespace ActiveRoles.XmlObjects
{
/// <summary>
/// Represents a request for querying for operations
/// </summary>
[XmlRoot ("OperationSearchRequest", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
public class XmlOperationSearchRequest : IXmlObjectRequestType
{
	[XmlElement ("Filter")]
	public WorkflowObjectFilter Filter;

	[XmlAttribute ("pageSize")]
	public int PageSize;

	[XmlAttribute ("viewName")]
	public string ViewName;

	/// <summary>
	/// When the includeTasks attribute is missing from the document, the flag stays false.
	/// </summary>
	[XmlAttribute ("includeTasks")]
	public bool IncludeTasks = false;

	[XmlElement ("Cookie")]
	public string Cookie;

	///////////////////////////////////////////////////////////////////////
	// IXmlObjectRequestType

	public string RequestType
	{
		get
		{
			return "OperationSearch";
		}
	}
}

/// <summary>
/// Represents a response to a request for querying for operations
/// </summary>
[XmlRoot ("OperationSearchResponse", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
public class XmlOperationSearchResponse
{
	[XmlArray ("Operations")]
	[XmlArrayItem ("Operation", typeof (XmlOperation))]
	public XmlOperation[] Operations;

	/// <summary>
	/// Each related task is written under the element name that matches its runtime type, and on
	/// reading the element name picks the class to create. An entry of any other type makes
	/// serialization throw.
	/// </summary>
	[XmlArray ("RelatedTasks")]
	[XmlArrayItem ("WorkflowTask", typeof (XmlWorkflowTask))]
	[XmlArrayItem ("ApprovalTask", typeof (XmlApprovalTask))]
	[XmlArrayItem ("ScheduledLinkTask", typeof (XmlScheduledLinkTask))]
	[XmlArrayItem ("NotificationTask", typeof (XmlNotificationTask))]
	public object[] RelatedTasks;

	[XmlAttribute ("lastPage")]
	public bool LastPage;

	[XmlElement ("Cookie")]
	public string Cookie;
}
}
