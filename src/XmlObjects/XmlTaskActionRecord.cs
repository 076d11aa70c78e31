using System.Xml.Serialization;

using ActiveRoles.Common.Services;

namespace ActiveRoles.XmlObjects
{
/// <summary>
/// Contains the XML representation of an ExecuteTaskAction request
/// and corresponding response, together with the request initiator
/// identity information
/// </summary>
[XmlRoot ("TaskActionRecord", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
public class XmlTaskActionRecord
{
	/// <seealso cref="InitiatorInformation" />
	[XmlElement ("Initiator")]
	public InitiatorInformation Initiator;

	/// <seealso cref="XmlExecuteTaskActionRequest" />
	[XmlElement ("ExecuteTaskActionRequest")]
	public XmlExecuteTaskActionRequest Request;

	/// <seealso cref="XmlExecuteTaskActionResponse" />
	[XmlElement ("ExecuteTaskActionResponse")]
	public XmlExecuteTaskActionResponse Response;
}
}
