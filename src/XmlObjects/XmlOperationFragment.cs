using System;
using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
/// <summary>
/// Represents a fragment of an operation
/// </summary>
[XmlRoot ("OperationFragment", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
public class XmlOperationFragment
{
	/// <summary>
	/// Serialized as an XML attribute, so the value must be a plain string without nested markup.
	/// </summary>
	[XmlAttribute ("category")]
	public string Category; // the category of the fragment

	/// <summary>
	/// The serializer picks the element name of RequestFragment from its runtime type, so this
	/// value is not what drives deserialization.
	/// </summary>
	[XmlAttribute ("type")]
	public string Type; // the type of the fragment

	/// <summary>
	/// Represents the fragment of the operation that describes the particular operation that
	/// is requested: a delete operation, rename operation, create operation, and so on
	/// </summary>
	[XmlElement ("DeleteRequest", typeof (XmlDeleteObjectRequest))]
	[XmlElement ("DeprovisionRequest", typeof (XmlDeprovisionRequest))]
	[XmlElement ("UndoDeprovisionRequest", typeof (XmlUndoDeprovisionRequest))]
	[XmlElement ("RunScheduledWorkflowRequest", typeof (XmlRunScheduledWorkflowRequest))]
	[XmlElement ("RenameRequest", typeof (XmlRenameObjectRequest))]
	[XmlElement ("CopyRequest", typeof (XmlCopyObjectRequest))]
	[XmlElement ("UnDeleteRequest", typeof (XmlUnDeleteRequest))]
	[XmlElement ("CreateRequest", typeof (XmlCreateObjectRequest))]
	[XmlElement ("ModifyRequest", typeof (XmlModifyObjectRequest))]
	[XmlElement ("MoveRequest", typeof (XmlMoveObjectRequest))]
	public object RequestFragment;
}
}
