using System.Xml.Serialization;

namespace ActiveRoles.XmlObjects
{
	/// <summary>
	/// Defines the structure of the CRUD activities attributes.
	/// </summary>
	public class XmlCRUDAttributeDefinition
	{
		/// <summary>
		/// Name of the attribute
		/// </summary>
		[XmlAttribute( "name" )]
		public string Name;

		/// <summary>
		/// Operation that should be performed on multivalued attribute
		/// </summary>
		[XmlAttribute( "operation" )]
		public ArsAttributeOperation Operation;

		/// <summary>
		/// Determines whether the attribute should be removed from request
		/// </summary>
		[XmlAttribute( "removeFromRequest" )]
		public bool RemoveFromRequest;

		/// <summary>
		/// Values that will be set to the attribute
		/// </summary>
		[XmlArray( "Values" )]
		[XmlArrayItem( "Value" )]
		public XmlCRUDAttributeValueDefinition[] Values;
	}

	/// <summary>
	/// Defines the structure of the names for <see cref="XmlCRUDSaveObjectPropertiesActivityDefinition"/> method
	/// </summary>
	public class XmlCRUDAttributeNameDefinition
	{
		/// <summary>
		/// Attribute name which value will be substituted in the requested
		/// changes and displayed in the custom activity
		/// </summary>
		[XmlAttribute( "name" )]
		public string Name;
	}

	/// <summary>
	/// Holds the information about CRUD activity attribute value settings.
	/// </summary>
	public class XmlCRUDAttributeValueDefinition
	{
		/// <summary>
		/// The value that will be set to the attribute
		/// </summary>
		[XmlArray( "Value" )]
		public ArsToken[] Value;
	}
}
