using System;
using System.Xml.Serialization;

using ActiveRoles.Common.Services;

namespace ActiveRoles.XmlObjects
{
/// <summary>
/// Represents a request to save the application data
/// </summary>
[XmlRoot ("SaveApplicationDataRequest", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
public class XmlSaveApplicationDataRequest : IXmlObjectRequestType
{
	/// <summary>
	/// A null value omits the element, leaving the server with nothing to save.
	/// </summary>
	[XmlElement ("ApplicationData")]
	public XmlApplicationData ApplicationData;

	///////////////////////////////////////////////////////////////////////
	// IXmlObjectRequestType

	public string RequestType
	{
		get
		{
			// Fixed request key; it has to stay in step with whatever the server matches on.
			return "SaveApplicationData";
		}
	}
}

/// <summary>
/// Represents a response to a request to save the application data
/// </summary>
[XmlRoot ("SaveApplicationDataResponse", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
public class XmlSaveApplicationDataResponse
{
	/// <summary>
	/// Kept as a string instead of a Guid, so an empty or malformed value passes through without
	/// parsing.
	/// </summary>
	[XmlAttribute ("guid")]
	public string Guid; // the GUID of the saved application data object
}
}
